// Stand-in for the Google Sheets export server that ReadGoogleSheets reads: a small real HTTP server
// on 127.0.0.1 that answers /spreadsheets/d/{sheetId}/export?format=csv&gid={gid} with the file
// {folder}/{sheetId}/{gid}.csv, and 404 when there is none. Not Google.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityStandIn
{
    public sealed class SheetServer : IDisposable
    {
        TcpListener m_Listener;
        string m_Folder;

        /// <summary>Starts serving the folder on a free port; returns the base URL (the sheets host).</summary>
        public string Start(string folder)
        {
            m_Folder = folder;
            m_Listener = new TcpListener(IPAddress.Loopback, 0);
            m_Listener.Start();
            Task.Run(Serve);
            return "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port;
        }

        public void Dispose()
        {
            m_Listener?.Stop();
        }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await m_Listener.AcceptTcpClientAsync();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                _ = Task.Run(() => Answer(client));
            }
        }

        void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                // The request headers are read only to be skipped, and each connection answers a
                // single request and then closes, so a client cannot reuse it for a second
                // request.
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }

                byte[] body = null;
                if (request.Length == 3 && request[0] == "GET")
                {
                    string path = FileFor(request[1]);
                    if (path != null && File.Exists(path)) body = File.ReadAllBytes(path);
                }
                string head = body != null
                    ? "HTTP/1.1 200 OK\r\nContent-Type: text/csv; charset=utf-8\r\n"
                    : "HTTP/1.1 404 Not Found\r\n";
                body = body ?? Encoding.ASCII.GetBytes("Not Found");
                byte[] headBytes = Encoding.ASCII.GetBytes(head + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        // "/spreadsheets/d/{sheetId}/export?format=csv&gid={gid}" -> "{folder}/{sheetId}/{gid}.csv"
        string FileFor(string target)
        {
            string[] parts = target.Split('?');
            string[] segments = parts[0].Split('/');
            if (parts.Length != 2 || segments.Length != 5 || segments[1] != "spreadsheets" || segments[2] != "d" || segments[4] != "export") return null;
            string format = null, gid = null;
            foreach (string pair in parts[1].Split('&'))
            {
                string[] kv = pair.Split('=', 2);
                if (kv.Length != 2) continue;
                if (kv[0] == "format") format = Uri.UnescapeDataString(kv[1]);
                if (kv[0] == "gid") gid = Uri.UnescapeDataString(kv[1]);
            }
            string sheetId = Uri.UnescapeDataString(segments[3]);
            // Only CSV is exported here; any other format, such as xlsx or pdf, which Google's
            // export does serve, gets a 404.
            if (format != "csv" || gid == null) return null;
            return Path.Combine(m_Folder, sheetId, gid + ".csv");
        }
    }
}
