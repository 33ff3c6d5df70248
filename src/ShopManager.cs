/*
 * Runs the shop scene. On Start it loads the saved game, opens the shop chosen by the ShopMode
 * PlayerPrefs key and fills its shelves with random tools the player has not bought. In mode 2 it
 * also restores the collection bag and settles pending auctions. LoadGame must run before Setup,
 * because Setup adds AddDay to the loaded Day and PlaceTools filters against the loaded
 * PurchasedTools. The loaded GameData stays in loadedData until SaveGame writes it back, and
 * ExitBtn calls SaveGame before switching scenes. The money label refreshes on a timer, and the
 * selected item or tool drives a tooltip every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using NaughtyAttributes;
public class ShopManager : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Awake sets this to the instance that woke most recently.
    /// </summary>
    public static ShopManager Instance;

    [BoxGroup("Test")]
    public int AddDay;

    [Foldout("Variables")]
    public float TableMode, Money;
    [Foldout("Variables")]
    public int Day;
    [Foldout("Objects")]
    public GameObject ShopUi, InfoPanel, CollectionBag, MarketerNote, InfoBtn, NotSelledBubble;
    [Foldout("Objects")]
    public TextMeshPro MoneyText;
    [Foldout("Objects")]
    public GameObject[] Shops, ShelveObjects, AuctionGrids;
    [Foldout("Scriptables")]
    public ItemCategorizer ItemCategorizer;
    [Foldout("Scriptables")]
    public ToolCategorizer AvmCategorizer, SecurityCategorizer, BlackMarketCategorizer;
    [Foldout("Others")]
    public Vector3[] MoneyPositions;
    [Foldout("Others")]
    public List<int> PurchasedTools, PurchasedToolDays, SpawnedToolIds;
    [Foldout("Others")]
    public List<float> ToolPositionsX, ToolPositionsY, ToolRotationsZ;
    [Foldout("Others")]
    public List<GameObject> SpawnableTools;

    /// <summary>
    /// ShowItemName reads these every frame, and an item takes priority over a tool.
    /// </summary>
    [System.NonSerialized] public LBFShopItem SelectedItem;
    [System.NonSerialized] public Tool SelectedTool, HandingTool;

    /// <summary>
    /// When this is set, ExitBtn stores LoadGame as 2.
    /// </summary>
    [System.NonSerialized] public bool Buyed;

    /// <summary>
    /// Holds 0 or 1. ChangeBtn toggles it and moves the camera to x = shopIndex * 200.
    /// </summary>
    int shopIndex;
    /// <summary>
    /// Kept from LoadGame so that SaveGame writes into the same object, which keeps any fields this
    /// class never touches.
    /// </summary>
    GameData loadedData;
    GameObject tooltipDisplay;
    #endregion

    private void Awake() => Instance = this;

    private void Start()
    {
        // Only shop 0 is hidden here. Setup then activates the shop that matches ShopMode.
        Shops[0].SetActive(false);
        Curtain.Instance.Open();
        // Found by name in the scene. Child 0 is used as the tooltip background and child 1 as its
        // text.
        tooltipDisplay = GameObject.Find("Tooltip Display");
        ShopUi.SetActive(true);
        LoadGame();
        Setup();
        // Updates the money label at once and then every 0.2 seconds, not every frame.
        InvokeRepeating("UpdateUi", 0, 0.2f);
    }

    private void Update() => ShowItemName();

    void Setup()
    {
        Day += AddDay;
        // ShopMode defaults to 0. Mode 1 picks the security shop and mode 2 the black market; any
        // other value falls to the AvmCategorizer branch but still indexes MoneyPositions.
        MoneyText.transform.parent.position = MoneyPositions[PlayerPrefs.GetInt("ShopMode", 0)];
        if (PlayerPrefs.GetInt("ShopMode", 0) == 1) {
            Shops[1].SetActive(true);
            PlaceTools(1, SecurityCategorizer);
        }
        else if (PlayerPrefs.GetInt("ShopMode", 0) == 2) {
            Shops[2].SetActive(true);
            PlaceTools(2, BlackMarketCategorizer);

            // The marketer note shows only while BlackMarketUnlock2 is unset and Difficulty
            // (default 2) is not 3. Otherwise the info button is shown instead.
            if (PlayerPrefs.GetInt("BlackMarketUnlock2", 0) == 0 && PlayerPrefs.GetInt("Difficulty", 2) != 3) {
                MarketerNote.SetActive(true);
                //Marketer event
            }
            else {
                InfoBtn.SetActive(true);
            }
        }
        else {
            Shops[0].SetActive(true);
            PlaceTools(0, AvmCategorizer);
        }
    }

    void PlaceTools(int index, ToolCategorizer categorizer)
    {
        // Each child of the mode's shelf object is one shelf slot, taken in hierarchy order.
        GameObject[] Shelves = new GameObject[ShelveObjects[index].transform.childCount];
        for (int i = 0; i < Shelves.Length; i++)
        {
            Shelves[i] = ShelveObjects[index].transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < categorizer.Tools.Length; i++)
        {
            bool isPurchased = false;
            // A tool counts as bought if its ToolId appears anywhere in PurchasedTools, and bought
            // tools are never restocked.
            for (int j = 0; j < PurchasedTools.Count; j++)
            {
                if (categorizer.Tools[i].GetComponent<Tool>().ToolId == PurchasedTools[j])
                {
                    isPurchased = true;
                }
            }
            if (!isPurchased)
            {
                // Base tools, those with no OldVersion, are offered as soon as they are unbought.
                if (categorizer.Tools[i].GetComponent<Tool>().OldVersion == null)
                    SpawnableTools.Add(categorizer.Tools[i]);
                for (int k = 0; k < PurchasedTools.Count; k++)
                {
                    // An upgrade is offered only once its OldVersion has been bought and more than
                    // WaitDay days have passed. For example, bought on day 4 with WaitDay 5, it
                    // appears from day 10. It is added once, however often its OldVersion was bought.
                    if (categorizer.Tools[i].GetComponent<Tool>().OldVersion != null && PurchasedTools[k] == categorizer.Tools[i].GetComponent<Tool>().OldVersion.ToolId &&Day > PurchasedToolDays[k] + categorizer.Tools[i].GetComponent<Tool>().WaitDay && !SpawnableTools.Contains(categorizer.Tools[i]))
                        SpawnableTools.Add(categorizer.Tools[i]);
                }
            }
        }
        int length;
        // Places at most one tool per shelf. For example, with 3 spawnable tools and 5 shelves,
        // only shelves 0 to 2 are filled.
        if (SpawnableTools.Count >= Shelves.Length)
            length = Shelves.Length;
        else
            length = SpawnableTools.Count;

        // An empty stock sets an achievement in mode 2 or mode 0; mode 1 has none.
        if (length == 0 && PlayerPrefs.GetInt("ShopMode", 0) == 2)
            AchievementControl(20);
        else if (length == 0 && PlayerPrefs.GetInt("ShopMode", 0) == 0)
            AchievementControl(19);


        for (int i = 0; i < length; i++)
        {
            // Draws with replacement and redraws whenever the ToolId is already on a shelf, so
            // each shelf holds a different id. The loop can only finish if SpawnableTools has at
            // least length distinct ToolIds.
            int toolIndex = Random.Range(0, SpawnableTools.Count);
            if (SpawnedToolIds.Count > 0 && SpawnedToolIds.Contains(SpawnableTools[toolIndex].GetComponent<Tool>().ToolId))
            {
                i--;
                continue;
            }
            // Created at the shelf's position and then parented to it, so the local position below
            // is relative to that shelf.
            GameObject sample = Instantiate(SpawnableTools[toolIndex], Shelves[i].transform.position, Quaternion.identity);
            sample.GetComponent<Tool>().InShop = true;
            sample.transform.parent = Shelves[i].transform;
            sample.transform.localPosition = new Vector3(0, 0, -3);
            sample.GetComponent<Rigidbody2D>().gravityScale = 1;
            SpawnedToolIds.Add(sample.GetComponent<Tool>().ToolId);
            sample.GetComponent<Configurator>().Configurate();
            // Shelf child 0 shows the price with group separators, so a ToolValue of 1500 gives
            // "$1,500". Child 1 takes the tool's Configurator Id and is configured again to match
            // it.
            Shelves[i].transform.GetChild(0).GetComponent<TextMeshPro>().text = "$" + sample.GetComponent<Tool>().ToolValue.ToString("N0");
            Shelves[i].transform.GetChild(1).GetComponent<Configurator>().Id = sample.GetComponent<Configurator>().Id;
            Shelves[i].transform.GetChild(1).GetComponent<Configurator>().Configurate();
        }
    }

    /// <summary>
    /// N0 rounds to a whole number, so 1234.6 shows as 1,235.
    /// </summary>
    void UpdateUi() => MoneyText.text = Money.ToString("N0");

    void ShowItemName()
    {
        TextMeshProUGUI text = tooltipDisplay.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        // Because && binds tighter than ||, this reads as Paused or (no tool and no item).
        if (PauseManager.instance.Paused || SelectedTool == null && SelectedItem == null)
        {
            CloseTooltip();
            return;
        }
        if (SelectedItem != null)
        {
            tooltipDisplay.SetActive(true);
            // The background is sized to the text's preferred size plus 20 on each axis. Item
            // names have no width cap.
            Vector2 size = text.GetPreferredValues(SelectedItem.ItemName);
            text.text = SelectedItem.ItemName;
            tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
        }
        else if (SelectedTool != null)
        {
            tooltipDisplay.SetActive(true);
            Vector2 size = text.GetPreferredValues(SelectedTool.ToolDescription);
            // For tool descriptions the background width is capped, so it is at most 620 once the
            // padding is added.
            if (size.x > 600) size.x = 600;
            text.text = SelectedTool.ToolDescription;
            tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
        }
    }

    void CloseTooltip()
    {
        // Clears the text and shrinks the background to zero, so the next ShowItemName starts from
        // an empty tooltip.
        tooltipDisplay.SetActive(false);
        tooltipDisplay.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "";
        tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
    }

    void TestSystems()
    {
        // Keypad plus and minus change Time.timeScale by 1, keypad 0 resets it to 1, and keypad
        // Enter adds 1000 money.
        if(Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            Time.timeScale += 1;
        }
        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            Time.timeScale += -1;
        }
        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            Time.timeScale = 1;
        }
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            Money += 1000;
        }
    }

    void LoadGame()
    {
        loadedData = SaveManager.Instance.LoadGame();
        TableMode = loadedData.TableMode;
        Money = loadedData.Money;
        Day = loadedData.Day;

        //Yerleştirilmiş toolları yükle.
        try
        {
            // The five saved arrays are read by position in PurchasedTools. If any is null or
            // shorter, the exception is caught and all five are replaced with empty arrays, while
            // the lists keep whatever was added before the failure.
            for (int i = 0; i < loadedData.PurchasedTools.Length; i++)
            {
                ToolPositionsX.Add(loadedData.ToolPositionsX[i]);
                ToolPositionsY.Add(loadedData.ToolPositionsY[i]);
                ToolRotationsZ.Add(loadedData.ToolRotationsZ[i]);
                PurchasedTools.Add(loadedData.PurchasedTools[i]);
                PurchasedToolDays.Add(loadedData.PurchasedToolDays[i]);
            }
        }
        catch
        {
            loadedData.PurchasedTools = new int[0];
            loadedData.PurchasedToolDays = new int[0];
            loadedData.ToolPositionsX = new float[0];
            loadedData.ToolPositionsY = new float[0];
            loadedData.ToolRotationsZ = new float[0];
        }

        // Collections and auctions are loaded only for the black market, mode 2.
        if (PlayerPrefs.GetInt("ShopMode", 0) == 2)
        {
             //Koleksiyonları yükle.
            try
            {
                // Each saved id is matched to the first prefab in ItemCategorizer.Items with that
                // ItemId. Ids with no match are skipped, and any exception silently ends the rest
                // of this loop.
                for (int i = 0; i < loadedData.CollectedItemIds.Length; i++)
                {
                    int index = 0;
                    foreach (GameObject item in ItemCategorizer.Items)
                    {
                        if (item.GetComponent<Item>().ItemId == loadedData.CollectedItemIds[i])
                        {
                            // Rotation and local X and Y come from the saved arrays at the same
                            // index i. The z value is fixed at -1 inside the bag.
                            GameObject sample = Instantiate(ItemCategorizer.Items[index], new Vector3(0, 0, 0), Quaternion.Euler(0, 0, loadedData.CollectedItemRotationsZ[i]));
                            sample.transform.SetParent(CollectionBag.transform);
                            sample.transform.localPosition = new Vector3(loadedData.CollectedItemPositionsX[i], loadedData.CollectedItemPositionsY[i], -1);
                            sample.AddComponent<LBFShopItem>();
                            sample.GetComponent<Configurator>().Type = Configurator.ConfigType.ShopItem;
                            // The id, name and value are copied to LBFShopItem before the Item
                            // component is destroyed, and Type is set before Configurate runs.
                            sample.GetComponent<LBFShopItem>().ItemId = sample.GetComponent<Item>().ItemId;
                            sample.GetComponent<LBFShopItem>().ItemName = sample.GetComponent<Item>().ItemName;
                            sample.GetComponent<LBFShopItem>().ItemValue = sample.GetComponent<Item>().ItemValue;
                            sample.GetComponent<Configurator>().Configurate();
                            Destroy(sample.GetComponent<Item>());
                            break;
                        }
                        else
                        {
                            index += 1;
                        }

                    }

                }
            }
            catch (System.Exception)
            { }
            //Müzayede aktif olanları yükle/kazanç.
            try
            {
                for (int i = 0; i < loadedData.AuctionItemIds.Length; i++)
                {
                    // An id of -1 marks an empty slot. AuctionSalePrices holds the asking price
                    // and AuctionAmounts holds the item's value, as SaveGame writes them.
                    if (loadedData.AuctionItemIds[i] >= 0)
                    {
                        // A price no higher than the value always sells: the price is added to
                        // Money, the grid shows the price and sprite, and the slot is cleared.
                        if (loadedData.AuctionSalePrices[i] <= loadedData.AuctionAmounts[i])
                        {
                            Money += loadedData.AuctionSalePrices[i];
                            loadedData.PurchasedItemCount += 1;
                            int index = 0;
                            foreach (GameObject item in ItemCategorizer.Items)
                            {
                                if (item.GetComponent<Item>().ItemId == loadedData.AuctionItemIds[i])
                                {
                                    AuctionGrids[i].GetComponent<AuctionGrid>().SetCost(loadedData.AuctionSalePrices[i]);
                                    AuctionGrids[i].GetComponent<AuctionGrid>().SetSprite(ItemCategorizer.Items[index].GetComponent<SpriteRenderer>().sprite);
                                    break;
                                }
                                else
                                {
                                    index += 1;
                                }
                            }
                            // Clearing the id to -1 also makes the respawn step below skip this
                            // slot.
                            loadedData.AuctionItemIds[i] = -1;
                            loadedData.AuctionSalePrices[i] = 0;
                            loadedData.AuctionAmounts[i] = 0;
                        }
                        else
                        {
                            //Olasılık al
                            float amount = (loadedData.AuctionSalePrices[i] - loadedData.AuctionAmounts[i]);
                            // For a price of 150 and a value of 100: the difference is 50, chance
                            // is 50 and chance2 is 50. From twice the value on, chance2 is raised
                            // to 1, and the roll then passes only on 0 or 1, 2 of the 101 outcomes.
                            float chance = ((amount / loadedData.AuctionAmounts[i]) * 100);
                            float chance2 = 100 - chance;
                            // This catches prices of twice the value or more. It also catches a
                            // value of 0, where chance is infinite.
                            if (chance2 <= 0)
                            {
                                chance2 = 1;
                            }

                            //Zar at
                            if (Random.Range(0, 101) <= chance2)
                            {
                                // Integer Random.Range excludes 101, so the roll runs from 0 to
                                // 100. A price of 120 on a value of 100 gives chance2 80, which
                                // sells on 81 of the 101 rolls.
                                Money += loadedData.AuctionSalePrices[i];
                                loadedData.PurchasedItemCount += 1;
                                int index = 0;
                                foreach (GameObject item in ItemCategorizer.Items)
                                {
                                    if (item.GetComponent<Item>().ItemId == loadedData.AuctionItemIds[i])
                                    {
                                        AuctionGrids[i].GetComponent<AuctionGrid>().SetSprite(ItemCategorizer.Items[index].GetComponent<SpriteRenderer>().sprite);
                                        break;
                                    }
                                    else
                                    {
                                        index += 1;
                                    }
                                }
                                loadedData.AuctionItemIds[i] = -1;
                                loadedData.AuctionSalePrices[i] = 0;
                                loadedData.AuctionAmounts[i] = 0;
                            }
                        }
                    }
                    //Nesneleri ve sliderları yükle.
                    if (loadedData.AuctionItemIds[i] >= 0)
                    {
                        // Only unsold items reach this step. The prefab is respawned in its grid,
                        // the asking price and slider are restored, and the not-sold bubble is
                        // shown.
                        int index = 0;
                        foreach (GameObject item in ItemCategorizer.Items)
                        {
                            if (item.GetComponent<Item>().ItemId == loadedData.AuctionItemIds[i])
                            {
                                GameObject sample = Instantiate(ItemCategorizer.Items[index], new Vector3(0, 0, 0), Quaternion.identity);
                                sample.transform.SetParent(AuctionGrids[i].transform);
                                sample.transform.localPosition = new Vector3(0, 0, -1);
                                sample.AddComponent<LBFShopItem>();
                                sample.GetComponent<Configurator>().Type = Configurator.ConfigType.ShopItem;
                                sample.GetComponent<LBFShopItem>().ItemId = sample.GetComponent<Item>().ItemId;
                                sample.GetComponent<LBFShopItem>().ItemName = sample.GetComponent<Item>().ItemName;
                                sample.GetComponent<LBFShopItem>().ItemValue = sample.GetComponent<Item>().ItemValue;
                                sample.GetComponent<Configurator>().Configurate();
                                Destroy(sample.GetComponent<Item>());
                                AuctionGrids[i].GetComponent<AuctionGrid>().SetCost(loadedData.AuctionSalePrices[i]);
                                StartCoroutine(AuctionGrids[i].GetComponent<AuctionGrid>().SetSlider(loadedData.AuctionSalePrices[i]));
                                NotSelledBubble.SetActive(true);
                                break;
                            }
                            else
                            {
                                index += 1;
                            }
                        }
                    }
                }
            }

            catch 
            { }
        }

            
    }

    /// <summary>
    /// LoadGame must have run first, because this writes into loadedData. Day is not written here.
    /// </summary>
    public void SaveGame()
    {
        //Oyuncu datalarını yaz.
        loadedData.TableMode = TableMode;
        loadedData.Money = Money;

        //Yerleştirilmiş araçları kaydet.
        loadedData.ToolPositionsX = new float[ToolPositionsX.Count];
        loadedData.ToolPositionsY = new float[ToolPositionsY.Count];
        loadedData.ToolRotationsZ = new float[ToolRotationsZ.Count];
        loadedData.PurchasedTools = new int[PurchasedTools.Count];
        loadedData.PurchasedToolDays = new int[PurchasedToolDays.Count];
        for (int i = 0; i < PurchasedTools.Count; i++)
        {
            loadedData.ToolPositionsX[i] = ToolPositionsX[i];
            loadedData.ToolPositionsY[i] = ToolPositionsY[i];
            loadedData.ToolRotationsZ[i] = ToolRotationsZ[i];
            loadedData.PurchasedTools[i] = PurchasedTools[i];
            loadedData.PurchasedToolDays[i] = PurchasedToolDays[i];
        }

        // Auction slots are rebuilt only in mode 2. In other modes the auction arrays from the
        // load are written back unchanged.
        if (PlayerPrefs.GetInt("ShopMode", 0) == 2)
        {
            //Müzayedeleri kaydet.
            loadedData.AuctionItemIds = new int[AuctionGrids.Length];
            loadedData.AuctionAmounts = new float[AuctionGrids.Length];
            loadedData.AuctionSalePrices = new float[AuctionGrids.Length];
            for (int i = 0; i < AuctionGrids.Length; i++)
            {
                // An empty grid is stored as id -1 with zero price and value, which is the form
                // LoadGame skips.
                if (AuctionGrids[i].GetComponent<AuctionGrid>().Item == null)
                {
                    loadedData.AuctionAmounts[i] = 0;
                    loadedData.AuctionItemIds[i] = -1;
                    loadedData.AuctionSalePrices[i] = 0;
                }
                else
                {
                    // The grid's Amount becomes the asking price and the item's value goes to
                    // AuctionAmounts. LoadGame compares these two values to settle the sale.
                    loadedData.AuctionSalePrices[i] = AuctionGrids[i].GetComponent<AuctionGrid>().Amount;
                    loadedData.AuctionItemIds[i] = AuctionGrids[i].GetComponent<AuctionGrid>().Item.ItemId;
                    loadedData.AuctionAmounts[i] = AuctionGrids[i].GetComponent<AuctionGrid>().Item.ItemValue;
                }
            }

        }
        SaveManager.Instance.SaveGame(loadedData);
    }

    public void ExitBtn()
    {
        // Saves before the scene change, so money and auction state carry over.
        SaveGame();
        // LoadGame becomes 2 after a purchase and 1 otherwise, but an existing 2 is never lowered
        // to 1.
        if (Buyed)
        {
            PlayerPrefs.SetInt("LoadGame", 2);
        }
        else if (PlayerPrefs.GetInt("LoadGame", 0) != 2)
        {
            PlayerPrefs.SetInt("LoadGame", 1);
        }
        StartCoroutine(ChangeScene(3));
    }

    public void ChangeBtn()
    {
        // Toggles between 0 and 1. From 1 it drops to -1 and the increment brings it back to 0, so
        // the camera sits at x 0 or 200.
        if (shopIndex == 1)
        {
            shopIndex = -1;
        }
        shopIndex += 1;
        Camera.main.transform.position = new Vector3(shopIndex * 200, 0, -11);
    }

    public void OpenInfoPanel() => InfoPanel.SetActive(true);

    public void CloseInfoPanel() => InfoPanel.SetActive(false);

    public IEnumerator ChangeScene(int id)
    {
        Curtain.Instance.Close();
        // WaitForSeconds uses scaled time, so this delay changes with Time.timeScale.
        yield return new WaitForSeconds(1f);
        // Loads the scene by its build index.
        SceneManager.LoadScene(id);
    }
    //Achievements01
    void AchievementControl(int id)
    {
        // Id 20 is raised for an empty black market stock and 19 for an empty mode 0 stock. Any
        // exception from the achievement call is caught and ignored.
        try
        {
            if (id == 20)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_20");
            else if (id == 19)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_19");
        }
        catch { }
    }
}
