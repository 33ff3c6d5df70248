/*
 * Persists the player's long-term progress as JSON at a path given to the constructor. The
 * constructor calls Initilize, which parses the file with JsonUtility into a temporary
 * GameSaveData and copies its fields onto this object. If the file is missing, empty or fails to
 * parse with an ArgumentException, the field initializers stay in place and firstTime is set. Save
 * serializes this object to a .tmp file and then swaps it over the real path. Reset deletes the
 * file without touching the fields in memory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

[Serializable]
public class GameSaveData
{
    /// <summary>
    /// This field is private and has no SerializeField, so JsonUtility neither writes the path into
    /// the save nor reads it back.
    /// </summary>
    private string savePath;

    public bool firstTime = false;
    public bool isTutorialPlayed = false;
    public int difficulty = 0;
    public int money;
    public int bankBalance;
    public bool isHouseBought = false;

    /// <summary>
    /// Header only labels fields in the Inspector; it does not change what is saved.
    /// </summary>
    [Header("Unlocks")]
    public List<int> brandLevels;
    public List<float> brandCurrentXP;
    public List<bool> collectibleFigures;

    [Header("Item Amounts")]
    public int[] boxAmounts;
    public int[] stickersAmount;
    public int[] usableAmounts;
    public List<int> Unlocks;

    public int[] upgradeControls;

    [Header("For Customization")]
    public int matColorId;
    public int tapeColorId;
    public int fillingColorId;

    [Header("For Monthly Payments")]
    public int currentDay;
    public int realDayCounter;
    public int[] paymentsEvents;
    public int[] paymentsPrices;
    public bool[] paymentsPaid;

    [Header("For Challenges")]
    public List<int> challengesControl;
    public List<int> challengePrizesGet;
    public bool treeAnnoyed = false;
    public List<bool> shadyManLocations;
    public List<bool> tapeColors;
    public List<bool> peanutColors;
    public int paymentDayChecks = 0;
    public List<bool> buildingsVisited;

    public GameSaveData(string path)
    {
        savePath = path;
        // Initilize is public too, so calling it again re-reads the file over the current fields.
        Initilize();
    }

    public void Initilize()
    {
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
                        GameSaveData loadGame = JsonUtility.FromJson<GameSaveData>(content);

                        // Fields are copied one by one. A new field must also be added here, or it
                        // will be saved but never loaded.
                        firstTime = loadGame.firstTime;
                        isTutorialPlayed = loadGame.isTutorialPlayed;
                        difficulty = loadGame.difficulty;
                        isHouseBought = loadGame.isHouseBought;
                        money = loadGame.money;
                        bankBalance = loadGame.bankBalance;

                        brandLevels = loadGame.brandLevels;
                        brandCurrentXP = loadGame.brandCurrentXP;
                        collectibleFigures = loadGame.collectibleFigures;

                        challengesControl = loadGame.challengesControl;
                        challengePrizesGet = loadGame.challengePrizesGet;
                        treeAnnoyed = loadGame.treeAnnoyed;
                        shadyManLocations = loadGame.shadyManLocations;
                        tapeColors = loadGame.tapeColors;
                        peanutColors = loadGame.peanutColors;

                        paymentDayChecks = loadGame.paymentDayChecks;

                        buildingsVisited = loadGame.buildingsVisited;

                        boxAmounts = loadGame.boxAmounts;
                        stickersAmount = loadGame.stickersAmount;
                        usableAmounts = loadGame.usableAmounts;
                        Unlocks = loadGame.Unlocks;

                        upgradeControls = loadGame.upgradeControls;

                        matColorId = loadGame.matColorId;
                        tapeColorId = loadGame.tapeColorId;
                        fillingColorId = loadGame.fillingColorId;

                        currentDay = loadGame.currentDay;
                        realDayCounter = loadGame.realDayCounter;
                        paymentsEvents = loadGame.paymentsEvents;
                        paymentsPrices = loadGame.paymentsPrices;
                        paymentsPaid = loadGame.paymentsPaid;
                    }
                    catch (ArgumentException)
                    {
                        // FromJson fails before any copy runs, so every field keeps its
                        // initializer and firstTime marks the save as fresh.
                        Debug.Log("corrupted file");
                        firstTime = true;
                    }
                }
                else
                {
                    Debug.Log("json empty");
                    firstTime = true;
                }
            }
        }
        else
        {
            Debug.Log("no file");
            firstTime = true;
        }
    }

    public void Save()
    {
        try
        {
            Debug.Log("Saving Game!");

            // Creates the parent folder if it is missing and does nothing if it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));

            CultureInfo XmlSerializationCulture = CultureInfo.CreateSpecificCulture("en-US");
            // The en-US culture stays set on the thread after Save returns.
            Thread.CurrentThread.CurrentCulture = XmlSerializationCulture;

            string json = JsonUtility.ToJson(this);

            // Writing to a side file first means an interruption mid-write leaves the last
            // complete save untouched.
            string tempPath = savePath + ".tmp";

            using (StreamWriter writer = new StreamWriter(tempPath))
            {
                writer.WriteLine(json);
            }

            if (File.Exists(savePath))
            {
                // File.Replace requires the target file to exist, which is why the first save
                // takes the Move branch. The null argument asks for no backup copy.
                File.Replace(tempPath, savePath, null);
            }
            else
            {
                File.Move(tempPath, savePath);
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged, so the caller gets no signal that the save did not happen.
            Debug.LogError("Save error: " + ex.ToString());
        }
    }

    /// <summary>
    /// Only the file is removed. The in-memory fields keep their values until Initilize runs again.
    /// </summary>
    public void Reset()
    {
        // delete save file and restart game.
        if (File.Exists(savePath)) File.Delete(savePath);
    }
}
