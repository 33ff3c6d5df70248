/*
 * Runs one play session. Start loads or creates the saved state, then a Timer calls TimerTick once
 * a second; each tick checks for day end, seats visitors in the human slots and ships new items to
 * the incoming box. Humans, items and tools are tracked in parallel lists whose indexes must stay
 * aligned across NewHuman, SetCalledHuman, LoadGame and SaveGame: a saved human's index is also
 * its place in SummonedHumans and HumanPhoneNumbers. Other code reads and changes the shared state
 * through the static Instance, and repeating invokes refresh slot occupancy and item barriers ten
 * times a second. EndDay saves and changes scene, and GameOver freezes time and shows the score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NaughtyAttributes;
using Spine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Steamworks;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to whichever GameManager awoke last.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// When true, Start skips loading the save, the day timer, the opening payout and the no-money
    /// check; only the repeating slot and barrier updates run.
    /// </summary>
    public bool Tutorial;

    [Foldout("Variables")]
    public int MaxHumanCount; //kişi sayısı 
    [Foldout("Variables")]
    public int HumanCount; //kişi sayısı 
    [Foldout("Variables")]
    public int SpecialHumanCount;
    [Foldout("Variables")]
    public float TableMode;
    [Foldout("Variables")]
    public float Money;
    [Foldout("Variables")]
    public float Satisfaction; //memnuniyet
    [Foldout("Possibilities")]
    [Range(0, 100)]
    public float TipPossibility;
    [Foldout("Multipliers")]
    public float SatisfactionMultiplier;
    [Foldout("Multipliers")]
    public float MoneyMultiplier;
    [Foldout("Multipliers")]
    public float WaitMultiplier;
    [Foldout("Additions")]
    public float TimeAddition;
    [Foldout("Additions")]
    public float HumanMoneyAddition;

    [Foldout("Decisions")]
    public bool SafeCashRegister = false;
    [Foldout("Decisions")]
    public bool EasyBlackMinigames = false;
    [Foldout("Decisions")]
    public bool AutoMinigame = false;
    /// <summary>
    /// When true, ControlNoMoneyLeftDays zeroes the loaded no-money day count before checking it,
    /// so that game over cannot fire.
    /// </summary>
    [Foldout("Decisions")]
    public bool IgnoreHouse = false;

    [Foldout("Scriptables")]
    public ItemConfigList ItemConfigList;
    [Foldout("Scriptables")]
    public ItemCategorizer Categorizer;
    [Foldout("Scriptables")]
    public ItemCategorizer SecurityItemCategorizer;
    [Foldout("Scriptables")]
    public ItemCategorizer BlackMarketItemCategorizer;
    [Foldout("Scriptables")]
    public ToolCategorizer AvmCategorizer;
    [Foldout("Scriptables")]
    public ToolCategorizer SecurityCategorizer;
    [Foldout("Scriptables")]
    public ToolCategorizer BlackMarketCategorizer;
    [Foldout("Scriptables")]
    public HumanGenerator HumanGenerator;
    [Foldout("Scriptables")]
    public DifficultyGenerator SelectedDifficultyGenerator;
    /// <summary>
    /// Indexed by the "Difficulty" player preference in LoadGame, with entry 2 as the fallback, so
    /// the array needs at least three entries while the preference is unset.
    /// </summary>
    [Foldout("Scriptables")]
    public DifficultyGenerator[] DifficultyGenerators;
    [Foldout("Others")]
    public bool IsHuman;
    [Foldout("Others")]
    public bool IsSpecialHuman;

    [Foldout("Others")]
    public GameObject ThiefPrefab;
    [Foldout("Others")]
    public GameObject BlackMarketeerPrefab;
    [Foldout("Others")]
    public GameObject TroublePrefab;
    [Foldout("Others")]
    public GameObject HomelessPrefab;
    [Foldout("Others")]
    public GameObject DeskTexture;
    [Foldout("Others")]
    public GameObject NoteObject;
    [Foldout("Others")]
    public GameObject PayMoneyObject;

    [Foldout("Others")]
    public GameObject MoneyPos;
    [Foldout("Others")]
    public GameObject GameOverScreen;
    [Foldout("Others")]
    public GameObject Security;
    [Foldout("Others")]
    public GameObject Marketeer;
    [Foldout("Others")]
    public GameObject Homeless;
    [Foldout("Others")]
    public GameObject TruckObj;
    [Foldout("Others")]
    public GameObject DayIndicator;
    [Foldout("Others")]
    public GameObject CollectionBoxBlock;
    [Foldout("Others")]
    public GameObject SpecialNotePanel;
    [Foldout("Others")]
    public TextMeshProUGUI GameOverReason;
    [Foldout("Others")]
    public TextMeshProUGUI DayCount; //gün sayısı
    [Foldout("Others")]
    public TextMeshProUGUI SpecialNoteText;
    [Foldout("Others")]
    public TextMeshProUGUI ScoreText;
    /// <summary>
    /// One anchor per slot; spawned humans and visitors are parented to it and moved to local zero
    /// so they sit exactly on it.
    /// </summary>
    [Foldout("Others")]
    public GameObject[] HumanPoints; //kişi noktaları 
    [Foldout("Others")]
    public GameObject[] TableObjects;
    /// <summary>
    /// The i-th item of a batch spawns at entry i, so a batch of three needs three entries; entries
    /// 0 to 2 also receive saved tools whose X position holds a sentinel value.
    /// </summary>
    [Foldout("Others")]
    public GameObject[] IncomingPoints; //gelen kutusundaki pozisyonlar 
    [Foldout("Others")]
    public GameObject[] DifficultyIndicators;
    /// <summary>
    /// Only the Item flag is touched here, set per slot by ItemBarrierControl.
    /// </summary>
    [Foldout("Others")]
    public Barrier[] Barriers; //pozisyon limitleri 
    [Foldout("Others")]
    public AudioClip[] MusicClips;
    /// <summary>
    /// Occupancy per slot. NewHuman skips occupied slots and SetHumanVariable folds all entries
    /// into IsHuman.
    /// </summary>
    [Foldout("Others")]
    public bool[] IsHumans; //o anki kişiler 
    /// <summary>
    /// Shares indexes with SummonedHumans. "-" marks an entry with no callable number; normal
    /// newcomers get it, and SetCalledHuman writes it after a match.
    /// </summary>
    [Foldout("Others")]
    public List<string> HumanPhoneNumbers;
    /// <summary>
    /// Ids still waiting on the incoming box. NewItem charges their value when the next batch
    /// arrives and refuses to send a duplicate of any of them.
    /// </summary>
    [Foldout("Others")]
    public List<int> ItemsOnIncoming;
    [Foldout("Others")]
    public List<int> HumanOrders;
    [Foldout("Others")]
    public List<int> HumanMessageIndex;
    [Foldout("Others")]
    public List<int> HumanItemIndex;
    [Foldout("Others")]
    public List<int> HumanSpriteIndex;
    [Foldout("Others")]
    public List<int> HumanSoundIndex;
    [Foldout("Others")]
    public List<Item> ItemsOnTable; //o anki temas masasindaki ürünler
    [Foldout("Others")]
    public List<int> TargetItems;
    //Sistem
    [Foldout("Others")]
    public List<GameObject> SummonedHumans;
    /// <summary>
    /// Filled by CallHuman; SetCalledHuman removes each number once it matches a saved human.
    /// </summary>
    [Foldout("Others")]
    public List<string> CalledHumanNumbers;
    /// <summary>
    /// Per slot, the SummonedHumans index of a called human waiting to return, or -1 when there is
    /// none. NewHuman resets the entry to -1 after reactivating that human.
    /// </summary>
    [Foldout("Others")]
    public int[] CallingHumanIds;
    [NonSerialized]
    public bool IsGameOver;
    [NonSerialized]
    public bool TooltipClosed;
    //Bilgi Işlemde kullanılan
    [NonSerialized]
    public int ItemTurn = 0; //toplam ürün çıkış sayısı 
    [NonSerialized]
    public int HumanTurn = 0; //toplam insan çıkış sayısı 
    [NonSerialized]
    public int NonExistentItemAskCount; //olmayan ürün için ne kadar istendiği
    [NonSerialized]
    public Item SelectedItem;
    [NonSerialized]
    public Tool SelectedTool;
    [NonSerialized]
    public Tool HandingTool;
    [NonSerialized] 
    public Human ActiveHuman;
    [NonSerialized]
    public ItemCollecter SelectedCollecter;
    [NonSerialized] 
    public NameTag SelectedNameTag;
    [NonSerialized] 
    public GameData loadedData;
    
    /// <summary>
    /// Neither visit counter is reset in this class, so each of these visitors can appear at most
    /// once per scene load.
    /// </summary>
    private int blackMarketeerVisitCount;
    private int homelessVisitCount;
    private GameObject tooltipDisplay; //tooltip image
    /// <summary>
    /// Restored from the save and added to the difficulty's new-day money in DelayedStart.
    /// </summary>
    private float nextDayMoney;
    private bool firstItemSummoned;
    /// <summary>
    /// Set by LoadGame when no save is being resumed; it makes SaveGame start from an empty
    /// GameData instead of loadedData.
    /// </summary>
    private bool newGame;


    void Awake()
    {
        // Awake runs before any Start, so Start methods elsewhere in the scene can already use
        // Instance.
        Instance = this;
    }

    void Start()
    {
        // GameObject.Find only returns active objects, so this object must be active when the
        // scene starts. ShowItemName and CloseTooltip expect its background as child 0 and its
        // text as child 1.
        tooltipDisplay = GameObject.Find("Tooltip Display");
        Curtain.Instance.Open();
        if (Tutorial == false)
        {
            // LoadGame runs synchronously here, so loadedData is set before ControlNoMoneyLeftDays
            // fires 0.1 s later and before DelayedStart fires at 0.5 s.
            SaveLoadOptions();
            Invoke("DelayedStart", .5f);
            Invoke("ControlNoMoneyLeftDays", 0.1f);
        } 
        
        // Both run every 0.1 s of scaled time from the first frame, in the tutorial too.
        InvokeRepeating("SetHumanVariable", 0, .1f);
        InvokeRepeating("ItemBarrierControl", 0, .1f);
        // The board name is "leaderboard" plus the difficulty id, the same name UpdateLeaderBoard
        // posts scores to.
        SteamLeaderboards.instance.Init("leaderboard" + SelectedDifficultyGenerator.id);
        // Every error or exception logged while this manager exists is appended to crash_log.txt
        // by WriteLogToFile.
        Application.logMessageReceived += WriteLogToFile;
    }

    void SaveLoadOptions()
    {
        LoadGame();
    }

    private void ControlNoMoneyLeftDays()
    {
        // Any exception, such as loadedData still being null, is swallowed, and the check then
        // does nothing.
        try
        {
            print(loadedData.NoMoneyLeftDay);
            if (IgnoreHouse == true)
            {
                loadedData.NoMoneyLeftDay = 0;
            }
            // A count of 4 or more ends the game with reason 4, which GameOver handles in its
            // final else branch, and reports achievement 17.
            if (loadedData.NoMoneyLeftDay >= 4 && IgnoreHouse == false)
            {
                GameOver(4);
                AchievementControl(17);
            }
        }
        catch{}
    }
    
    void DelayedStart() //işlevini yitiren fonksiyon (aynı zamanda Timer.Instance.StartTimer(80) olarak timerin içine gomulebilecek yapıda)
    {
        // The day length is NewDayTime plus TimeAddition, the same sum that NewDay, NewHuman and
        // NewItem compare PassingTime against.
        Timer.Instance.StartTimer((int)(SelectedDifficultyGenerator.NewDayTime + TimeAddition));
        // Example: NewDayAddingMoney 50 plus nextDayMoney 75 gives 125; divided by 100 that is
        // 1.25, and with a MoneyMultiplier of 80 the payout is 100. The int cast drops any
        // fraction.
        CreateMoney((int)(((SelectedDifficultyGenerator.NewDayAddingMoney + nextDayMoney) / 100) * MoneyMultiplier));
    }

    void Update()
    {
        // Runs every frame, so the tooltip follows the selection without delay.
        ShowItemName();
        TestSystems();
    }

    public void TimerTick() //bir saniyede bir Timer tarafından calısır
    {
        // The item coroutine may outlive this tick, because it waits a frame after each rejected
        // pick.
        NewDay();
        NewHuman();
        StartCoroutine(NewItem());
    }

    void NewDay() //Gün bitmiş mi Bittiyse hangi gün olduğunu belirleyen, o gunu baslatan fonksiyon
    {
        // Returns until PassingTime reaches the day length. After that, every tick opens the
        // journal mark and statistics again.
        if (Timer.Instance.PassingTime < SelectedDifficultyGenerator.NewDayTime + TimeAddition)
        {
            return;
        }
        Journal.Instance.OpenMark();
        Journal.Instance.OpenStatistic();
    }

    void NewHuman() //yeni insan (oyunda 3 kişiye turn based olarak zamanı geldiğinde insan gelmesini sağlıyor)
    {
        // Slot i gets a visitor only when four things hold: the tick is a multiple of its
        // NewHumanTimes entry, the day is still running, the slot is empty, and the table holds at
        // least i+1 items. For example, with two items on the table slot 2 is skipped, because 2-1
        // is less than 2.
        for (int i = 0; i < HumanCount; i++)
        {
            if(Timer.Instance.PassingTime % SelectedDifficultyGenerator.NewHumanTimes[i] != 0 || Timer.Instance.PassingTime >= SelectedDifficultyGenerator.NewDayTime + TimeAddition || IsHumans[i] || ItemsOnTable.Count - 1 < i)
            {
                continue;
            }

            // A queued call for a saved human who sat in this slot takes priority over any new
            // visitor.
            SetCalledHuman(i);
            if (CallingHumanIds[i] >= 0)
            {
                // The stored index is the human's place in SummonedHumans and in
                // HumanPhoneNumbers, so those two lists must grow together.
                SummonedHumans[CallingHumanIds[i]].SetActive(true);
                SummonedHumans[CallingHumanIds[i]].GetComponent<Human>().DownloadData();
                CallingHumanIds[i] = -1;
                AchievementControl(11);
            }
            else
            {
                // A thief needs a saved security score below 30 and more than 100 money. Integer
                // Random.Range(0, 100) returns 0 to 99, so the chance is ThiefPossibility + 1
                // percent; a possibility of 0 still gives 1 in 100.
                if (loadedData.SecurityScore < 30 && Money > 100 && Random.Range(0, 100) < SelectedDifficultyGenerator.ThiefPossibility + 1)
                {
                    GameObject thiefObj = Instantiate(ThiefPrefab, HumanPoints[i].transform.position, Quaternion.identity);
                    thiefObj.transform.SetParent(HumanPoints[i].transform);
                    thiefObj.transform.localPosition = Vector3.zero;
                
                    // Each special visitor returns from the whole method, so later slots get
                    // nobody on this tick.
                    return;
                }

                // The black marketeer needs more than 20 items on the table and a "Speaker"
                // preference of 1. The trouble and homeless visitors below use the same preference
                // gate.
                if (blackMarketeerVisitCount < 1 && ItemsOnTable.Count > 20 &&
                    Random.Range(0, 100) < SelectedDifficultyGenerator.BlackMarketeerPossibility && PlayerPrefs.GetInt("Speaker", 0) == 1)
                {
                    blackMarketeerVisitCount++;
                    GameObject blackMarketeer = Instantiate(BlackMarketeerPrefab, HumanPoints[i].transform.position, Quaternion.identity);
                    blackMarketeer.transform.SetParent(HumanPoints[i].transform);
                    blackMarketeer.transform.localPosition = Vector3.zero;
                    return;
                }

                // Unlike the black marketeer and the homeless visitor, this one has no visit
                // limit.
                if (ItemsOnTable.Count > 30 && Random.Range(0, 100) < SelectedDifficultyGenerator.TroublePossibility && PlayerPrefs.GetInt("Speaker", 0) == 1)
                {
                    GameObject trouble = Instantiate(TroublePrefab, HumanPoints[i].transform.position, Quaternion.identity);
                    trouble.transform.SetParent(HumanPoints[i].transform);
                    trouble.transform.localPosition = Vector3.zero;
                    return;
                }

                if (homelessVisitCount < 1 &&
                    Random.Range(0, 100) < SelectedDifficultyGenerator.HomelessPossibility &&
                    PlayerPrefs.GetInt("Speaker", 0) == 1)
                {
                    homelessVisitCount++;
                    GameObject homeless = Instantiate(HomelessPrefab, HumanPoints[i].transform.position,
                        Quaternion.identity);
                    homeless.transform.SetParent(HumanPoints[i].transform);
                    homeless.transform.localPosition = Vector3.zero;
                    return;
                }

                var charType = Human.CharacterType.Normal;
                // Only one special human may be flagged at a time, and at most three per scene.
                // The two scans below check whether any prefab in the security or black market
                // item lists has an id currently on the table.
                if (!IsSpecialHuman && SpecialHumanCount < 3 &&
                    UnityEngine.Random.Range(0, 100) < SelectedDifficultyGenerator.SpecialHumanPossibility)
                {
                    bool securityOk = false;
                    bool marketeerOk = false;
                    foreach (var gObj in SecurityItemCategorizer.Items)
                    {
                        if (securityOk)
                            break;
                        foreach (var x in ItemsOnTable)
                        {
                            if (gObj.GetComponent<Item>().ItemId == x.ItemId)
                            {
                                securityOk = true;
                                break;
                            }
                        }
                    }
                    foreach (var gObj in BlackMarketItemCategorizer.Items)
                    {
                        if (marketeerOk)
                            break;
                        foreach (var y in ItemsOnTable)
                        {
                            if (gObj.GetComponent<Item>().ItemId == y.ItemId)
                            {
                                marketeerOk = true;
                                break;
                            }
                        }
                    }
                    
                    // The flag and the count rise once even when both kinds qualify; when neither
                    // does, the character stays Normal.
                    if (securityOk || marketeerOk)
                    {
                        SpecialHumanCount++;
                        IsSpecialHuman = true;
                    }
                    // Integer Random.Range(0, 2) returns 0 or 1, giving an even choice when both
                    // kinds qualify.
                    if (securityOk && marketeerOk)
                    {
                        print("a");
                        if (Random.Range(0, 2) == 0)
                            charType = Human.CharacterType.SecurityGuard;
                        else
                            charType = Human.CharacterType.BlackMarketeer;
                    }
                    else if (securityOk)
                        charType = Human.CharacterType.SecurityGuard;
                    else if (marketeerOk)
                        charType = Human.CharacterType.BlackMarketeer;
                }
            
                var newHuman = Instantiate(HumanGenerator.HumanPrefab, HumanPoints[i].transform.position, Quaternion.identity);
                newHuman.transform.SetParent(HumanPoints[i].transform);
                newHuman.transform.localPosition = Vector3.zero;
                newHuman.GetComponent<Human>().Order = i;
                newHuman.GetComponent<Human>().CharType = charType;
                // UploadData is called after Order and CharType are set, so it sees both.
                newHuman.GetComponent<Human>().UploadData();
            
                // Only normal customers join SummonedHumans and get a "-" phone number, which
                // keeps those two lists aligned.
                if (charType == Human.CharacterType.Normal)
                {
                    SummonedHumans.Add(newHuman);
                    HumanPhoneNumbers.Add("-");
                    HumanTurn++;
                    StatisticManager.Instance.CustomerCount++;
                }
            }
        }
    }

    IEnumerator NewItem() //bilgi işlemde ki ürünleri rastgele gönderen fonksiyon 
    {
        if (Timer.Instance.PassingTime >= SelectedDifficultyGenerator.NewDayTime + TimeAddition)
        {
            yield break;
        }

        // In basic mode a new batch waits until the incoming box is empty, so the penalty block
        // below never runs there.
        if (SelectedDifficultyGenerator.BasicMode && ItemsOnIncoming.Count > 0)
        {
            yield break;
        }
        
        // Leftover ids are priced by summing ItemValue over the matching Categorizer prefabs. The
        // total comes off Money and the earned statistic, is added to the deleted-item statistic,
        // and is printed; for example, leftovers worth 30 and 45 cost 75 and show "-$75".
        if (ItemsOnIncoming.Count > 0) //dont touch
        {
            //İhmal sonrasi sehir tren gelmeyince gelen para kısmı 
            Incoming.Instance.Shake();
            float city = 0;
            for (int i = 0; i < ItemsOnIncoming.Count; i++)
            {
                foreach (GameObject j in Categorizer.Items)
                    {
                        if (j.GetComponent<Item>().ItemId == ItemsOnIncoming[i])
                        {
                            city += j.GetComponent<Item>().ItemValue;
                        }
                    }
            }

            Money -= city;
            StatisticManager.Instance.MoneyEarned -= (int)city;
            StatisticManager.Instance.DeletedItemMoney += (int)city;

            Incoming.Instance.DestroyItems();

            Vector3 pos=new Vector3(IncomingPoints[1].transform.position.x, IncomingPoints[1].transform.position.y, -0.1f);
            PrintManager.Instance.Print("-$" + city.ToString(), 2, pos, Color.red, 2, 20, true);
        }
        int spawnCount;
        // spawnCount is the catalogue size minus items on the table, capped at 3. For example, 10
        // prefabs with 8 on the table give 2; a full table gives 0, and Incoming.Action is
        // skipped.
        if (Categorizer.Items.Length - ItemsOnTable.Count >= 3)
        {
            spawnCount = 3;
        }
        else if (Categorizer.Items.Length - ItemsOnTable.Count >= 2)
        {
            spawnCount = 2;
        }
        else if (Categorizer.Items.Length - ItemsOnTable.Count >= 1)
        {
            spawnCount = 1;
        }
        else
        {
            spawnCount = 0;
        }

        if (spawnCount > 0)
        {
            Incoming.Instance.Action();
        }
        for (int i = 0; i < spawnCount; i++) //dont touch
        {
            
            // A pick is rejected if a roll of 0 to 10 exceeds the item's Rarity, or if its id is
            // already on the table or on the incoming box.
            var randIndex = Random.Range(0, Categorizer.Items.Length); //itemin random indexini random seciyor
            bool switchBack = false;
            int showItemControl = Random.Range(0, 11);
            // Rarity is looked up in ItemConfigList by ItemId, so that list must be indexed by
            // item id.
            int itemRarity = ItemConfigList.Items[Categorizer.Items[randIndex].GetComponent<Item>().ItemId].Rarity;
            // Example: Rarity 4 passes rolls 0 to 4, which is 5 times in 11; a Rarity of 10 or
            // more always passes the roll.
            if (showItemControl > itemRarity)
            {
                switchBack = true;
            }
            for (int j = 0; j < ItemsOnTable.Count; j++) //odaya tekrar gelmesini engelliyor   
            {
                if (Categorizer.Items[randIndex].GetComponent<Item>().ItemId == ItemsOnTable[j].ItemId)
                {
                    switchBack = true;
                }
            }
            for (int j = 0; j < ItemsOnIncoming.Count; j++) //gelen kutususunda ayni ürünü onaylamıyor
            {
                if (Categorizer.Items[randIndex].GetComponent<Item>().ItemId == ItemsOnIncoming[j])
                {
                    switchBack = true;
                }
            }

            if (switchBack)
            {
                // A rejected pick retries the same i after waiting one frame, so the coroutine
                // keeps going until spawnCount items have been accepted.
                i--;
                yield return null;
            }
            else
            {
                ItemTurn += 1;
                // The i-th accepted item uses IncomingPoints[i], and its truck receives the same
                // index.
                GameObject newItem = Instantiate(Categorizer.Items[randIndex], IncomingPoints[i].transform.position, Quaternion.identity);
                newItem.layer = LayerMask.NameToLayer("Incoming Item");
                Incoming.Instance.Items.Add(newItem.GetComponent<Item>());
                // The item is recorded both in Incoming's list and in ItemsOnIncoming, so the
                // duplicate check and the next batch's penalty both see it.
                ItemsOnIncoming.Add(newItem.GetComponent<Item>().ItemId);
                GameObject newTruck = Instantiate(TruckObj, Vector3.zero, Quaternion.identity);
                newTruck.GetComponent<Truck>().StartMove(i, newItem);
                Debug.Log("New Item For Loop");
            }
        }
        firstItemSummoned = true;
    }

    void ShowItemName() //secilen nesnenin adını gosterir
    {
        var tooltipText = tooltipDisplay.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        // The tooltip hides when the game is paused or over, the journal is open, TooltipClosed is
        // set, or nothing is selected.
        if (PauseManager.instance.Paused || IsGameOver || Journal.Instance.IsJournalOpen || TooltipClosed || (SelectedItem == null && SelectedTool == null && SelectedNameTag == null))
        {
            CloseTooltip();
            return;
        }
        //Item, Tool ve Name Tag kontrolleri
        
        if (SelectedItem != null)
        {
            tooltipDisplay.SetActive(true);
            // The text is measured before it is set, and the background gets 20 units of padding
            // on each axis; a 120 by 30 text gives a 140 by 50 panel. Each branch returns, so an
            // item wins over a tool, and a tool wins over a name tag.
            var size = tooltipText.GetPreferredValues(SelectedItem.ItemName);
            tooltipText.text = SelectedItem.ItemName;
            tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
            return;
        }

        if (SelectedTool != null)
        {
            tooltipDisplay.SetActive(true);
            var size = tooltipText.GetPreferredValues(SelectedTool.ToolName);
            tooltipText.text = SelectedTool.ToolName;
            tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
            return;
        }
        
        if (SelectedNameTag != null)
        {
            tooltipDisplay.SetActive(true);
            var size = tooltipText.GetPreferredValues(SelectedNameTag.Name);
            tooltipText.text = SelectedNameTag.Name;
            tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
        }
    }

    void ItemBarrierControl() //eşyanın engellenmesi (sadece gözüken eşya varsa engelli yeni eşyalar gönderilecek)
    {
        for (int i = 0; i < HumanCount; i++)
        {
            if (IsHumans[i])
            {
                // Each barrier's Item flag is off while its slot is occupied and on while the slot
                // is empty.
                Barriers[i].Item = false;
            }
            else
            {
                Barriers[i].Item = true;
            }
        }
    }
    
    void SetHumanVariable()
    {
        bool isHuman= false;
        // Unlike ItemBarrierControl, this scans all of IsHumans, not only the first HumanCount
        // entries.
        for (int i = 0; i < IsHumans.Length; i++)
        {
            if (IsHumans[i])
            {
                isHuman=true;
                break;
            }
        }
        IsHuman = isHuman;
    }

    public void CallHuman(string callNumber)
    {
        // Calls made once the timer's total seconds reach zero are dropped.
        if (Timer.Instance.TotalSecond <= 0)
            return;
        CalledHumanNumbers.Add(callNumber);
    }

    void SetCalledHuman(int order)
    {
        // The method returns right after the first match, so at most one call is used per slot per
        // tick. The Remove just before returning means the loop never continues over the shortened
        // list.
        for (int i = 0; i < CalledHumanNumbers.Count; i++)
        {
            for (int j = 0; j < HumanPhoneNumbers.Count; j++)
            {
                // A number matches only the human who sat in this slot, read from HumanOrders at
                // the same index as the phone number.
                if (HumanPhoneNumbers[j] == CalledHumanNumbers[i] && HumanOrders[j] == order)
                {
                    print(order);
                    CallingHumanIds[order] = j;
                    // Clearing the number keeps a later call from matching the same human again.
                    HumanPhoneNumbers[j] = "-";
                    CalledHumanNumbers.Remove(CalledHumanNumbers[i]);
                    return;
                }
            }
        }
    }
    
    public void AddSatisfaction(float satisfaction)
    {
        if (satisfaction > 0)
        {
            // Gains are divided by 100 and multiplied by SatisfactionMultiplier, while losses
            // apply unscaled and 0 changes nothing; for example, +10 with a multiplier of 20 adds
            // 2, but -10 removes 10.
            Satisfaction += (satisfaction / 100) * SatisfactionMultiplier;
        }
        else if (satisfaction < 0)
        {
            Satisfaction += satisfaction;
        }
    }

    public void CloseTooltip()
    {
        tooltipDisplay.SetActive(false);
        tooltipDisplay.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "";
        tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
    }

    public void GameOver(int reason)
    {
        IsGameOver = true;
        GameOverScreen.SetActive(true);
        // A timeScale of 0 freezes scaled time. TryAgain and BackToMenu restore it to 1 before
        // ChangeScene waits.
        Time.timeScale = 0;
        CloseTooltip();
        UpdateLeaderBoard();
        // "N0" prints whole numbers with group separators in the current culture; in English
        // cultures, 12345 shows as "12,345".
        ScoreText.text = StatisticManager.Instance.CalculateScore().ToString("N0");
        // Reasons 0 to 3 each pick their own configurator id. Any other reason, including the 4
        // from ControlNoMoneyLeftDays, takes the last branch.
        if (reason == 0)
        {
            GameOverReason.GetComponent<Configurator>().Configurate(9);
        }
        else if (reason == 1)
        {
            GameOverReason.GetComponent<Configurator>().Configurate(10);
        }
        else if (reason == 2)
        {
            GameOverReason.GetComponent<Configurator>().Configurate(11);
        }
        else if (reason == 3)
        {
            GameOverReason.GetComponent<Configurator>().Configurate(112);
        }
        else
        {
            GameOverReason.GetComponent<Configurator>().Configurate(1113);
        }
    }

    public void ChangeSound(int index)
    {
        // The index must be inside MusicClips. Every change also reports achievement 10.
        MusicManager.instance.player.clip = MusicClips[index];
        MusicManager.instance.player.Play();
        AchievementControl(10);
    }

    public void SetTimerActive()
    {
        Timer.Instance.Active = true;
    }

    public void CreateMoney(int amount)
    {
        var payMoney = Instantiate(PayMoneyObject, MoneyPos.transform.position, Quaternion.identity);
        payMoney.GetComponent<PayMoney>().ShowMoney(amount);
    }

    public void LoadGame()
    {
        // Falls back to entry 2 when no difficulty preference is stored.
        SelectedDifficultyGenerator = DifficultyGenerators[PlayerPrefs.GetInt("Difficulty", 2)];
        // With the "LoadGame" preference at 0 or unset, the game starts fresh and the rest is
        // skipped. A value of 1 resumes with the timer running at once, 2 resumes with the timer
        // started 5 s of scaled time later, and any other value resumes without starting the timer
        // here.
        if (PlayerPrefs.GetInt("LoadGame") == 0)
        {
            SetTimerActive();
            newGame = true;
            loadedData = new GameData();
            return;
        }
        if (PlayerPrefs.GetInt("LoadGame") == 1)
        {
            SetTimerActive();
        }
        if (PlayerPrefs.GetInt("LoadGame") == 2)
        {
            Invoke("SetTimerActive", 5);
        }
        
        // Object slots 1 to 5 hold the timer, banknote, thermometer, spray holder and journal.
        // Slot 0 is not read, and SaveGame leaves it unwritten.
        loadedData = SaveManager.Instance.LoadGame();
        //Temel Veriler
        TableMode = loadedData.TableMode;
        Money = loadedData.Money;
        nextDayMoney = loadedData.NextDayMoney;
        Satisfaction = loadedData.Satisfaction;
        Timer.Instance.transform.position = new Vector3(loadedData.ObjectPositionsX[1], loadedData.ObjectPositionsY[1], 0);
        Banknote.Instance.transform.position = new Vector3(loadedData.ObjectPositionsX[2], loadedData.ObjectPositionsY[2], 0.1f);
        Thermometer.Instance.transform.position = new Vector3(loadedData.ObjectPositionsX[3], loadedData.ObjectPositionsY[3], 0);
        // The spray's parent is moved and turned, not the spray itself.
        Spray.Instance.transform.parent.transform.position = new Vector3(loadedData.ObjectPositionsX[4], loadedData.ObjectPositionsY[4], 0);
        Journal.Instance.transform.position = new Vector3(loadedData.ObjectPositionsX[5], loadedData.ObjectPositionsY[5], 0);
        Timer.Instance.transform.rotation = Quaternion.Euler(0, 0, loadedData.ObjectRotationsZ[1]);
        Banknote.Instance.transform.rotation = Quaternion.Euler(0, 0, loadedData.ObjectRotationsZ[2]);
        Thermometer.Instance.transform.rotation = Quaternion.Euler(0, 0, loadedData.ObjectRotationsZ[3]);
        Spray.Instance.transform.parent.transform.rotation = Quaternion.Euler(0, 0, loadedData.ObjectRotationsZ[4]);
        Journal.Instance.transform.rotation = Quaternion.Euler(0, 0, loadedData.ObjectRotationsZ[5]);

        // Any exception while restoring tools, such as position arrays shorter than
        // PurchasedTools, is swallowed; tools already created stay, and loading continues with
        // items.
        try
        {
            // Each purchased id is searched in all three tool lists, and every matching prefab
            // found is instantiated.
            for (int i = 0; i < loadedData.PurchasedTools.Length; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    ToolCategorizer toolCategorizer;
                    if (j == 0)
                    {
                        toolCategorizer = AvmCategorizer;
                    }
                    else if (j == 1)
                    {
                        toolCategorizer = SecurityCategorizer;
                    }
                    else
                    {
                        toolCategorizer = BlackMarketCategorizer;
                    }
                    for (int k = 0; k < toolCategorizer.Tools.Length; k++)
                    {
                        if (loadedData.PurchasedTools[i] == toolCategorizer.Tools[k].GetComponent<Tool>().ToolId)
                        {
                            Vector3 pos;
                            Quaternion rot;
                            // X sentinels -1000, -2000 and -3000 place the tool on IncomingPoints
                            // 1, 0 and 2, unrotated and at z -0.1. Any other X restores the saved
                            // position and Z rotation.
                            if (loadedData.ToolPositionsX[i] == -1000)
                            {
                                pos = new Vector3(IncomingPoints[1].transform.position.x, IncomingPoints[1].transform.position.y, -0.1f);
                                rot = Quaternion.identity;
                            }
                            else if (loadedData.ToolPositionsX[i] == -2000)
                            {
                                pos = new Vector3(IncomingPoints[0].transform.position.x, IncomingPoints[0].transform.position.y, -0.1f);
                                rot = Quaternion.identity;
                            }
                            else if (loadedData.ToolPositionsX[i] == -3000)
                            {
                                pos = new Vector3(IncomingPoints[2].transform.position.x, IncomingPoints[2].transform.position.y, -0.1f);
                                rot = Quaternion.identity;
                            }
                            else
                            {
                                pos = new Vector3(loadedData.ToolPositionsX[i], loadedData.ToolPositionsY[i], 0);
                                rot = Quaternion.Euler(0, 0, loadedData.ToolRotationsZ[i]);
                            }
                            Instantiate(toolCategorizer.Tools[k], pos, rot);

                        }
                    }
                }
                
            }
        }
        catch {}

        //Item
        for (int i = 0; i < loadedData.ItemIds.Length; i++)
        {
            // j counts prefabs alongside the foreach, so Categorizer.Items[j] is the matched
            // prefab. A saved id with no prefab creates nothing.
            int j = 0;
            foreach (GameObject gameObj in Categorizer.Items)
            {
                if (gameObj.GetComponent<Item>().ItemId == loadedData.ItemIds[i])
                {
                    GameObject item = Instantiate(Categorizer.Items[j], new Vector3(loadedData.ItemPositionsX[i], loadedData.ItemPositionsY[i], 0), Quaternion.Euler(0,0,loadedData.ItemRotationsZ[i]));
                    ItemsOnTable.Add(item.GetComponent<Item>());
                    // VariationGived is set before any forced variation, and a negative saved
                    // variation skips ForceVariation.
                    item.GetComponent<Item>().VariationGived = true;
                    if (loadedData.ItemVariations[i] >= 0)
                    {
                        item.GetComponent<Item>().ForceVariation(loadedData.ItemVariations[i]);
                    }

                    // 1 opens the minigame and 0 closes it; -1, which SaveGame writes for items
                    // without a MinigameTrigger, leaves the item alone. Every path breaks, so only
                    // the first matching prefab is used.
                    if (loadedData.MinigameSituations[i] == 1)
                    {
                        item.GetComponent<MinigameTrigger>().OpenMinigame();
                        break;
                    }
                    if (loadedData.MinigameSituations[i] == 0)
                    {
                        item.GetComponent<MinigameTrigger>().CloseMinigame();
                        break;
                    }
                    break;
                }
                j++;
            }
        }
        
        //Note

        for (int i = 0; i < loadedData.NoteNames.Length; i++)
        {
            // Notes return at z 0.1 with their saved rotation, and the Configurator id and text
            // are restored before Print.
            Vector3 pos = new Vector3(loadedData.NotePositionsX[i], loadedData.NotePositionsY[i], 0.1f);
            Quaternion rot = Quaternion.Euler(0,0, loadedData.NoteRotationsZ[i]);
            GameObject note = Instantiate(NoteObject, pos, rot);
            note.GetComponent<Configurator>().Id = loadedData.NoteNames[i];
            note.GetComponent<Note>().Text = loadedData.NoteTexts[i];
            note.GetComponent<Note>().Print();
        }

        for (int i = 0; i < loadedData.PhoneNumbers.Length; i++)
        {
            // Numbers are restored in their saved order, so their indexes line up with the humans
            // rebuilt below.
            HumanPhoneNumbers.Add(loadedData.PhoneNumbers[i]);
        }
        
        //Human
        ItemTurn = loadedData.ItemTurn;
        HumanTurn = loadedData.HumanTurn;
        // The loop count comes from HumanSpriteIndex, so the other four saved human arrays must be
        // at least that long.
        for (int i = 0; i < loadedData.HumanSpriteIndex.Length; i++)
        {
            HumanOrders.Add(loadedData.HumanOrders[i]);
            HumanMessageIndex.Add(loadedData.HumanMessageIndex[i]);
            HumanItemIndex.Add(loadedData.HumanItemIndex[i]);
            HumanSpriteIndex.Add(loadedData.HumanSpriteIndex[i]);
            HumanSoundIndex.Add(loadedData.HumanSoundIndex[i]);

            GameObject humanObject = Instantiate(HumanGenerator.HumanPrefab, HumanPoints[HumanOrders[i]].transform.position, Quaternion.identity);
            humanObject.transform.SetParent(HumanPoints[HumanOrders[i]].transform);
            humanObject.transform.localPosition = Vector3.zero;
            // Id is the human's index in these lists and in SummonedHumans; NewHuman and
            // SetCalledHuman use that index to bring the human back.
            humanObject.GetComponent<Human>().Id = i;
            humanObject.GetComponent<Human>().DownloadData();
            SummonedHumans.Add(humanObject);
            humanObject.GetComponent<Human>().BoxButton.SetActive(false);
            // The human stays hidden until a call for its number lets NewHuman reactivate it.
            humanObject.SetActive(false);
        }
        
        
        // Resetting the preference makes a later scene load start a new game, unless something
        // sets it again, as TryAgain does.
        PlayerPrefs.SetInt("LoadGame", 0);
    }

    public void SaveGame()
    {
        GameData gameData;
        // Without a resumed save, each save starts from an empty GameData, so Day and every total
        // below start from default values.
        if (newGame)
        {
            gameData = new GameData();
        }
        else
        {
            gameData = loadedData;
        }

        //masada ki item NULL atabilme durumlarına bi önleme 
        ItemsOnTable.RemoveAll(item => item == null);
        
        //Sonraki Gün Para
        float nextDayMoney = 0;
        // Next-day money gives 5 per correct or wrong item, capped at 100, plus up to 15 each for
        // fewer than 3 stolen, deleted and trashed items. Example: 10 handed over, 1 stolen, 0
        // deleted and 5 trashed give 50 + 10 + 15 + 0 = 75.
        nextDayMoney += Mathf.Clamp((StatisticManager.Instance.TrueItem + StatisticManager.Instance.FalseItem) * 5, 0, 100);
        nextDayMoney += Mathf.Clamp((3 - StatisticManager.Instance.StealingItem) * 5, 0, 15);
        nextDayMoney += Mathf.Clamp((3 - StatisticManager.Instance.DeletedItem) * 5, 0, 15);
        nextDayMoney += Mathf.Clamp((3 - StatisticManager.Instance.TrashItem) * 5, 0, 15);
        gameData.NextDayMoney = nextDayMoney;
        // Each end-of-day save counts one more day played, so the first day's save holds day 1.
        gameData.Day++;
        //Temel Veriler
        gameData.TableMode = TableMode;
        gameData.Money = Money;
        gameData.Satisfaction = Satisfaction;
        //İstatistikler
        gameData.Score = StatisticManager.Instance.CalculateScore();
        gameData.SecurityScore += StatisticManager.Instance.SecurityScore;
        gameData.BlackMarketScore += StatisticManager.Instance.BlackMarketScore;
        gameData.CustomerCount += StatisticManager.Instance.CustomerCount;
        gameData.TotalGivedItem += StatisticManager.Instance.TotalGivedItem;
        gameData.TrueItem += StatisticManager.Instance.TrueItem;
        gameData.FasleItem += StatisticManager.Instance.FalseItem;
        gameData.TrashItem += StatisticManager.Instance.TrashItem;
        gameData.CollectedStickers += StatisticManager.Instance.CollectedStickers;
        gameData.MinigamesComplated += StatisticManager.Instance.MinigamesComplated;
        gameData.GivedBoardingPass += StatisticManager.Instance.GivedBoardingPass;
        gameData.GivedAccesories += StatisticManager.Instance.GivedAccesories;
        gameData.GivedClothing += StatisticManager.Instance.GivedClothing;
        gameData.GivedElectronic += StatisticManager.Instance.GivedElectronic;
        gameData.GivedPharmacy += StatisticManager.Instance.GivedPharmacy;
        gameData.GivedPersonal += StatisticManager.Instance.GivedPersonal;
        gameData.GivedOtherItem += StatisticManager.Instance.GivedOtherItem;
        
        
        //Item
        gameData.ItemIds = new int[ItemsOnTable.Count];
        gameData.ItemVariations = new int[ItemsOnTable.Count];
        gameData.MinigameSituations = new int[ItemsOnTable.Count];
        gameData.ItemPositionsX = new float[ItemsOnTable.Count];
        gameData.ItemPositionsY = new float[ItemsOnTable.Count];
        gameData.ItemRotationsZ = new float[ItemsOnTable.Count];

        //Object Positions
        gameData.ObjectPositionsX = new float[6];
        gameData.ObjectPositionsY = new float[6];
        gameData.ObjectRotationsZ = new float[6];
        gameData.ObjectPositionsX[1] = Timer.Instance.transform.position.x;
        gameData.ObjectPositionsX[2] = Banknote.Instance.transform.position.x;
        gameData.ObjectPositionsX[3] = Thermometer.Instance.transform.position.x;
        gameData.ObjectPositionsX[4] = Spray.Instance.transform.parent.transform.position.x;
        gameData.ObjectPositionsX[5] = Journal.Instance.transform.position.x;
        gameData.ObjectPositionsY[1] = Timer.Instance.transform.position.y;
        gameData.ObjectPositionsY[2] = Banknote.Instance.transform.position.y;
        gameData.ObjectPositionsY[3] = Thermometer.Instance.transform.position.y;
        gameData.ObjectPositionsY[4] = Spray.Instance.transform.parent.transform.position.y;
        gameData.ObjectPositionsY[5] = Journal.Instance.transform.position.y;
        gameData.ObjectRotationsZ[1] = Timer.Instance.transform.rotation.eulerAngles.z;
        gameData.ObjectRotationsZ[2] = Banknote.Instance.transform.rotation.eulerAngles.z;
        gameData.ObjectRotationsZ[3] = Thermometer.Instance.transform.rotation.eulerAngles.z;
        gameData.ObjectRotationsZ[4] = Spray.Instance.transform.parent.transform.rotation.eulerAngles.z;
        gameData.ObjectRotationsZ[5] = Journal.Instance.transform.rotation.eulerAngles.z;

        int index = 0;
        foreach (Item item in ItemsOnTable)
        {
            gameData.ItemIds[index] = item.ItemId;
            gameData.ItemVariations[index] = item.TakenVariation;
            // -1 marks items without a MinigameTrigger; 1 and 0 record whether the minigame is
            // playable.
            if (item.TryGetComponent(out MinigameTrigger mg))
            {
                if (mg.Playable)
                {
                    gameData.MinigameSituations[index] = 1;
                }
                else
                {
                    gameData.MinigameSituations[index] = 0;
                }
            }
            else
            {
                gameData.MinigameSituations[index] = -1;
            }
            gameData.ItemPositionsX[index] = item.transform.position.x;
            gameData.ItemPositionsY[index] = item.transform.position.y;
            gameData.ItemRotationsZ[index] = item.transform.rotation.eulerAngles.z;
            index++;
        }
        
        //Note
        Note[] notes = FindObjectsOfType<Note>();
        gameData.NotePositionsX = new float[notes.Length];
        gameData.NotePositionsY = new float[notes.Length];
        gameData.NoteRotationsZ = new float[notes.Length];
        gameData.NoteNames = new int[notes.Length];
        gameData.NoteTexts = new string[notes.Length];
        index = 0;
        while (index < notes.Length)
        {
            gameData.NotePositionsX[index] = notes[index].transform.position.x;
            gameData.NotePositionsY[index] = notes[index].transform.position.y;
            gameData.NoteRotationsZ[index] = notes[index].transform.rotation.eulerAngles.z;
            gameData.NoteNames[index] = notes[index].GetComponent<Configurator>().Id;
            gameData.NoteTexts[index] = notes[index].GetComponent<Note>().Text;
            index++;
        }


        // The numbers are copied as they stand, "-" placeholders included, which preserves the
        // indexes shared with the saved humans.
        gameData.PhoneNumbers = new string[HumanPhoneNumbers.Count];
        index = 0;
        while (index < HumanPhoneNumbers.Count)
        {
            gameData.PhoneNumbers[index] = HumanPhoneNumbers[index];
            index++;
        }

        //Human
        gameData.HumanTurn = HumanTurn;
        gameData.ItemTurn = ItemTurn;
        gameData.HumanOrders = new int[HumanOrders.Count];
        gameData.HumanMessageIndex = new int[HumanMessageIndex.Count];
        gameData.HumanItemIndex = new int[HumanItemIndex.Count];
        gameData.HumanSpriteIndex = new int[HumanSpriteIndex.Count];
        gameData.HumanSoundIndex = new int[HumanSoundIndex.Count];
        index = 0;
        // Each array is sized by its own list, but all five are filled up to the HumanSpriteIndex
        // count.
        while (index < HumanSpriteIndex.Count)
        {
            gameData.HumanOrders[index] = HumanOrders[index];
            gameData.HumanMessageIndex[index] = HumanMessageIndex[index];
            gameData.HumanItemIndex[index] = HumanItemIndex[index];
            gameData.HumanSpriteIndex[index] = HumanSpriteIndex[index];
            gameData.HumanSoundIndex[index] = HumanSoundIndex[index];
            index++;
        }


        //Tool
        var toolObjects = FindObjectsOfType<Tool>();
        // Only entries with a live matching tool are overwritten, and if several tools share an
        // id, the last one found wins. Other entries, sentinels included, keep their previous
        // values. The position arrays must already exist in gameData with PurchasedTools' length.
        if (toolObjects.Length != 0)
        {
            index = 0;
            while (index < gameData.PurchasedTools.Length)
            {
                for (int i = 0; i < toolObjects.Length; i++)
                {
                    if (toolObjects[i].ToolId == gameData.PurchasedTools[index])
                    {
                        gameData.ToolPositionsX[index] = toolObjects[i].transform.position.x;
                        gameData.ToolPositionsY[index] = toolObjects[i].transform.position.y;
                        gameData.ToolRotationsZ[index] = toolObjects[i].transform.rotation.eulerAngles.z;
                    }
                }

                index++;
            }
        }
        
        

        //Collection Box
        if (CollectionBoxBlock.activeSelf)
        {
            gameData.CollectedItemIds = new int[CollectionBag.Instance.Items.Count];
            gameData.CollectedItemPositionsX = new float[gameData.CollectedItemIds.Length];
            gameData.CollectedItemPositionsY = new float[gameData.CollectedItemIds.Length];
            gameData.CollectedItemRotationsZ = new float[gameData.CollectedItemIds.Length];
            for (int i = 0; i < gameData.CollectedItemIds.Length; i++)
            {
                gameData.CollectedItemIds[i] = CollectionBag.Instance.Items[i];
                gameData.CollectedItemPositionsX[i] = CollectionBag.Instance.ItemTransforms[i].localPosition.x;
                gameData.CollectedItemPositionsY[i] = CollectionBag.Instance.ItemTransforms[i].localPosition.y;
                gameData.CollectedItemRotationsZ[i] = CollectionBag.Instance.ItemTransforms[i].eulerAngles.z;
            }
        }

        // Stickers are saved separately first. Then the GameData is written and becomes
        // loadedData, so the next save adds onto these totals.
        StickerManager.Instance.SaveStickers();
        SaveManager.Instance.SaveGame(gameData);
        loadedData = gameData;
    }

    public void TryAgain()
    {
        // If a save file exists, the reloaded scene resumes it with the timer running; otherwise
        // the preference stays as it is.
        if (File.Exists(Application.persistentDataPath + "/save.dat"))
        {
            PlayerPrefs.SetInt("LoadGame", 1);
        }
        // GameOver set timeScale to 0, and ChangeScene's WaitForSeconds runs on scaled time, so
        // time must be restored before the scene can change.
        Time.timeScale = 1;
        StartCoroutine(ChangeScene(1));
    }

    public void BackToMenu()
    {
        Time.timeScale = 1;
        StartCoroutine(ChangeScene(0));
    }

    public void OpenSpecialNote(int id)
    {
        // Tooltips stay hidden while the note is open; CloseSpecialNote clears the flag again.
        TooltipClosed = true;
        SpecialNotePanel.SetActive(true);
        SpecialNoteText.GetComponent<Configurator>().Configurate(id);
    }

    public void CloseSpecialNote()
    {
        TooltipClosed = false;
        SpecialNotePanel.SetActive(false);
    }
    
    public void EndDay()
    {
        Time.timeScale = 1;
        // The four shop preferences return to 0 before the leaderboard update and save, and then
        // build index 3 loads.
        PlayerPrefs.SetInt("ShopMode", 0);
        PlayerPrefs.SetInt("AvmVisited", 0);
        PlayerPrefs.SetInt("SecurityVisited", 0);
        PlayerPrefs.SetInt("BlackMarketVisited", 0);
        UpdateLeaderBoard();
        SaveGame();
        StartCoroutine(ChangeScene(3));
    }

    IEnumerator ChangeScene(int id)
    {
        // Hides tooltips, closes the curtain, waits one second of scaled time, then loads the
        // scene by build index.
        TooltipClosed = true;
        Curtain.Instance.Close();
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(id);
    }
    [ContextMenu("Reset Speakers")]
    public void ResetSpeakers()
    {
        // Callable from the inspector's context menu. Setting it to 0 stops the black marketeer,
        // trouble and homeless visitors in NewHuman.
        PlayerPrefs.SetInt("Speaker", 0);
    }
    
    public void UpdateLeaderBoard()
    {
        try
        {
            // Any exception from the Steam call is swallowed, so game over and the end-of-day save
            // still go ahead.
            SteamLeaderboards.instance.UpdateScore(StatisticManager.Instance.CalculateScore(), "leaderboard" + SelectedDifficultyGenerator.id);
        }
        catch
        {
            
        } 
    }

    public void AchievementControl(int id)
    {
        try
        {
            // Ids 10, 11, 17, 25 to 29 and 32 each set one achievement name; any other id does
            // nothing. Exceptions are swallowed.
            if(id == 32)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_32");
            }
            if (id == 29)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_29");
            }
            else if (id == 28)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_28");
            }
            else if (id == 27)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_27");
            }
            else if (id == 26)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_26");
            }
            else if(id == 25)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_25");
            }
            if (id == 17)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_17");
            }
            if (id == 11)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_11");
            }
            if (id == 10)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_10");
            }
        }
        catch
        {
            
        }
    }

    void TestSystems()
    {
        //Testing system controller
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            Time.timeScale = Time.timeScale + 1;
        }
        
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            Time.timeScale = Time.timeScale - 1;
        }
        
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Keypad0))
        {
            Time.timeScale = 1;
        }
        
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // The earned statistic rises with the added money, so the two stay consistent.
            Money = Money + 10000;
            StatisticManager.Instance.MoneyEarned += 10000;
        }
        
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.KeypadMultiply))
        {
            Satisfaction = 0;
        }
        
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Keypad1))
        {
            Timer.Instance.PassingTime = 58;
            Timer.Instance.TotalSecond = 2;
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Keypad4))
        {
            // Keypad 4 sets these three unlock preferences to 0, and keypad 5 below sets them to
            // 1.
            PlayerPrefs.SetInt("SecurityUnlock", 0);
            PlayerPrefs.SetInt("BlackMarketUnlock", 0);
            PlayerPrefs.SetInt("BlackMarketUnlock2", 0);
        }
        
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Keypad5))
        {
            PlayerPrefs.SetInt("SecurityUnlock", 1);
            PlayerPrefs.SetInt("BlackMarketUnlock", 1);
            PlayerPrefs.SetInt("BlackMarketUnlock2", 1);
        }
    }
    
    // Start's subscription to the static log event ends with this manager.
    private void OnDestroy()
    {
        // Without this, the static event would keep a reference to the destroyed manager and call
        // into it.
        Application.logMessageReceived -= WriteLogToFile;
    }

    void WriteLogToFile(string logString, string stackTrace, LogType type)
    {
        // Only errors and exceptions are written, never warnings or plain logs. Each entry is the
        // message followed by its stack trace, appended to the file in persistentDataPath, which
        // is created if missing.
        if (type == LogType.Exception || type == LogType.Error)
        {
            File.AppendAllText(Application.persistentDataPath + "/crash_log.txt", logString + "\n" + stackTrace + "\n");
        }
    }
}
