using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Editor helper behind the tables' Sync and OpenSheet context menus. A grid is fetched as CSV;
/// its header row names the row class's fields, and each further row becomes one T. Columns the
/// class lacks are skipped. Host is the sheet server, read from SHEETS_HOST when that is set.
/// </summary>
public static class ReadGoogleSheets
{
    public static string Host = Environment.GetEnvironmentVariable("SHEETS_HOST") ?? "https://docs.google.com";

    public static void FillData<T>(string sheetId, string gridId, Action<List<T>> onFilled) where T : new()
    {
        string url = Host + "/spreadsheets/d/" + sheetId + "/export?format=csv&gid=" + gridId;
        string csv;
        try
        {
            using (HttpClient client = new HttpClient())
            {
                csv = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
        }
        catch (HttpRequestException e)
        {
            Debug.LogError("Sheet " + sheetId + " grid " + gridId + " could not be read: " + e.Message);
            return;
        }

        List<List<string>> rows = ParseCsv(csv);
        List<T> list = new List<T>();
        if (rows.Count > 0)
        {
            FieldInfo[] columns = new FieldInfo[rows[0].Count];
            for (int c = 0; c < columns.Length; c++)
            {
                columns[c] = typeof(T).GetField(rows[0][c].Trim(), BindingFlags.Public | BindingFlags.Instance);
            }
            for (int r = 1; r < rows.Count; r++)
            {
                T item = new T();
                for (int c = 0; c < columns.Length && c < rows[r].Count; c++)
                {
                    if (columns[c] != null)
                    {
                        columns[c].SetValue(item, Convert(rows[r][c], columns[c].FieldType));
                    }
                }
                list.Add(item);
            }
        }
        onFilled(list);
    }

    public static void SetDirty(UnityEngine.Object target)
    {
#if UNITY_EDITOR
        UnityEditor.EditorUtility.SetDirty(target);
#endif
    }

    public static void OpenUrl(string sheetId, string gridId)
    {
        Application.OpenURL(Host + "/spreadsheets/d/" + sheetId + "/edit#gid=" + gridId);
    }

    // Empty cells give the type's default; a list cell holds its values separated by commas.
    static object Convert(string cell, Type type)
    {
        cell = cell.Trim();
        if (type.IsArray)
        {
            string[] parts = cell.Length == 0 ? new string[0] : cell.Split(',');
            Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
            for (int i = 0; i < parts.Length; i++)
            {
                array.SetValue(Convert(parts[i], type.GetElementType()), i);
            }
            return array;
        }
        if (type == typeof(string))
        {
            return cell;
        }
        if (cell.Length == 0)
        {
            return Activator.CreateInstance(type);
        }
        if (type == typeof(bool))
        {
            return cell.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || cell == "1";
        }
        return System.Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
    }

    // Fields may be quoted; a quoted field can hold commas, line breaks and doubled quotes.
    static List<List<string>> ParseCsv(string csv)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < csv.Length; i++)
        {
            char ch = csv[i];
            if (quoted)
            {
                if (ch == '"' && i + 1 < csv.Length && csv[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (ch == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(ch);
                }
            }
            else if (ch == '"')
            {
                quoted = true;
            }
            else if (ch == ',')
            {
                row.Add(field.ToString());
                field.Clear();
            }
            else if (ch == '\n')
            {
                row.Add(field.ToString());
                field.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else if (ch != '\r')
            {
                field.Append(ch);
            }
        }
        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
