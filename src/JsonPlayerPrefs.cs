using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Stores every setting as a string key/value pair in one JSON file. Only playerPrefs is
/// serialized; savePath is not.
/// </summary>
[Serializable]
public class JsonPlayerPrefs
{
    #region PlayerPrefs clone
    [Serializable]
    class PlayerPref
    {
        public string key;
        public string value;
        public PlayerPref(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
    }

    string savePath;
    [SerializeField]
    List<PlayerPref> playerPrefs = new List<PlayerPref>();

    /// <summary>
    /// A missing, empty or malformed file leaves the list empty, and the next Save overwrites that
    /// file.
    /// </summary>
    public JsonPlayerPrefs(string path)
    {
        // Set culture info to US to avoid different number formats
        CultureInfo XmlSerializationCulture = CultureInfo.CreateSpecificCulture("en-US");
        Thread.CurrentThread.CurrentCulture = XmlSerializationCulture;

        savePath = path;

        // Check if the save file exists
        if (File.Exists(savePath))
        {
            // Read from the saved file
            using (StreamReader reader = new StreamReader(savePath))
            {
                string content = reader.ReadToEnd();
                if (!string.IsNullOrWhiteSpace(content))
                {
                    // Instance file with the save parameters
                    try
                    {
                        JsonPlayerPrefs loadGame = JsonUtility.FromJson<JsonPlayerPrefs>(content);
                        playerPrefs = loadGame.playerPrefs;
                    }
                    catch (ArgumentException)
                    {
                        Debug.Log("corrupted file");
                    }
                    
                }
                else 
                {
                    Debug.Log("json empty");
                }
            }
        } else 
        {
            Debug.Log("no file");
        }
    }

    /// <summary>
    /// Deletes all keys in file.
    /// </summary>
    public void DeleteAll()
    {
        // Writes the now empty list to disk straight away.
        playerPrefs.Clear();
        Save();
    }

    /// <summary>
    /// Removes key and its corresponding value from player prefs file.
    /// </summary>
    /// <param name="key">
    /// The key to delete.
    /// </param>
    public void DeleteKey(string key)
    {
        // Goes backwards so that RemoveAt does not skip entries, and removes duplicates too.
        // Nothing is written until the next Save or Set call.
        for (int i = playerPrefs.Count - 1; i >= 0; i--)
        {
            if (playerPrefs[i].key == key)
            {
                playerPrefs.RemoveAt(i);
            }
        }
    }

    /// <param name="key">
    /// Key to retrieve
    /// </param>
    /// <param name="defaultValue">
    /// Default value to return if no key is found
    /// </param>
    /// <returns>
    /// Returns float value.
    /// </returns>
    public float GetFloat(string key, float defaultValue = 0f)
    {
        if (TryGetPlayerPref(key, out PlayerPref playerPref))
        {
            // Parses with en-US whatever the thread culture is. Example: "1.5" gives 1.5, and an
            // unparseable value gives defaultValue.
            if (float.TryParse(
                playerPref.value,
                NumberStyles.Any,
                CultureInfo.GetCultureInfo("en-US"),
                out float savedFloat))
            {
                return savedFloat;
            }
        }

        return defaultValue;
    }

    /// <param name="key">
    /// Key to retrieve.
    /// </param>
    /// <param name="defaultValue">
    /// Default value to return if no key is found.
    /// </param>
    /// <returns>
    /// Returns int value.
    /// </returns>
    public int GetInt(string key, int defaultValue = 0)
    {
        if (TryGetPlayerPref(key, out PlayerPref playerPref))
        {
            // Uses the thread culture. A missing key or a value like "abc" returns defaultValue.
            if (int.TryParse(
                playerPref.value,
                out int savedInt))
            {
                return savedInt;
            }
        }

        return defaultValue;
    }

    /// <param name="key">
    /// Key to retrieve.
    /// </param>
    /// <returns>
    /// Returns string value.
    /// </returns>
    public string GetString(string key, string defaultValue = "")
    {
        if (TryGetPlayerPref(key, out PlayerPref playerPref))
        {
            // Returns the stored text for any type, e.g. "1.5" for a key set with SetFloat.
            return playerPref.value;
        }

        return defaultValue;
    }

    /// <param name="key">
    /// Key to check.
    /// </param>
    /// <returns>
    /// Returns true if there is a set value.
    /// </returns>
    public bool HasKey(string key)
    {
        for (int i = 0; i < playerPrefs.Count; i++)
        {
            if (playerPrefs[i].key == key)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Any failure is swallowed without a log.
    /// </summary>
    public void Save()
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));

            CultureInfo XmlSerializationCulture = CultureInfo.CreateSpecificCulture("en-US");
            Thread.CurrentThread.CurrentCulture = XmlSerializationCulture;

            string json = JsonUtility.ToJson(this);

            string tempPath = savePath + ".tmp";

            using (StreamWriter writer = new StreamWriter(tempPath))
            {
                writer.WriteLine(json);
            }

            if (File.Exists(savePath))
            {
                File.Replace(tempPath, savePath, null);  // Atomic replace
            }
            else
            {
                File.Move(tempPath, savePath);
            }
        }
        catch
        {
        }
    }

    /// <param name="key">
    /// Key to set.
    /// </param>
    /// <param name="value">
    /// Value to assign the key.
    /// </param>
    public void SetFloat(string key, float value)
    {
        // ToString uses the thread culture, which the constructor and Save set to en-US. That
        // matches what GetFloat parses.
        SetString(key, value.ToString());
    }

    /// <param name="key">
    /// Key to set.
    /// </param>
    /// <param name="value">
    /// Value to assign the key.
    /// </param>
    public void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }

    /// <param name="key">
    /// Key to set.
    /// </param>
    /// <param name="value">
    /// Value to assign the key.
    /// </param>
    public void SetString(string key, string value)
    {
        // Updates the first entry with this key or adds one. Each call writes the file, so setting
        // N keys means N writes.
        if (TryGetPlayerPref(key, out PlayerPref playerPref))
        {
            playerPref.value = value;
        }
        else
        {
            playerPrefs.Add(new PlayerPref(key, value));
        }

        Save();
    }

    /// <summary>
    /// Linear, case-sensitive scan; the first match wins. playerPref is null when it returns false.
    /// </summary>
    bool TryGetPlayerPref(string key, out PlayerPref playerPref)
    {
        playerPref = null;

        for (int i = 0; i < playerPrefs.Count; i++)
        {
            if (playerPrefs[i].key == key)
            {
                playerPref = playerPrefs[i];

                return true;
            }
        }

        return false;
    }
    #endregion
}
