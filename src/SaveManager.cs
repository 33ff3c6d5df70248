/*
 * Writes a game-state snapshot to persistentDataPath/save.dat as JSON and reads it back. GameData
 * is a plain serializable record of scores, counters and arrays for table items, board objects,
 * notes, customers, tools, inventory and auctions. SaveManager keeps one static Instance and
 * converts GameData to and from text with JsonUtility. Awake must run before SaveGame or LoadGame,
 * because it sets the file path.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class GameData
{
    #region Game Points
    public int Day;
    public float TableMode;
    public float Money;
    public float NextDayMoney;
    public float Satisfaction;
    public float SecurityScore;
    public float BlackMarketScore;
    #endregion

    #region Items On the Table
    public int[] ItemIds;
    public int[] ItemVariations;
    public int[] MinigameSituations;
    public float[] ItemPositionsX;
    public float[] ItemPositionsY;
    public float[] ItemRotationsZ;
    #endregion

    #region Objects(Things) On the Board
    public float[] ObjectPositionsX;
    public float[] ObjectPositionsY;
    public float[] ObjectRotationsZ;
    #endregion

    #region Notes On the Board
    public string[] NoteTexts;
    public int[] NoteNames;
    public float[] NotePositionsX;
    public float[] NotePositionsY;
    public float[] NoteRotationsZ;
    #endregion

    #region Phone Numbers
    public string[] PhoneNumbers;
    #endregion

    #region Human Traffic Parameters
    public int ItemTurn;
    public int HumanTurn;
    public int[] HumanOrders;
    public int[] HumanMessageIndex;
    public int[] HumanItemIndex;
    public int[] HumanSpriteIndex;
    public int[] HumanSoundIndex;
    public bool[] HumanItemInTableChoices;
    #endregion

    #region Tools in Player's Room
    /// <summary>
    /// In a GameData built with new, this array starts empty while every other array field starts
    /// null.
    /// </summary>
    public int[] PurchasedTools = new int[0];
    public int[] PurchasedToolDays;
    public float[] ToolPositionsX;
    public float[] ToolPositionsY;
    public float[] ToolRotationsZ;
    #endregion

    #region Items in Player's Inventory
    public int[] CollectedItemIds;
    public float[] CollectedItemPositionsX;
    public float[] CollectedItemPositionsY;
    public float[] CollectedItemRotationsZ;
    #endregion

    #region Auction Things
    public int[] AuctionItemIds;
    public float[] AuctionAmounts;
    public float[] AuctionSalePrices;
    #endregion

    #region End Of Day Datas
    //Score Parameters
    public int NoMoneyLeftDay;
    public int Score;
    public int CustomerCount;
    public int TotalGivedItem;
    public int TrueItem;
    public int FasleItem;
    public int TrashItem;
    public int CollectedStickers;
    public int MinigamesComplated;
    public int PurchasedItemCount;
    public int GivedBoardingPass;
    public int GivedAccesories;
    public int GivedClothing;
    public int GivedElectronic;
    public int GivedPharmacy;
    public int GivedPersonal;
    public int GivedOtherItem;
    #endregion
}

public class SaveManager : MonoBehaviour
{
    #region Initilize
    /// <summary>
    /// This is a public static field, so any code can read or overwrite it.
    /// </summary>
    public static SaveManager Instance;
    private string filePath;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Destroy is deferred, so the rest of Awake still runs on the duplicate; Instance
            // keeps pointing at the first object.
            Destroy(gameObject);
        }

        // The path is set only in Awake. Calling SaveGame or LoadGame before Awake runs leaves
        // filePath null.
        filePath = Application.persistentDataPath + "/save.dat";
    }
    #endregion

    #region Save and Load

    public void SaveGame(GameData saveData)
    {
        // FileMode.Create truncates an existing save.dat, so the old content is gone once this
        // line runs.
        FileStream stream = new FileStream(filePath, FileMode.Create);
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(JsonUtility.ToJson(saveData));
        // Close flushes the writer and also closes the FileStream it wraps.
        writer.Close();
    }

    public GameData LoadGame()
    {
        if (File.Exists(filePath))
        {
            FileStream stream = new FileStream(filePath, FileMode.Open);
            // Disposed at the end of this block also when FromJson throws, closing the stream.
            using StreamReader reader = new StreamReader(stream);

            // Invalid JSON makes FromJson throw, and the exception reaches the caller.
            GameData loaded = JsonUtility.FromJson<GameData>(reader.ReadToEnd());
            // Once the reader is closed here, the later dispose from using does nothing more.
            reader.Close();

            return loaded;
        }
        else
        {
            // A missing file returns null rather than an empty GameData, so callers must check for
            // null.
            Debug.LogError("Save file not found in " + filePath);
            return null;
        }
    }
    #endregion

}
