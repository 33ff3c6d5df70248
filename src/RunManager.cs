/*
 * Scene-wide singleton that holds the run's money, the day's order batches and the time-mode
 * countdown, and links the area controllers that other scripts reach through RunManager.instance.
 * Awake either seeds and saves a new run or restores state from Save.instance.Game, then Start
 * sets up the tutorial and time mode and measures the curtain animation. A workday flows through
 * PrinterButtonClicked, which builds batches, starts the timer and hands out orders, then
 * allOrdersDoneControl, which counts finished batches, then moveCamera, which hides each area
 * change behind the curtain and prepares the next area. Map shops use changeAreaInMap the same
 * way, and saveCurrents and loadCurrents mirror each other field by field.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.SceneManagement;

public class RunManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for the singleton; the first RunManager to wake claims it.
    /// </summary>
    private static RunManager _instance;

    public static RunManager instance {
        get
        {
            return _instance;
        }
    }

    [Foldout("Texts")] public TextMeshPro moneyText;
    [Foldout("Texts")] public TextMeshPro ordersText;
    [Foldout("Texts")] public TextMeshPro timeText;
    /// <summary>
    /// Changed through updateMoney, which clamps it and refreshes the UI; loadCurrents assigns it
    /// directly.
    /// </summary>
    public int currentMoney;

    public CursorController cursorController;
    public SummaryPanelController summaryPanel;
    public GeneralBoxGiverController generalBoxGiverController;
    public MiniGameManager miniGameManager;
    public TutorialsController tutorialsController;
    public PackingAreaController packingAreaController;
    public BlackMarketItemBox blackMarketItemBox;
    public BrandsManager brandsManager;
    public BankController bankController;
    public LawFirmController lawFirmController;
    public ChallengeManager challengeManager;
    public Calendar calendar;
    public TabletObjController tablet;

    public bool tutorialsNeeded;
    public bool canCountdown;

    public GameObject gameOverScreen;

    public Menu menu;

    public Cat cat;
    public GameObject shadow;
    public WinSceneController winSceneController;

    public Animator UiAnimator;

    //Variables for Orders
    [Header("ForOrders")]
    public OrderList orders;
    /// <summary>
    /// Number of orders in each batch of the current day; makeOrderCounts fills it and resetDay
    /// clears it.
    /// </summary>
    public List<int> orderCounter = new List<int>();
    public int orderPartsAmount;
    public int minOrderAmount, maxOrderAmount;
    /// <summary>
    /// resetDay clears all three flags. WorkStarted gates both the printer's first-click branch and
    /// the countdown in Update.
    /// </summary>
    public bool NewDay, WorkStarted, allOrdersDone;
    /// <summary>
    /// Orders finished today, shown against totalOrderAmount in ordersText.
    /// </summary>
    public int ordersCompleted;
    /// <summary>
    /// Index into orderCounter of the batch being worked on, equal to the number of batches
    /// finished so far.
    /// </summary>
    public int completedOrderAmount = 0;
    /// <summary>
    /// Sum of every orderCounter entry, used as the denominator of the orders text.
    /// </summary>
    private int totalOrderAmount;
    public bool canGoTruckArea;

    //Variables for truck control
    [Header("ForTruckControls")]
    public TruckAreaController truckAreaController;
    /// <summary>
    /// Set by moveCamera; while it is true, updateUI leaves ordersText alone.
    /// </summary>
    public bool inTruckArea;

    //Variables for camera objects
    [Header("Camera")]
    public CameraController cameraController;
    public ConveyorBelt conveyorBelt;
    public GameObject Curtain;
    /// <summary>
    /// Seconds to wait for the curtain to close. Start replaces the inspector value with the length
    /// of the "Curtain Close" clip when that clip exists.
    /// </summary>
    public float curtainCloseTime;

    [Header("MapAreas")]
    public BauhausGeneralController bauhaus;
    public StationaryGeneralController stationary;
    public MapController mapController;
    public GameObject[] blackMarketGuys;

    //Variables for box controls
    [Header("ForBoxControls")]
    public GeneralBoxGiverController generalBoxGiver;
    public bool hasCatSpawned;
    public bool ProtectionActTriggered;

    //Variables for Difficulty
    [Header("DifficultyVariables")]
    public float[] moneyMultiplier;
    public GameObject clock;
    /// <summary>
    /// Starting time-mode budget; PrinterButtonClicked adds baseTimeForPerOrder seconds per order
    /// on top of it.
    /// </summary>
    public float defaultBaseTimer;
    public float baseTimeForPerOrder;
    /// <summary>
    /// Seconds remaining in time mode, counted down in Update.
    /// </summary>
    public float TimeLeft;
    public bool needCountdown;
    public bool TimesUp;

    [Header("HardModeVariables")]
    public float HardTimeDecrease;
    public int HardTimeDecOften;
    public float HardTimeDecCap;
    public int HardBatchIncreaseOften;

    //For tutorials
    [Header("For Tutorials")]
    [System.NonSerialized] public bool itemBoxTrigger;
    public Configurator miniGameTip;
    public Configurator wipTip;
    public GameObject wishlistPanel;

    [Header("For Collectibles")]
    public List<bool> collectibleFiguresCollected;

    //Data for fake save
    public bool isHouseBought;

    /// <summary>
    /// Runs before any Start, so saved state is in place before Start checks the day counters; it
    /// reads Save.instance, which must already be set at this point.
    /// </summary>
    private void Awake()
    {
        //Make singleton
        if (_instance == null)
        {
            _instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        //For first time players, create new map random events
        if (Save.instance.Game.firstTime)
        {
            // A brand-new run gets fresh map events, day 1 and an immediate save, so the next load
            // takes the loading branch.
            Save.instance.Game.firstTime = false;
            mapController.makeNewEvents();
            mapController.realDayCounter = 1;
            saveCurrents();
        }
        //if not load currents
        else
        {
            loadCurrents();
        }
    }
    void Start()
    {
        //If-else for tutorial's needs
        if (Save.instance.PlayerPrefs.GetInt("TutorialToggle", 0) == 1 && mapController.realDayCounter == 1 && mapController.currentDay == 1)
        {
            // The tutorial runs only on the very first day with the tutorial setting on, and each
            // batch is forced to exactly one order.
            minOrderAmount = 1;
            maxOrderAmount = 1;

            tutorialsNeeded = true;
            generalBoxGiverController.tutorialBlock = true;
            tutorialsController.triggerTutorial(0);
        }
        else
        {
            tutorialsNeeded = false;
        }

        //Equipping Time mode settings
        if (GameController.instance.difficulty == 2)
        {
            clock.gameObject.SetActive(true);
        }

        // Curtain timing comes from the animator's own clip, so moveCamera and changeAreaInMap
        // wait as long as the close animation. If no clip has that name, the inspector value
        // stays.
        foreach (AnimationClip clip in Curtain.GetComponent<Animator>().runtimeAnimatorController.animationClips)
        {
            if (clip.name == "Curtain Close")
            {
                curtainCloseTime = clip.length;
                break;
            }
        }

        Curtain.SetActive(true);
        Curtain.GetComponent<Animator>().SetBool("CurtainOpen", true);

        updateUI();
        ordersText.text = "";

        // Both shops fill their items here, after Awake has loaded or seeded the save.
        mapController.bauhaus.assignItemVariables();
        mapController.stationary.assignItemVariables();
    }

    void Update()
    {
        // Holding Right Shift and pressing 0 adds 1000 money through updateMoney, including its
        // clamping and UI refresh.
        if (Input.GetKey(KeyCode.RightShift) && Input.GetKeyDown(KeyCode.Alpha0))
        {
            updateMoney(1000);
        }

        // Escape closes only the first active shop in this order, and only while the camera
        // reports being in a shop.
        if (Input.GetKeyDown(KeyCode.Escape) && cameraController.inShop)
        {
            if(mapController.bauhaus.gameObject.activeSelf)
            {
                mapController.bauhaus.closeBauhaus();
            }
            else if(mapController.stationary.gameObject.activeSelf)
            {
                mapController.stationary.closeStationary();
            }
            else if(mapController.blackMarketArea.gameObject.activeSelf)
            {
                mapController.blackMarketArea.closeBlackMarket();
            }
        }

        //timer control
        if (WorkStarted && needCountdown && canCountdown)
        {
            // The countdown runs only after work has started, in time mode and while canCountdown
            // allows. At zero it clamps to 0, raises TimesUp and stops itself.
            TimeLeft -= Time.deltaTime;
            if (TimeLeft <= 0)
            {
                TimeLeft = 0;
                TimesUp = true;
                needCountdown = false;
            }
            timeText.text = timeTextConverter(TimeLeft);
        }
    }

    /// <summary>
    /// Clears every per-day order counter immediately, and through moveCamera(3) returns to the
    /// map, which also saves. It must run before the next PrinterButtonClicked, because
    /// makeOrderCounts appends rather than replaces.
    /// </summary>
    public void resetDay()
    {
        StartCoroutine(moveCamera(3));
        WorkStarted = false;
        NewDay = false;
        allOrdersDone = false;
        completedOrderAmount = 0;
        ordersCompleted = 0;
        orderCounter.Clear();
        totalOrderAmount = 0;
        ordersText.text = "";
    }

    /// <summary>
    /// One printer button drives the whole office day. The first click starts work, later clicks
    /// hand out the next batch once the current one is done, and after the last batch a click
    /// leaves for the truck area if canGoTruckArea is set.
    /// </summary>
    public void PrinterButtonClicked()
    {
        cursorController.lastClickedDelta = 0;

        if (!WorkStarted)
        {
            WorkStarted = true;
            makeOrderCounts();
            // completedOrderAmount is 0 here after resetDay, so the first batch size is used.
            orders.firstOrderOfDay(orderCounter[completedOrderAmount]);

            //Initializing time based on the new orders made
            if (GameController.instance.difficulty == 2)
            {
                // Example: counts [3, 2], defaultBaseTimer 60 and baseTimeForPerOrder 20 give 60 +
                // 5 * 20 = 160 seconds.
                int addedTime = 0;
                for (int i = 0; i < orderCounter.Count; i++)
                {
                    addedTime += orderCounter[i];
                }
                TimeLeft = defaultBaseTimer;
                TimeLeft += addedTime * baseTimeForPerOrder;

                needCountdown = true;
            }
        }
        else if (!allOrdersDone && orders.ordersDone)
        {
            // orders.ordersDone gates this branch, so clicking while a batch is unfinished does
            // nothing.
            orders.makeOrders(orderCounter[completedOrderAmount]);
        }
        else if (allOrdersDone && canGoTruckArea)
        {
            StartCoroutine(moveCamera(1));
        }

        updateUI();
    }

    /// <summary>
    /// Called once per finished batch. When the number of finished batches reaches
    /// orderCounter.Count, the day's orders are done and the timer stops.
    /// </summary>
    public void allOrdersDoneControl()
    {
        completedOrderAmount++;
        if (completedOrderAmount >= orderCounter.Count)
        {
            allOrdersDone = true;
            needCountdown = false;
        }
    }

    public void makeOrderCounts()
    {
        for (int i = 0; i < orderPartsAmount; i++)
        {
            // Random.Range with ints excludes the upper bound, hence the +1, so min 2 and max 3
            // pick 2 or 3. Example with two parts: orderCounter [3, 2] and totalOrderAmount 5.
            int amountPicked = Random.Range(minOrderAmount, maxOrderAmount + 1);
            totalOrderAmount += amountPicked;
            orderCounter.Add(amountPicked);
        }
    }

    public void updateUI()
    {
        string displayStr;

        // Negative money puts the sign before the dollar: -1500 shows as "-$1,500", with the group
        // separator taken from the current culture.
        if(currentMoney >= 0)
        {
            displayStr = string.Format("${0:N0}", currentMoney);
        }
        else
        {
            displayStr = string.Format("-${0:N0}", (currentMoney * -1));
        }

        moneyText.text = displayStr;
        mapController.moneyCounter.text = displayStr;
        timeText.text = timeTextConverter(TimeLeft);
        // The orders counter is left alone in the truck area, where moveCamera(1) has blanked it.
        if (!inTruckArea)
        {
            ordersText.text = ordersCompleted.ToString() + "/" + totalOrderAmount.ToString();
        }
    }

    public void updateMoney(int amount)
    {
        currentMoney += amount;
        // Money is kept within plus or minus 800,000,000.
        if (currentMoney > 800000000)
        {
            currentMoney = 800000000;
        }

        if (currentMoney < -800000000)
        {
            currentMoney = -800000000;
        }

        // The tablet warning check and the UI refresh run after every change, and going negative
        // also reports achievement 20 to challengeManager.
        tablet.controlWarning();

        updateUI();

        if (currentMoney < 0)
        {
            challengeManager.singleAchievementControl(20);
        }
    }

    public string timeTextConverter(float timeLeft)
    {
        // Example: 125.7 seconds gives 2 minutes and 5 seconds, shown as "02:05".
        int minutes = Mathf.FloorToInt(timeLeft / 60);
        int seconds = Mathf.FloorToInt(timeLeft % 60);

        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// Area ids as used below: 0 packing area, 1 truck area, 2 office, 3 map. inTruckArea is set
    /// before the curtain wait, so any updateUI during the transition already follows the
    /// destination.
    /// </summary>
    public IEnumerator moveCamera(int areaId)
    {
        if (areaId == 1)
        {
            inTruckArea = true;
        }
        else
        {
            inTruckArea = false;
        }

        // The area switch happens in the frame the curtain is told to open, after waiting the
        // measured close time.
        Curtain.GetComponent<Animator>().SetBool("CurtainOpen", false);
        yield return new WaitForSeconds(curtainCloseTime);
        Curtain.GetComponent<Animator>().SetBool("CurtainOpen", true);

        //areaId is used as an indicator to select next area and set camera to that
        if (areaId == 1)
        {
            if (tutorialsNeeded)
            {
                tutorialsController.triggerTutorial(7);
            }

            // Preparing the truck area: TimesUp is cleared, black-market items are sent, the cat
            // is reset unless it has a pillow, and leftover order objects are removed.
            TimesUp = false;

            orders.todaysShadyOrders.Clear();
            blackMarketItemBox.sendItemsToBlackMarket();
            if(hasCatSpawned && !cat.hasPillow)
            {
                cat.resetCat();
            }

            if (PackingAreaController.instance.Unlocks[19] >= 1)
            {
                foreach (OrderPage page in FindObjectsOfType<OrderPage>())
                {
                    Destroy(page.gameObject);
                }
            }
            orders.ClearSpawnedObjs();
            packingAreaController.updateItemsRemaining();
            //Changing orders to 0
            ordersText.text = "";
            // The office order counters are zeroed here, and ordersText stays blank because
            // updateUI skips it while inTruckArea is true.
            ordersCompleted = 0;
            totalOrderAmount = 0;

            //Destroying all the order paper objects
            orders.clearOldOrders();

            truckAreaController.spawnNewTruck();
            truckAreaController.ChallengePrep();

            cameraController.goTruckArea();
        }
        else if (areaId == 2)
        {
            truckAreaController.DestroyTruck();
            cameraController.goOffice();
        }
        else if (areaId == 3)
        {
            MusicManager.instance.playOverWorldTrack();

            if (tutorialsNeeded)
            {
                tutorialsController.triggerTutorial(8);
            }

            truckAreaController.DestroyTruck();

            // Going to the map always saves, after the map area and localization are set, and then
            // re-enables the map buttons.
            mapController.currentAreaId = 2;
            mapController.areaLocalize();

            //Going Map, so saving game
            cameraController.goMap();
            saveCurrents();
            mapController.changeActiveButtons(true);
        }
        else if (areaId == 0)
        {
            // Entering the packing area hides the black-market box, clears ProtectionActTriggered
            // for the new shift, and refreshes drinks and packing-area items before the camera
            // moves.
            blackMarketItemBox.deActivateBox();

            MusicManager.instance.playWorkTrack();
            ProtectionActTriggered = false;
            CoffeeBonuses.instance.drinkController.controlIfDrinkActive();
            packingAreaController.updateItemsInPackingArea();
            cameraController.goPackingArea();
        }
    }

    /// <summary>
    /// Shop transitions inside the map. With returningMapArea true, the map UI returns, inShop is
    /// cleared and UI sound 6 plays; otherwise inShop is set, which the Escape handling in Update
    /// relies on. The extra 0.1 s after goTransform keeps the camera move hidden before the curtain
    /// opens.
    /// </summary>
    public IEnumerator changeAreaInMap(Transform area, bool returningMapArea)
    {
        Curtain.GetComponent<Animator>().SetBool("CurtainOpen", false);
        yield return new WaitForSeconds(curtainCloseTime);

        if (returningMapArea)
        {
            mapController.SomeUIs(true);
            cameraController.inShop = false;
            SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[6]);
        }
        else
        {
            cameraController.inShop = true;
        }
        
        cameraController.goTransform(area, returningMapArea);
        
        yield return new WaitForSeconds(0.1f);
        Curtain.GetComponent<Animator>().SetBool("CurtainOpen", true);
    }

    /// <summary>
    /// Time mode only: the decrease uses integer division first, so with HardTimeDecOften 3, day 7
    /// gives 7 / 3 = 2 intervals times HardTimeDecrease. That amount is subtracted from the current
    /// baseTimeForPerOrder and then clamped at HardTimeDecCap. Batch sizes are set for every
    /// difficulty.
    /// </summary>
    public void adjustDifficultyMods(int day)
    {
        if(GameController.instance.difficulty == 2)
        {
            float decrease = day / HardTimeDecOften * HardTimeDecrease;

            baseTimeForPerOrder -= decrease;
            if (baseTimeForPerOrder <= HardTimeDecCap)
            {
                baseTimeForPerOrder = HardTimeDecCap;
            }
        }

        controlOrderBatches(day);
    }
    public void controlHardModes(int day)
    {
        if (day % HardTimeDecOften == 0)
        {
            baseTimeForPerOrder -= HardTimeDecrease;
        }
    }

    public void controlOrderBatches(int day)
    {
        if (day == 1)
        {
            orderPartsAmount = 1;
            minOrderAmount = 1;
            maxOrderAmount = 1;
        }
        else if(day == 2)
        {
            orderPartsAmount = 1;
            minOrderAmount = 2;
            maxOrderAmount = 2;
        }
        else
        {
            // From day 3 on there is one extra batch per ten days: day 15 gives 2, and day 35
            // would give 4 but is capped to 3. Each batch holds 2 or 3 orders.
            orderPartsAmount = (day / 10) + 1;
            if (orderPartsAmount >= 3)
            {
                orderPartsAmount = 3;
            }

            minOrderAmount = 2;
            maxOrderAmount = 3;
        }
    }

    /// <summary>
    /// All three dealers are hidden and their labels set to "x" plus the market's item count, and
    /// then at most one is shown.
    /// </summary>
    public void controlBlackMarketGuy()
    {
        for(int a = 0; a < blackMarketGuys.Length; a++)
        {
            blackMarketGuys[a].SetActive(false);
            blackMarketGuys[a].GetComponent<MapInteractibles>().blackMarketItemAmount.text = "x" + mapController.blackMarketArea.marketItems.Count.ToString();
        }

        // decider is 0–99. Values 0–10 show no one, while 11–40, 41–70 and 71–99 pick dealers 0, 1
        // and 2; no dealer appears before real day 2 or while the market is empty.
        int decider = Random.Range(0, 100);
        if(decider > 10 && mapController.realDayCounter >= 2 && mapController.blackMarketArea.marketItems.Count > 0)
        {
            if (decider > 10 && decider <= 40)
            {
                blackMarketGuys[0].SetActive(true);
            }
            else if (decider > 40 && decider <= 70)
            {
                blackMarketGuys[1].SetActive(true);
            }
            else if (decider > 70 && decider <= 100)
            {
                blackMarketGuys[2].SetActive(true);
            }
        }
    }

    //*****************************************Save Controls***************************************
    public void saveCurrents()
    {
        //saving the difficulty level
        Save.instance.Game.difficulty = GameController.instance.difficulty;

        // Everything is copied into Save.instance.Game first and written once by SaveAll at the
        // end. List fields are assigned by reference, so the save data and the controllers share
        // those lists.
        Save.instance.Game.money = currentMoney;
        Save.instance.Game.bankBalance = bankController.BalanceMoney;
        
        //Saving stuff provided by the brands controller
        Save.instance.Game.isHouseBought = isHouseBought;
        Save.instance.Game.brandLevels = brandsManager.BrandsLevel;
        Save.instance.Game.brandCurrentXP = brandsManager.BrandsXP;

        Save.instance.Game.collectibleFigures = collectibleFiguresCollected;

        //Saving stuff provided by the challenge controller
        Save.instance.Game.challengesControl = challengeManager.challengesProgress;
        Save.instance.Game.challengePrizesGet = challengeManager.challengePrizesGet;
        Save.instance.Game.treeAnnoyed = challengeManager.treeAnnoyed;
        Save.instance.Game.shadyManLocations = challengeManager.shadyManLocations;
        Save.instance.Game.tapeColors = challengeManager.tapeColors;
        Save.instance.Game.peanutColors = challengeManager.peanutColors;
        Save.instance.Game.paymentDayChecks = challengeManager.paymentDayChecks;
        Save.instance.Game.buildingsVisited = challengeManager.buildingsVisited;

        //Save game stuff
        Save.instance.Game.boxAmounts = packingAreaController.boxAmounts;
        Save.instance.Game.stickersAmount = packingAreaController.stickersAmount;
        Save.instance.Game.usableAmounts = packingAreaController.usableAmounts;
        Save.instance.Game.Unlocks = packingAreaController.Unlocks;
        Save.instance.Game.upgradeControls = packingAreaController.upgradeControls;
        Save.instance.Game.matColorId = packingAreaController.matColorId;
        Save.instance.Game.tapeColorId = packingAreaController.tapeColorId;
        Save.instance.Game.fillingColorId = packingAreaController.fillingColorId;

        Save.instance.Game.currentDay = mapController.currentDay;
        Save.instance.Game.realDayCounter = mapController.realDayCounter;
        Save.instance.Game.paymentsEvents = mapController.paymentEvents;
        Save.instance.Game.paymentsPrices = mapController.paymentEventCost;
        Save.instance.Game.paymentsPaid = mapController.eventPaid;
        
        Save.instance.SaveAll();
    }

    public void loadCurrents()
    {
        //load money
        currentMoney = Save.instance.Game.money;
        bankController.BalanceMoney = Save.instance.Game.bankBalance;

        //load brands
        isHouseBought = Save.instance.Game.isHouseBought;
        // Lists are restored with one pattern: remember the scene's list length, take the saved
        // list, then pad it with defaults so a shorter saved list reaches that length. Longer
        // saved lists are kept as they are.
        loadBrands();
        loadChallenges();

        //load collectibles
        int collectibleFormatAmount = collectibleFiguresCollected.Count;
        collectibleFiguresCollected = Save.instance.Game.collectibleFigures;
        // Example: the scene lists 12 figures and the save holds 10, so two false entries are
        // added.
        if (collectibleFiguresCollected.Count < collectibleFormatAmount)
        {
            while (collectibleFiguresCollected.Count < collectibleFormatAmount)
            {
                collectibleFiguresCollected.Add(false);
            }
        }

        //load items and upgrades
        packingAreaController.boxAmounts = Save.instance.Game.boxAmounts;
        packingAreaController.stickersAmount = Save.instance.Game.stickersAmount;
        packingAreaController.usableAmounts = Save.instance.Game.usableAmounts;
        packingAreaController.matColorId = Save.instance.Game.matColorId;
        packingAreaController.tapeColorId = Save.instance.Game.tapeColorId;
        packingAreaController.fillingColorId = Save.instance.Game.fillingColorId;

        int unlocksFormatCount = packingAreaController.Unlocks.Count;
        packingAreaController.Unlocks = Save.instance.Game.Unlocks;
        if(packingAreaController.Unlocks.Count < unlocksFormatCount)
        {
            while (packingAreaController.Unlocks.Count < unlocksFormatCount)
            {
                packingAreaController.Unlocks.Add(0);
            }
        }
        packingAreaController.upgradeControls = Save.instance.Game.upgradeControls;

        //load map info
        mapController.currentDay = Save.instance.Game.currentDay;
        mapController.realDayCounter = Save.instance.Game.realDayCounter;
        mapController.dayCounter.text = mapController.realDayCounter.ToString();
        calendar.dayCounter.text = mapController.realDayCounter.ToString();
        mapController.paymentEvents = Save.instance.Game.paymentsEvents;
        mapController.paymentEventCost = Save.instance.Game.paymentsPrices;
        mapController.eventPaid = Save.instance.Game.paymentsPaid;

        //Control payment events
        mapController.controlPartnerPayments();
        mapController.ControlRentPayments();
        // This is called with the restored realDayCounter, so batch sizes and time-mode pacing
        // match the loaded day.
        adjustDifficultyMods(mapController.realDayCounter);

        //control brand items status
        brandsManager.controlUnlockBrandsAchievement();

        challengeManager.controlChallengeStatus();
    }

    void controlOrdersAndBatches()
    {

    }

    public void setGameOver()
    {
        gameOverScreen.SetActive(true);
    }

    public void gameOverScreenContinueClicked()
    {
        gameOverScreen.SetActive(false);
    }

    /// <summary>
    /// Wipes the save through menu.ResetSave before loading the main menu scene.
    /// </summary>
    public void gameOverScreenMainMenuClicked()
    {
        menu.ResetSave();
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Keeps the curtain shut one second longer than its close animation, then reopens it and lets
    /// the map change to the next day.
    /// </summary>
    public IEnumerator dayFadeOut()
    {
        Curtain.GetComponent<Animator>().SetBool("CurtainOpen", false);
        yield return new WaitForSeconds(curtainCloseTime + 1);
        Curtain.GetComponent<Animator>().SetBool("CurtainOpen", true);

        mapController.isEndDayScreenOpen = false;
        mapController.changeByToDay(true);
    }

    //*********************************Problem loads********************************
    void loadBrands()
    {
        // The padding loop is driven by the XP list's length and appends one entry to both lists
        // per step, so both grow together toward the scene's BrandsLevel count.
        int brandCodeAmount = brandsManager.BrandsLevel.Count;
        brandsManager.BrandsXP = Save.instance.Game.brandCurrentXP;
        brandsManager.BrandsLevel = Save.instance.Game.brandLevels;
        if (brandsManager.BrandsXP.Count < brandCodeAmount)
        {
            while (brandsManager.BrandsXP.Count < brandCodeAmount)
            {
                brandsManager.BrandsXP.Add(0f);
                brandsManager.BrandsLevel.Add(0);
            }
        }
    }

    void loadChallenges()
    {
        // challengesProgress and challengePrizesGet are padded together like the brand lists. The
        // tree flag and paymentDayChecks are taken as saved, without padding.
        int challengeCodeAmount = challengeManager.challengesProgress.Count;
        challengeManager.challengesProgress = Save.instance.Game.challengesControl;
        challengeManager.challengePrizesGet = Save.instance.Game.challengePrizesGet;
        if (challengeManager.challengesProgress.Count < challengeCodeAmount)
        {
            while (challengeManager.challengesProgress.Count < challengeCodeAmount)
            {
                challengeManager.challengesProgress.Add(0);
                challengeManager.challengePrizesGet.Add(0);
            }
        }

        challengeManager.treeAnnoyed = Save.instance.Game.treeAnnoyed;

        int shadyManFormatAmount = challengeManager.shadyManLocations.Count;
        challengeManager.shadyManLocations = Save.instance.Game.shadyManLocations;
        if (challengeManager.shadyManLocations.Count < shadyManFormatAmount)
        {
            while (challengeManager.shadyManLocations.Count < shadyManFormatAmount)
            {
                challengeManager.shadyManLocations.Add(false);
            }
        }

        int tapeColorsFormatAmount = challengeManager.tapeColors.Count;
        challengeManager.tapeColors = Save.instance.Game.tapeColors;
        if (challengeManager.tapeColors.Count < tapeColorsFormatAmount)
        {
            while (challengeManager.tapeColors.Count < tapeColorsFormatAmount)
            {
                challengeManager.tapeColors.Add(false);
            }
        }

        int peanutFormatAmount = challengeManager.peanutColors.Count;
        challengeManager.peanutColors = Save.instance.Game.peanutColors;
        if (challengeManager.peanutColors.Count < peanutFormatAmount)
        {
            while (challengeManager.peanutColors.Count < peanutFormatAmount)
            {
                challengeManager.peanutColors.Add(false);
            }
        }

        int buildingsFormatAmount = challengeManager.buildingsVisited.Count;
        challengeManager.buildingsVisited = Save.instance.Game.buildingsVisited;
        if (challengeManager.buildingsVisited.Count < buildingsFormatAmount)
        {
            while (challengeManager.buildingsVisited.Count < buildingsFormatAmount)
            {
                challengeManager.buildingsVisited.Add(false);
            }
        }

        challengeManager.paymentDayChecks = Save.instance.Game.paymentDayChecks;
    }

    public void resetScene()
    {
        StartCoroutine(resettingScene());
    }

    IEnumerator resettingScene()
    {
        // Reloads the Game scene after 0.2 seconds.
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadScene("Game");
    }

    public void triggerWin()
    {
        // isHouseBought is set first so the rent check and the save both see the bought house.
        isHouseBought = true;
        mapController.ControlRentPayments();
        UiAnimator.SetBool("winTrigger", true);
        mapController.dayChangeForHouseBuy();
        saveCurrents();
    }
}
