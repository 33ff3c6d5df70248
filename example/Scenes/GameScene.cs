// The host's part: the packing game's "Game" scene, built in code as the scene file would hold it.
// Sections: tables, managers (audio, camera, curtain), the packing desk, the truck area, the map and
// its buildings, the UI (game canvas, cursor, tutorials, pause menu), then RunManager, which joins
// them, and the menus' parts (GameMenuParts). Each main object is a public field, so other builders
// can extend a section.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using static Example.Host;

namespace Example
{
    public partial class GameScene
    {
        // Roots
        public GameObject Managers, PackingArea, Desk, TruckArea, Map, Canvas, MenuCanvas;
        // Tables
        public ItemLibrary Items;
        /// <summary>
        /// BrandsTable's rows are indexed by BrandId, the same positions as the BrandsLevel and
        /// BrandsXP lists that BuildManagers gives BrandsManager.
        /// </summary>
        public BrandsLibrary BrandsTable;
        public SpecialOrdersLibrary SpecialOrders;
        public CoffeeBonusesLibrary CoffeeTable;
        public ChallengeLibrary ChallengeTable;
        public AllPayments Payments;
        public ShopTexts ShopTexts;
        /// <summary>
        /// Tables is the LocalizeManager that holds every text table; its object is the first child
        /// placed under Managers.
        /// </summary>
        public LocalizeManager Tables;
        // Managers
        public RunManager Run;
        public SoundManager Sound;
        public MusicManager Music;
        public CameraController Camera;
        /// <summary>
        /// Curtain is the GameObject, not a component. It carries the animator and a Curtain
        /// component whose CurtainObj points back at this same object.
        /// </summary>
        public GameObject Curtain;
        public PrintManager Printed;
        public BrandsManager Brands;
        public ChallengeManager Challenges;
        public CoffeeBonuses Coffee;
        public BankController Bank;
        // The packing desk
        public PackingAreaController Packing;
        public GeneralBoxGiverController BoxGivers;
        /// <summary>
        /// Stickers holds the seven stamp boxes in stampId order, so Stickers[i] gives stamp i and
        /// Stickers[0] is the address box handed to the barcode reader.
        /// </summary>
        public StickersAndFillings[] Stickers;
        public StickersAndFillings Foam;
        public BubbleWrapRoll BubbleWrap;
        public DuctTapeMachine TapeMachine;
        public CuttingMatController CuttingMat;
        public BarcodeReaderController BarcodeReader;
        public UtilityKnife Knife;
        public ConveyorBelt Belt;
        public ConveyorBeltBoxDestroyer BeltEnd;
        public ConveyorBeltButton[] BeltButtons;
        public OrderList Orders;
        public PrinterController Printer;
        public PrinterButtons PrinterButton;
        public PaperShredder Shredder;
        public WarningPaperController WarningPaper;
        public Calendar Calendar;
        public TabletObjController Tablet;
        public TabletUIController TabletUI;
        public RadioController Radio;
        public Cat Cat;
        public BlackMarketItemBox LeftoversBox;
        public MiniGameManager MiniGames;
        public CustomerNoteUI CustomerNote;
        public RecycleBin RecycleBin;
        public TrashCan TrashCan;
        public EasterTree EasterTree;
        // Prefabs
        public GameObject BoxPrefab, ItemBoxPrefab, StampPrefab, FillingPrefab, TapePrefab, OrderPagePrefab;
        public GameObject[] CollectiblePrefabs;
        /// <summary>
        /// ItemPrefabs maps an item id to its prefab only for the ids in ItemIdsWithPrefab, and
        /// asking for any other id throws KeyNotFoundException. Items.allItemsObjs holds the same
        /// prefabs at the same indices, with null elsewhere.
        /// </summary>
        public Dictionary<int, GameObject> ItemPrefabs = new Dictionary<int, GameObject>();
        // Truck area
        public TruckAreaController Truck;
        // Map and buildings
        public MapController MapControl;
        public BauhausGeneralController Bauhaus;
        public StationaryGeneralController Stationary;
        public BlackMarketArea BlackMarket;
        public LawFirmController LawFirm;
        public GeneralPaymentController PaymentUI;
        public WinSceneController Win;
        // UI
        public GameCanvas GameCanvas;
        public CursorController Cursor;
        public SummaryPanelController Summary;
        public TutorialsController Tutorials;
        public Menu PauseMenu;
        public PauseManager Pause;
        /// <summary>
        /// PauseScreens has eight entries, and several Menu fields share them; for example, screen
        /// 7 serves as both the glossary and the leaderboard panel.
        /// </summary>
        public GameObject[] PauseScreens;
        public GameMenuParts MenuParts;

        /// <summary>The item ids that have a prefab: Acme's items, the tutorial's, shady, gift and note.</summary>
        public static readonly int[] ItemIdsWithPrefab = { 0, 1, 2, 3, 51, 58, 123, 124, 166, 170, 233, 234 };

        // ---- small builders -------------------------------------------------------------------

        static GameObject Child(GameObject parent, string name, bool active = true) => Make(name, parent, active);

        /// <summary>
        /// Sets the world position with z 0, not the local one, so a child under a moved root keeps
        /// the absolute coordinates given. It returns its argument so it can wrap Child calls.
        /// </summary>
        static GameObject At(GameObject go, float x, float y)
        {
            go.transform.position = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// Text3d puts a world-space TextMeshPro on a plain child and is used on desk objects;
        /// TextUI below puts a canvas TextMeshProUGUI on UI objects.
        /// </summary>
        static TextMeshPro Text3d(GameObject parent, string name) => Child(parent, name).AddComponent<TextMeshPro>();

        static TextMeshProUGUI TextUI(GameObject parent, string name, bool active = true) => MakeUI(name, parent, active).AddComponent<TextMeshProUGUI>();

        /// <summary>A text that fills itself from the LocalizeManager tables.</summary>
        static Configurator Localized(TMP_Text text, Configurator.ConfigType type, int id) =>
            Add<Configurator>(text.gameObject, ("Type", type), ("Id", id));

        /// <summary>
        /// Names run from name plus "0" upward, so Sprites("Drink", 7) yields Drink0 to Drink6 and
        /// a sprite's index equals the id that picks it.
        /// </summary>
        static Sprite[] Sprites(string name, int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = Sprite.Blank(name + i);
            return sprites;
        }

        /// <summary>
        /// Every sound gets a 0.5-second clip named after name plus its index, at full volume 1.
        /// </summary>
        static SoundManager.SoundBases[] Sounds(string name, int count)
        {
            var sounds = new SoundManager.SoundBases[count];
            for (int i = 0; i < count; i++) sounds[i] = new SoundManager.SoundBases { sfx = AudioClip.Blank(name + i, 0.5f), Volume = 1f };
            return sounds;
        }

        /// <summary>
        /// Each music clip is 120 seconds long and is named after name plus its index.
        /// </summary>
        static AudioClip[] Clips(string name, int count)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = AudioClip.Blank(name + i, 120f);
            return clips;
        }

        /// <summary>An animator whose controller holds the named clips.</summary>
        static Animator Animated(GameObject go, params (string name, float length)[] clips)
        {
            // The controller holds only the named clips with their lengths, so code that looks up
            // a clip by name or waits on its length gets exactly these values.
            var controller = new RuntimeAnimatorController { animationClips = new AnimationClip[clips.Length] };
            for (int i = 0; i < clips.Length; i++) controller.animationClips[i] = new AnimationClip(clips[i].name, clips[i].length);
            return Add<Animator>(go, ("runtimeAnimatorController", controller));
        }

        /// <summary>
        /// With no sprite name given, the ?? operator falls back to the object's own name, so
        /// Drawn(pile) on "BoxPile2" draws a sprite named "BoxPile2".
        /// </summary>
        static SpriteRenderer Drawn(GameObject go, string sprite = null) =>
            Add<SpriteRenderer>(go, ("sprite", Sprite.Blank(sprite ?? go.name)));

        /// <summary>
        /// Sizes are width and height in world units. The trigger flag defaults to false, so a
        /// caller that omits it gets a solid collider.
        /// </summary>
        static BoxCollider2D Collider(GameObject go, float w, float h, bool trigger = false) =>
            Add<BoxCollider2D>(go, ("size", new Vector2(w, h)), ("isTrigger", trigger));

        /// <summary>
        /// make runs in index order from 0 to count - 1, so Filled(50, i =&gt; 0) gives fifty zeros
        /// and a count of 0 gives an empty list.
        /// </summary>
        static List<T> Filled<T>(int count, System.Func<int, T> make)
        {
            var list = new List<T>();
            for (int i = 0; i < count; i++) list.Add(make(i));
            return list;
        }

        // ---- the scene --------------------------------------------------------------------------

        /// <summary>The scene built by the latest load of "Game".</summary>
        public static GameScene Current;

        /// <summary>
        /// Answers every load of "Game" and "MainMenu" by building the scene, as Unity loads its file,
        /// and fires the collectible figure's appear-clip event as CounterAnimations fires the counter game's.
        /// </summary>
        public static void BuildOnLoad()
        {
            // Each load of "Game" replaces Current with a new build, so a GameScene held from an
            // earlier load keeps pointing at that older set of objects.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "Game") Current = Build();
                else if (scene.name == "MainMenu") MainMenuScene.Current = MainMenuScene.Build();
            };
            // Runs before every frame over all figures found. The message goes out only on frames
            // when CounterAnimations.Due reports it due, and the 1f equals the length given to the
            // figure's "Appear" clip.
            Engine.BeforeFrame += () =>
            {
                foreach (CollectibleShelfItem figure in Object.FindObjectsOfType<CollectibleShelfItem>())
                    if (CounterAnimations.Due(figure, null, 1f, "activateMovement")) Messages.Send(figure, "activateMovement", null);
            };
        }

        /// <summary>Starts a run as a player does: the tutorial setting, Play, then a difficulty button.</summary>
        public static GameScene StartNewRun(int difficulty = 1, bool tutorial = false)
        {
            // The handler is registered before the menu is built and Play is clicked, so the
            // "Game" load that the difficulty button starts is caught and fills Current.
            BuildOnLoad();
            MainMenuScene menu = MainMenuScene.Build();
            // The two frames let the freshly built menu run before it is touched. The toggle is
            // then set before Play and the difficulty click, in the order a player follows.
            Engine.Frames(2);
            menu.TutorialToggle.isOn = tutorial;
            menu.PlayButton.OnPointerClick(new PointerEventData(EventSystem.current));
            // difficulty is an index into DifficultyButtons and defaults to 1; a value past the
            // array's end throws before any run starts.
            menu.DifficultyButtons[difficulty].OnPointerClick(new PointerEventData(EventSystem.current));
            // After half a second the method returns whatever Current holds, which is the new
            // build only if "Game" has loaded by then.
            Engine.Seconds(0.5f);
            return Current;
        }

        /// <summary>
        /// Continues a saved run on a later day: a new run's save, changed as the days between would
        /// leave it, is written and loaded back into a fresh "Game" scene.
        /// </summary>
        public static GameScene LoadRun(int day, System.Action<GameSaveData> change = null, int difficulty = 1)
        {
            // The save edited is the one the new run produced. Both day fields get the same day,
            // and change runs after them, so it can still override either one before Save writes
            // it out.
            StartNewRun(difficulty);
            GameSaveData save = Save.instance.Game;
            save.realDayCounter = day;
            save.currentDay = day;
            change?.Invoke(save);
            save.Save();
            // The reload comes after Save, so the save already holds the changes when the fresh
            // scene is built; the sceneLoaded handler sets Current again.
            SceneManager.LoadScene("Game");
            Engine.Seconds(0.5f);
            return Current;
        }

        /// <summary>
        /// The order of the builders is required. BuildManagers needs the tables and the Managers
        /// root from BuildTables, BuildUI sets fields on Brands, BuildDesk uses Canvas and Coffee,
        /// BuildMap uses LeftoversBox and Packing, and BuildRunManager reads from all of them.
        /// </summary>
        public static GameScene Build()
        {
            MainMenuScene.BuildPersistent();
            var s = new GameScene();
            s.BuildTables();
            s.BuildManagers();
            s.BuildUI();
            s.BuildDesk();
            s.BuildTruckArea();
            s.BuildMap();
            s.BuildRunManager();
            s.MenuParts = GameMenuParts.Build(s);
            // The five roots are activated together only after every section and the menu parts
            // are wired.
            Activate(s.Managers, s.Map, s.TruckArea, s.PackingArea, s.Canvas);
            return s;
        }

        // ---- tables (ScriptableObject assets) ----------------------------------------------------

        void BuildTables()
        {
            // Item ids are list positions. Brand "Acme" is at level 1, so its level-1 item 0 makes
            // every order; its items 1-3 (fragile, flammable, radioactive and chemical) need level
            // 2. The tutorial's items 51, 58, 166 and 170 and every other row are "Globex" (locked).
            Items = ScriptableObject.CreateInstance<ItemLibrary>();
            // Items 0-3 are worth 100 × (i + 1), that is 100, 200, 300 and 400, and every later
            // item is worth 50. Only item 0 has BrandLevel 1.
            Items.items = Filled(235, i => new ItemTypes
            {
                ItemId = i, Value = i < 4 ? 100 * (i + 1) : 50, Brand = i < 4 ? "Acme" : "Globex", BrandLevel = i == 0 ? 1 : 2,
                Category = "Misc", NameEn = "Item " + i, NameG = "Ding " + i,
            });
            Items.items[1].IsFragile = true;
            Items.items[2].IsFlammable = true;
            Items.items[3].IsRadioactive = true;
            Items.items[3].IsChemical = true;
            // Tool ids start at 1000, so the desk's toolId values 1001, 1002 and 1003 match the
            // tools at list positions 1, 2 and 3.
            Items.tools = Filled(12, i => new ToolTypes { ItemId = 1000 + i, Category = "Tool", NameEn = "Tool " + i });
            // allItemsObjs has one slot per item row; BuildPrefabs fills only the ids in
            // ItemIdsWithPrefab and leaves the rest null.
            Items.allItemsObjs = new GameObject[235];

            BrandsTable = ScriptableObject.CreateInstance<BrandsLibrary>();
            // BrandId equals the list position. Acme costs nothing to unlock and Globex costs 500,
            // and both are capped at level 3.
            BrandsTable.allBrands = new List<BrandClass>
            {
                new BrandClass { BrandName = "Acme", BrandId = 0, UnlockCost = 0, BrandMaxLevel = 3, DescEn = "Acme" },
                new BrandClass { BrandName = "Globex", BrandId = 1, UnlockCost = 500, BrandMaxLevel = 3, DescEn = "Globex" },
            };

            SpecialOrders = ScriptableObject.CreateInstance<SpecialOrdersLibrary>();
            // The single special order asks for items 0 and 2, both of which have prefabs.
            SpecialOrders.items = new List<SpecialOrders>
            {
                new SpecialOrders { SpecialOrderId = 0, ItemIds = new[] { 0, 2 }, ItemNames = new[] { "Item 0", "Item 2" }, NameEn = "Dear packer" },
            };

            CoffeeTable = ScriptableObject.CreateInstance<CoffeeBonusesLibrary>();
            // Seven bonuses with EffectId 0-6, the same count as CoffeeBonuses' seven
            // bonusControls and its seven drink sprites.
            CoffeeTable.bonuses = Filled(7, i => new CoffeeBonusConfigs { EffectId = i, DescEn = "Coffee " + i + ": bonus " + i });

            ChallengeTable = ScriptableObject.CreateInstance<ChallengeLibrary>();
            // Fifty challenges, each rewarding 100, matching the fifty-entry progress, target and
            // prize lists in BuildManagers.
            ChallengeTable.allChallenges = Filled(50, i => new Challenges { ChallengeId = i, RewardAmount = 100, AchievementEn = "Challenge " + i, DescEn = "Do " + i });

            // Bill ids are list positions: 0 groceries, 1 rent, 2-26 the other days' bills.
            Payments = ScriptableObject.CreateInstance<AllPayments>();
            // Costs rise by 10 per id. Bill 0 costs 50 to 100, bill 1 (rent) 60 to 110, and bill
            // 26 310 to 360.
            Payments.payments = Filled(27, i => new PaymentTypes { PayId = i, CostMin = 50 + 10 * i, CostMax = 100 + 10 * i, NameEn = "Bill " + i });

            ShopTexts = ScriptableObject.CreateInstance<ShopTexts>();
            // The shop text list starts empty, and Bauhaus, Stationary and LawFirm all receive
            // this same asset.
            ShopTexts.items = new List<ShopItemVariables>();

            var itemConfigs = ScriptableObject.CreateInstance<ItemConfigList>();
            itemConfigs.Items = new List<ItemConfig>();
            var toolConfigs = ScriptableObject.CreateInstance<ToolConfigList>();
            toolConfigs.Tools = new List<ToolConfig>();
            var translations = ScriptableObject.CreateInstance<TranslateConfigList>();
            translations.Translates = new List<TranslateConfig>();
            var tutorials = ScriptableObject.CreateInstance<TutorialConfigList>();
            // The twelve tutorial configs, like the twelve tutorial texts below, line up with the
            // twelve tutorial panels and tutorialsTriggered flags built in BuildUI.
            tutorials.Tutorials = Filled(12, i => new TutorialConfig { TitleEn = "Tutorial " + i, DescriptionEn = "How to " + i });
            var dialogues = ScriptableObject.CreateInstance<DialogueConfigList>();
            dialogues.Dialogues = new List<DialogueConfig>();
            var notes = ScriptableObject.CreateInstance<NoteConfigList>();
            notes.Notes = new List<NoteConfig>();
            var difficulties = ScriptableObject.CreateInstance<DifficultyConfigTexts>();
            difficulties.Translations = new List<DifficultyTexts>();
            var uiTexts = ScriptableObject.CreateInstance<UITextsConfig>();
            uiTexts.Translations = new List<UITexts>();
            // Only these UI text ids get rows. The UIText ids this class passes to Localized (100,
            // 503, 528, 600 and 601) are all among them.
            foreach (int id in new[] { 100, 101, 503, 504, 505, 506, 507, 508, 527, 528, 530, 531, 537, 538, 544, 550, 569, 570, 600, 601 })
                uiTexts.Translations.Add(new UITexts { Id = id, TranslationEn = "Text " + id, TranslationG = "Text DE " + id });
            var tutorialTexts = ScriptableObject.CreateInstance<TutorialTextLibrary>();
            tutorialTexts.Translations = Filled(12, i => new TutorialTexts { TutorialId = i, TutorialEn = "Step " + i });

            GameObject tables = Make("LocalizeManager");
            // Each table is handed to LocalizeManager under its field name. Payments, Items,
            // ShopTexts, CoffeeTable, ChallengeTable and SpecialOrders are the same assets that
            // other managers receive.
            Tables = Add<LocalizeManager>(tables,
                ("ItemConfigList", itemConfigs), ("ToolConfigList", toolConfigs), ("TranslateConfigList", translations),
                ("TutorialConfigList", tutorials), ("DialogueConfigList", dialogues), ("NoteConfigList", notes),
                ("DifficultyConfigTexts", difficulties), ("UITextsConfig", uiTexts), ("allPayments", Payments),
                ("allItems", Items), ("shopItems", ShopTexts), ("tutorialTexts", tutorialTexts),
                ("coffeeBonuses", CoffeeTable), ("challenges", ChallengeTable), ("specialOrders", SpecialOrders));
            // Managers is created here rather than in BuildManagers because the table object is
            // the first thing parented to it. SetParent with false keeps the local transform as it
            // is.
            Managers = Make("Managers");
            tables.transform.SetParent(Managers.transform, false);
            // The table object is set active now, but under Managers it is active in the hierarchy
            // only once Managers itself is active.
            tables.SetActive(true);
        }

        // ---- managers: audio, camera, curtain, floating texts, brands, challenges, coffee, bank --

        void BuildManagers()
        {
            // The achievement manager is made only when no instance exists. It is a separate root
            // activated at once, not with Managers, and a later build that finds an instance skips
            // this step.
            if (SteamAchievementManager.Instance == null)
            {
                GameObject achievements = Make("SteamAchievementManager");
                achievements.AddComponent<SteamAchievementManager>();
                Activate(achievements);
            }
            // EventSystem and ControlSystem are children of Managers, so they run only when
            // Managers is active.
            GameObject events = Child(Managers, "EventSystem");
            events.AddComponent<EventSystem>();
            Child(Managers, "ControlSystem").AddComponent<ControlSystem>();

            // The sound manager comes from the main menu's builder and is moved under Managers.
            // The game's arrays below replace what it had, except UiSfsx.
            Sound = MainMenuScene.BuildSound();
            Sound.transform.SetParent(Managers.transform, false);
            Sound.gameObject.SetActive(true);
            Sound.picknDropSfx = Sounds("PickDrop", 3);
            Sound.boxSfxs = Sounds("Box", 8);
            Sound.orderSfxs = Sounds("Order", 3);
            Sound.toolOnlyOneSfxs = Sounds("Tool", 12);
            Sound.DuctTapeSfxs = Sounds("Tape", 4);
            Sound.truckSfxs = Sounds("Truck", 10);
            Sound.bubblePopMiniGameSfxs = Sounds("Pop", 4);
            // UiSfsx keeps its existing entries first and appends fifteen Ui sounds, so earlier
            // entries keep their indices and the new ones follow them.
            var ui = new List<SoundManager.SoundBases>(Sound.UiSfsx);
            ui.AddRange(Sounds("Ui", 15));
            Sound.UiSfsx = ui.ToArray();

            GameObject music = Child(Managers, "MusicManager");
            GameObject ambient = Child(music, "MapAmbient", false);
            ambient.AddComponent<AudioSource>();
            // The player AudioSource sits on the music object itself, and the ambient source is an
            // inactive child passed as mapAmbient.
            Music = Add<MusicManager>(music, ("player", music.AddComponent<AudioSource>()),
                ("overWorldMusics", Clips("OverWorld", 2)), ("workMusics", Clips("Work", 3)), ("mapAmbient", ambient));

            GameObject camera = At(Child(Managers, "Main Camera"), 0, 5);
            // The MainCamera tag is what Camera.main looks for. The camera starts at (0, 5), and
            // its map movement bounds of 100 and 220 equal the x of the first and last map areas
            // built in BuildMap.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Camera = Add<CameraController>(camera, ("Speed", 5f), ("MapMovementMin", 100f), ("MapMovementMax", 220f));

            // The curtain between areas: RunManager waits the length of its "Curtain Close" clip.
            Curtain = Child(Managers, "Curtain");
            Animated(Curtain, ("Curtain Close", 1f), ("Curtain Open", 1f));
            Add<Curtain>(Curtain, ("CurtainObj", Curtain));

            // The printed text is a prefab given to PrintManager. Its Configurator gets only a
            // Type, so its Id keeps the field's default.
            GameObject printedText = Prefab("PrintedText");
            printedText.AddComponent<TextMeshPro>();
            printedText.AddComponent<PrintedText>();
            printedText.AddComponent<AudioSource>();
            Add<Configurator>(printedText, ("Type", Configurator.ConfigType.UIGameView));
            Printed = Add<PrintManager>(Child(Managers, "PrintManager"), ("PrintedText", printedText));

            GameObject challenges = Child(Managers, "ChallengeManager");
            // Every progress list has fifty entries to match ChallengeTable: progress starts at 0
            // and each target is 10. The four eight-entry flag lists all start false.
            Challenges = Add<ChallengeManager>(challenges, ("challengeLibrary", ChallengeTable),
                ("challengesProgress", Filled(50, i => 0)), ("challengesTarget", Filled(50, i => 10)),
                ("challengePrizesGet", Filled(50, i => 0)), ("shadyManLocations", Filled(8, i => false)),
                ("tapeColors", Filled(8, i => false)), ("peanutColors", Filled(8, i => false)),
                ("buildingsVisited", Filled(8, i => false)));

            // BrandsLevel and BrandsXP are indexed by BrandId: Acme starts at level 1 and Globex
            // at 0, both with no XP.
            Brands = Add<BrandsManager>(Child(Managers, "BrandsManager"), ("brandsLibrary", BrandsTable), ("allItems", Items),
                ("challengeManager", Challenges), ("brandUnlcokXpMultiplier", new[] { 1f, 1f, 1.5f }),
                ("BrandsLevel", new List<int> { 1, 0 }), ("BrandsXP", new List<float> { 0f, 0f }),
                ("brandSprites", Sprites("Brand", 2)));
        }

        // ---- UI: game canvas, cursor, summary, tutorials, pause menu -----------------------------

        void BuildUI()
        {
            Canvas = MakeUI("GameCanvas");
            Canvas.AddComponent<Canvas>();
            Canvas.AddComponent<GraphicRaycaster>();
            // The inactive Controller object is kept for GameCanvas, which receives it below
            // together with MenuCanvas.
            GameObject controller = MakeUI("Controller", Canvas, false);

            // The software cursor and its name tooltip.
            GameObject cursor = MakeUI("Cursor", Canvas);
            // The tooltip starts hidden under the cursor, and its name text is localized from
            // ShipIncItems entry 0. The status image is a separate child, and CursorController
            // gets three Cursor sprites for it.
            GameObject toolTip = MakeUI("ToolTip", cursor, false);
            Image nameBox = MakeUI("NameBox", toolTip).AddComponent<Image>();
            TextMeshProUGUI hoverName = TextUI(toolTip, "HoverName");
            Localized(hoverName, Configurator.ConfigType.ShipIncItems, 0);
            Cursor = Add<CursorController>(cursor, ("statusSprites", Sprites("Cursor", 3)),
                ("statusSprite", MakeUI("Status", cursor).AddComponent<Image>()), ("toolTip", toolTip),
                ("hoverItemName", hoverName), ("nameBox", nameBox), ("canOpenToolTip", true));

            // The end-of-day summary panel.
            GameObject summary = MakeUI("SummaryPanel", Canvas, false);
            Summary = Add<SummaryPanelController>(summary);
            // Each field name serves twice: as the name of the child text and as the
            // SummaryPanelController field that Set fills with it.
            foreach (string field in new[] { "ordersCompletedText", "wrongOrdersSentText", "itemsSentText", "stickersPenaltyText",
                "bubbleWrapPenaltyText", "fillingPenaltyText", "brokenBoxesText", "moneyCutText", "totalGainText", "moneyGainText", "expensesText" })
                Set(Summary, field, TextUI(summary, field));

            // Tutorials: a shade, one panel per step with its checkmark, and the help post-it.
            GameObject shade = MakeUI("Shade", Canvas, false);
            // The shade, the tutorial panels and the post-it all live on the game canvas. The
            // shade and post-it start inactive, and the post-it's help timer is 30 seconds.
            GameObject tutorialsGo = MakeUI("Tutorials", Canvas);
            GameObject postit = MakeUI("PostIt", Canvas, false);
            Animated(postit, ("PostIt Move", 1f));
            Add<TutorialPostIt>(postit, ("helpTimer", 30f));
            // lastTutorial is 9, and tutorialsTriggered has one flag per panel, twelve in all.
            Tutorials = Add<TutorialsController>(tutorialsGo, ("shade", shade), ("postit", postit), ("lastTutorial", 9),
                ("tutorialsTriggered", new bool[12]));
            var panels = new GameObject[12];
            for (int i = 0; i < panels.Length; i++)
            {
                // Panel i gets tutorialId i. Its check-mark button starts hidden and calls that
                // panel's clicked when pressed.
                panels[i] = MakeUI("Tutorial" + i, tutorialsGo, false);
                Button checkMark = MakeUI("CheckMark", panels[i], false).AddComponent<Button>();
                TutorialTextsController step = Add<TutorialTextsController>(panels[i], ("tutorialId", i), ("baseController", Tutorials), ("checkMark", checkMark));
                checkMark.onClick.AddListener(step.clicked);
            }
            // The panel array is assigned after the loop because each panel needs Tutorials as its
            // baseController first.
            Tutorials.tutorials = panels;

            // The pause menu: Menu with its eight screens, shown by GameCanvas' Cancel.
            MenuCanvas = MakeUI("MenuCanvas");
            // The pause menu lives on its own canvas with its own raycaster, separate from the
            // game canvas.
            MenuCanvas.AddComponent<Canvas>();
            MenuCanvas.AddComponent<GraphicRaycaster>();
            GameObject background = MakeUI("Background", MenuCanvas);
            PauseScreens = new GameObject[8];
            // All eight screens start inactive. The settings tab sits on screen 3, the continue
            // button on screen 4 and the play button on screen 0.
            for (int i = 0; i < 8; i++) PauseScreens[i] = MakeUI("Screen" + i, MenuCanvas, false);
            GameObject settingsTab = MakeUI("SettingsTab", PauseScreens[3]);
            settingsTab.AddComponent<Button>();
            GameObject continueButton = MakeUI("ContinueButton", PauseScreens[4]);
            continueButton.AddComponent<Button>();
            GameObject playButton = MakeUI("PlayButton", PauseScreens[0]);
            // Several panel fields share objects. The main panel uses both buttons, the pause
            // panel uses the continue button, and screen 7 serves as glossary panel, leaderboard
            // panel and the only glossary tab.
            PauseMenu = Add<Menu>(MenuCanvas, ("isPauseMenu", true), ("GameCanvas", Canvas), ("Background", background),
                ("Screens", PauseScreens), ("DefaultSettingsTab", settingsTab.GetComponent<Button>()),
                ("versionTexts", new TMP_Text[0]), ("PlayButton", playButton), ("ContinueButton", continueButton),
                ("LevelText", new TextMeshProUGUI[0]), ("LevelBar", new Slider[0]),
                ("MainPanelActiveObject", new[] { continueButton, playButton }), ("PlanetPanelActiveObject", PauseScreens[1]),
                ("CreditsPanelActiveObject", PauseScreens[2]), ("SettingsPanelActiveObject", settingsTab),
                ("PausePanelActiveObject", continueButton), ("SettlersPanelActiveObject", PauseScreens[6]),
                ("GlossaryPanelActiveObject", PauseScreens[7]), ("LeaderboardPanelActiveObject", PauseScreens[7]),
                ("SettingsTabs", new[] { settingsTab }), ("GlossaryTabs", new[] { PauseScreens[7] }));
            GameObject pause = Child(Managers, "PauseManager");
            // PauseManager and GameCanvas are both pointed at the MenuCanvas object that carries
            // the Menu component.
            Pause = Add<PauseManager>(pause, ("menu", MenuCanvas));
            GameCanvas = Add<GameCanvas>(Canvas, ("MenuCanvas", MenuCanvas), ("Controller", controller));

            // The coffee bonus shown on the canvas and its drink on the desk (placed in BuildDesk).
            GameObject coffee = Child(Managers, "CoffeeBonuses");
            TextMeshProUGUI bonusText = TextUI(Canvas, "CoffeeBonusText");
            // bonusControls has one flag for each of the seven bonus rows. drinkSprites uses the
            // same Drink0-Drink6 names as the desk's DrinkOnDeskController, and the bonus text
            // reads CoffeBonuses entry 0.
            Coffee = Add<CoffeeBonuses>(coffee, ("bonuses", CoffeeTable), ("coffeeWarningUI", MakeUI("CoffeeWarning", Canvas, false)),
                ("bonusText", Localized(bonusText, Configurator.ConfigType.CoffeBonuses, 0)), ("bonusControls", new bool[7]),
                ("drinkImage", MakeUI("DrinkImage", Canvas).AddComponent<Image>()), ("drinkSprites", Sprites("Drink", 7)));

            // The brand level-up banner.
            GameObject levelUp = MakeUI("BrandLevelUp", Canvas);
            // Brands already exists from BuildManagers, so its banner animator, with a 3.5-second
            // clip, and its logo image are attached here once the canvas exists.
            Brands.BrandLevelUpUI = Animated(levelUp, ("Brand Level Up", 3.5f));
            Brands.brandLogo = MakeUI("Logo", levelUp).AddComponent<Image>();
        }

        // ---- the packing desk --------------------------------------------------------------------

        void BuildDesk()
        {
            PackingArea = Make("PackingArea");
            Desk = Child(PackingArea, "Desk");
            // The shadow starts inactive, and BuildRunManager finds it by the name "Shadow" under
            // PackingArea, so that name and place must stay as they are.
            GameObject shadow = Child(PackingArea, "Shadow", false);
            shadow.AddComponent<SpriteRenderer>();

            // The prefabs come first because the box piles, stamp boxes, tape machine, printer and
            // order list all take them as fields.
            BuildPrefabs();

            // The cat that jumps into a new box from day 3, and its pillow.
            GameObject pillow = At(Child(Desk, "CatPillow", false), 8, -3);
            GameObject catGo = At(Child(PackingArea, "Cat"), 14, 0);
            Cat = Add<Cat>(catGo, ("cat", Animated(catGo, ("Jump", 0.5f))), ("pillow", pillow));

            // Box piles: pile 0 is out from the start, piles 1-3 come with unlocks 0-2.
            GameObject piles = Child(Desk, "BoxPiles");
            BoxGivers = piles.AddComponent<GeneralBoxGiverController>();
            var givers = new BoxGiver[4];
            for (int i = 0; i < 4; i++)
            {
                // Piles stand at x -12, -9, -6 and -3 on y -6, and only pile 0 starts active. Each
                // pile gives BoxPrefab as box id 0 at cost 10, with catSpawnChance 20.
                GameObject pile = At(Child(piles, "BoxPile" + i, i == 0), -12 + 3 * i, -6);
                Drawn(pile);
                Collider(pile, 2, 2, true);
                givers[i] = Add<BoxGiver>(pile, ("Controller", BoxGivers), ("boxToGive", BoxPrefab), ("boxToGiveId", 0),
                    ("cost", 10), ("textControl", Text3d(pile, "Count")), ("cat", Cat), ("catSpawnChance", 20f));
            }
            BoxGivers.allBoxes = givers;

            // Stamps 0 (address) and 1-6 (labels): 0 and 1 from the start, 2-6 with unlocks 4-8.
            GameObject stickerShelf = Child(Desk, "Stickers");
            Stickers = new StickersAndFillings[7];
            for (int i = 0; i < 7; i++)
            {
                // Stamp boxes step 2 units from x -12 to 0 on y -10. Boxes 0 and 1 start active,
                // and all share toolId 1001, differing only in stampId.
                GameObject box = At(Child(stickerShelf, "Sticker" + i, i < 2), -12 + 2 * i, -10);
                Drawn(box);
                Collider(box, 1.5f, 1.5f, true);
                Stickers[i] = Add<StickersAndFillings>(box, ("toolId", 1001), ("stampId", i), ("stampOrFilling", StampPrefab),
                    ("cost", 5), ("textControl", Text3d(box, "Count")));
            }
            GameObject foam = At(Child(stickerShelf, "Foam"), 4, -10);
            Drawn(foam);
            GameObject fillingPalette = Child(foam, "Palette", false);
            // The foam box uses stampId 7, just past the seven stamp boxes, and tool 1002. Its
            // four colour buttons carry ids 0-3, matching the four Filling sprites.
            Foam = Add<StickersAndFillings>(foam, ("toolId", 1002), ("stampId", 7), ("stampOrFilling", FillingPrefab),
                ("cost", 5), ("textControl", Text3d(foam, "Count")), ("fillingColors", Sprites("Filling", 4)), ("colorPalette", fillingPalette));
            for (int i = 0; i < 4; i++)
                Add<FillingColorChangeButton>(Child(fillingPalette, "Color" + i), ("colorId", i), ("fillingBase", Foam));

            // The bubble-wrap roll.
            GameObject roll = At(Child(Desk, "BubbleWrap"), 8, -8);
            Drawn(roll);
            Collider(roll, 2, 1, true);
            roll.AddComponent<Rigidbody2D>();
            GameObject wrapArea = Child(roll, "WrapCollider");
            Collider(wrapArea, 1, 1, true);
            // The wrap mask is a tagged prefab with a trigger collider and a SpriteMask, the kind
            // of mask the items' bubble-wrap sprite shows inside.
            GameObject mask = Prefab("WrapMask");
            mask.tag = "BubbleWrapMask";
            Collider(mask, 1, 1, true);
            mask.AddComponent<SpriteMask>();
            // The roll uses tool 1003, and its wrap area child carries the
            // BubbleWrapColliderController that the roll receives as wrapCollider.
            BubbleWrap = Add<BubbleWrapRoll>(roll, ("toolId", 1003), ("canMove", true), ("cost", 5), ("textControl", Text3d(roll, "Count")),
                ("maskObject", mask), ("wrapCollider", Add<BubbleWrapColliderController>(wrapArea, ("canRoll", true))),
                ("sfxLoop", roll.AddComponent<AudioSource>()));

            // The tape machine (carried by its holder) with its colour palette.
            GameObject tapeHolder = At(Child(Desk, "TapeMachine"), 11, -8);
            Drawn(tapeHolder);
            Collider(tapeHolder, 2, 2, true);
            tapeHolder.AddComponent<Rigidbody2D>();
            // The holder carries the movement and the rigidbody, while the DuctTapeMachine sits on
            // the Machine child and spawns tape at that child's own transform.
            Add<ObjectMovement>(tapeHolder, ("isDuctTapeMachine", true), ("canMove", true), ("canRotate", true), ("colliderControls", new GameObject[0]));
            GameObject machine = Child(tapeHolder, "Machine");
            Collider(machine, 0.5f, 0.5f, true);
            GameObject tapeButton = Child(tapeHolder, "ColorButton", false);
            GameObject tapePanel = Child(tapeHolder, "ColorPanel", false);
            TapeMachine = Add<DuctTapeMachine>(machine, ("tapePrefab", TapePrefab), ("tapeSpawnPos", machine.transform), ("cost", 5),
                ("textControl", Text3d(tapeHolder, "Count")), ("tapeTool", Animated(machine, ("Tape", 0.5f))),
                ("colorChangerButton", tapeButton));
            // The palette component sits on the colour button, and the four colour buttons report
            // to it with ids 0-3, matching the four Tape and TapeCut sprites.
            DuctTapePalleteController tapePalette = Add<DuctTapePalleteController>(tapeButton, ("machine", TapeMachine),
                ("colorSelectionPanel", tapePanel), ("buttonInnerColor", Drawn(Child(tapeButton, "Inner"))));
            var tapeColors = new DuctTapeColorButton[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject button = Child(tapePanel, "Color" + i);
                Drawn(button);
                tapeColors[i] = Add<DuctTapeColorButton>(button, ("colorId", i), ("controller", tapePalette));
            }
            // The button array is set after the loop because every button needs the palette, and
            // the palette needs TapeMachine, first.
            TapeMachine.buttons = tapeColors;

            // The utility knife.
            GameObject knifeHolder = At(Child(Desk, "UtilityKnife"), 13, -8);
            Drawn(knifeHolder);
            Collider(knifeHolder, 2, 0.5f, true);
            knifeHolder.AddComponent<Rigidbody2D>();
            // The knife holder is marked as a lower-layer item. Its blade child carries
            // UtilityKnife, which gets the mask prefab and the blade's transform as maskPoint.
            Add<ObjectMovement>(knifeHolder, ("isUtilityKnife", true), ("isLowerLayerItem", true), ("canMove", true), ("canRotate", true),
                ("colliderControls", new GameObject[0]));
            GameObject blade = Child(knifeHolder, "Blade");
            Collider(blade, 0.3f, 0.3f, true);
            GameObject knifeMask = Prefab("KnifeMask");
            knifeMask.AddComponent<SpriteMask>();
            Knife = Add<UtilityKnife>(blade, ("mask", knifeMask), ("maskPoint", blade.transform),
                ("knifeAnimator", Animated(knifeHolder, ("Knife", 0.5f))));

            // The cutting mat and its colour palette.
            GameObject mat = At(Child(Desk, "CuttingMat"), 0, -2);
            SpriteRenderer matSprite = Drawn(mat);
            GameObject matButton = Child(mat, "ColorButton", false);
            GameObject matPanel = Child(mat, "ColorPanel", false);
            // The mat palette switches the mat's own sprite among four Mat sprites. Its four
            // colour buttons, ids 0-3, go to CuttingMatController together with the button object.
            CuttingMatPaletteController matPalette = Add<CuttingMatPaletteController>(matButton, ("colorSelectionPanel", matPanel),
                ("buttonInnerColor", Drawn(Child(matButton, "Inner"))), ("cuttingMatSprite", matSprite), ("cuttingMatSprites", Sprites("Mat", 4)));
            var matColors = new CuttingMatColorButton[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject button = Child(matPanel, "Color" + i);
                Drawn(button);
                matColors[i] = Add<CuttingMatColorButton>(button, ("colorId", i), ("cuttingMat", matPalette));
            }
            CuttingMat = Add<CuttingMatController>(mat, ("colorChangerButton", matButton), ("buttons", matColors));

            // The barcode reader (unlock 13): its holder is shown by PackingAreaController.
            GameObject readerHolder = At(Child(Desk, "BarcodeReader", false), 15, -4);
            // The reader holder starts inactive, and its stamps appear at ReaderStampPos, a desk
            // child left at its default position. It uses Stickers[0] as its address box.
            Drawn(readerHolder);
            Collider(readerHolder, 1, 1, true);
            readerHolder.AddComponent<Rigidbody2D>();
            Add<ObjectMovement>(readerHolder, ("isBarcodeReader", true), ("canMove", true), ("canRotate", true), ("colliderControls", new GameObject[0]));
            GameObject reader = Child(readerHolder, "Reader");
            Collider(reader, 0.5f, 0.5f, true);
            BarcodeReader = Add<BarcodeReaderController>(reader, ("stampObj", StampPrefab), ("spawnPos", Child(Desk, "ReaderStampPos").transform),
                ("addressBox", Stickers[0]));

            // The conveyor belt: boxes arrive at pos1, stop at pos2 and leave at pos3.
            GameObject belt = At(Child(PackingArea, "Conveyor"), 0, 8);
            // The belt's collider and its stops share y 8: pos1 is at x -14, pos2 at -6 and pos3
            // at 16, the same x as the End destroyer.
            Collider(belt, 30, 3, true);
            GameObject beltLight = Child(belt, "Light");
            Belt = Add<ConveyorBelt>(belt, ("boxYPos", At(Child(belt, "BoxY"), 0, 8).transform),
                ("pos1", At(Child(belt, "Pos1"), -14, 8).transform), ("pos2", At(Child(belt, "Pos2"), -6, 8).transform),
                ("pos3", At(Child(belt, "Pos3"), 16, 8).transform), ("movementSpeed", 10f), ("lightSprite", Drawn(beltLight)),
                ("lights", Sprites("Light", 3)), ("sfxLoop", belt.AddComponent<AudioSource>()));
            // The animator is attached after ConveyorBelt is added, and its conveyorSpeed
            // parameter starts at 0.3.
            Belt.conveyorAnimator = Animated(belt, ("Conveyor", 1f));
            Belt.conveyorAnimator.SetFloat("conveyorSpeed", 0.3f);
            GameObject beltEnd = At(Child(belt, "End"), 16, 8);
            Collider(beltEnd, 1, 3, true);
            // Refunds go to (-8, 4), the same point the order list uses as ItemBoxReset.
            BeltEnd = Add<ConveyorBeltBoxDestroyer>(beltEnd, ("refundPos", At(Child(belt, "RefundPos"), -8, 4).transform), ("belt", Belt));
            BeltButtons = new ConveyorBeltButton[2];
            for (int i = 0; i < 2; i++)
                BeltButtons[i] = Add<ConveyorBeltButton>(At(Child(belt, "SpeedButton" + i), -2 + 4 * i, 11), ("buttonId", i), ("belt", Belt));

            // The printer, its button, the shredder and the warning slip.
            GameObject printer = At(Child(Desk, "Printer"), -14, 2);
            GameObject printerButton = Child(printer, "Button");
            Drawn(printerButton);
            GameObject shredder = At(Child(Desk, "Shredder"), 14, 4);
            Collider(shredder, 2, 2, true);
            // The shredder is built before the printer because PrinterController takes it, along
            // with WarningPaper, as fields.
            Shredder = Add<PaperShredder>(shredder, ("outline", Child(shredder, "Outline", false)),
                ("shredderAnimator", Animated(shredder, ("Shred", 1f))), ("startPos", Child(shredder, "Start").transform),
                ("endPos", Child(shredder, "End").transform), ("mask", Child(shredder, "Mask")));
            GameObject warningPaper = MakeUI("WarningPaper", Canvas, false);
            // The penalty line is a prefab with a RectTransform, a name localized from UIText 503
            // and a charge text. It goes to WarningPaperController with the Penalties transform as
            // its area.
            GameObject penaltyUI = Prefab("WarningPenalty");
            penaltyUI.AddComponent<RectTransform>();
            Add<WarningPaperPenalties>(penaltyUI, ("penaltyText", Localized(TextUI(penaltyUI, "Name"), Configurator.ConfigType.UIText, 503)),
                ("chargeText", TextUI(penaltyUI, "Charge")));
            WarningPaper = Add<WarningPaperController>(warningPaper, ("warningPenaltyUI", penaltyUI), ("penaltyArea", MakeUI("Penalties", warningPaper).transform));
            // Both close buttons are wired after WarningPaper exists, one to closeWarning and one
            // to closeWarningNormal.
            MakeUI("SideX", warningPaper).AddComponent<Button>().onClick.AddListener(WarningPaper.closeWarning);
            MakeUI("NormalX", warningPaper).AddComponent<Button>().onClick.AddListener(WarningPaper.closeWarningNormal);
            // The print position coincides with the printer at (-14, 2), and the end position is
            // two units lower at (-14, 0).
            Printer = Add<PrinterController>(printer, ("orderPage", OrderPagePrefab), ("printerButton", printerButton),
                ("printPos", At(Child(printer, "PrintPos"), -14, 2).transform), ("endPos", At(Child(printer, "EndPos"), -14, 0).transform),
                ("mask", Child(printer, "Mask")), ("anim", Animated(printer, ("Glow", 1f))), ("paperShredder", Shredder),
                ("warningPaperController", WarningPaper));
            PrinterButton = Add<PrinterButtons>(printerButton, ("printer", Printer));

            // The order list, which fills the item boxes that arrive on the belt.
            GameObject orders = Child(Desk, "OrderList");
            // Each item box holds 5 items, and express orders are allowed. The collectible figures
            // from BuildPrefabs come in with a base chance of 5.
            Orders = Add<OrderList>(orders, ("allItems", Items), ("specialOrderLibrary", SpecialOrders), ("allBrands", BrandsTable),
                ("printer", Printer), ("itemBox", ItemBoxPrefab), ("conveyorBelt", Belt), ("itemsCountsInItemBoxes", 5),
                ("canGiveExpress", true), ("collectibleItems", CollectiblePrefabs), ("collectibleItemBaseChance", 5f),
                ("itemBoxResetFromConveyor", At(Child(Desk, "ItemBoxReset"), -8, 4).transform));

            // The leftovers box for the black market, the calendar, the tablet, the radio, the drink.
            GameObject leftovers = At(Child(Desk, "LeftoversBox"), 10, 14);
            // The leftovers box has a solid 4 by 4 collider. Its starPos equals its placed
            // position (10, 14), and ActivePos is 8 units lower.
            Collider(leftovers, 4, 4);
            LeftoversBox = Add<BlackMarketItemBox>(leftovers, ("starPos", new Vector3(10, 14, 0)), ("ActivePos", new Vector3(10, 6, 0)));
            // The day counter text hangs on Desk, not on the Calendar object.
            Calendar = Add<Calendar>(Child(Desk, "Calendar"), ("dayCounter", Text3d(Desk, "CalendarDay")));
            GameObject tabletUi = MakeUI("TabletUI", Canvas, false);
            GameObject tabletTabs = MakeUI("Tabs", tabletUi);
            var tabs = new GameObject[3];
            // The three tabs start hidden, and only tab 2 carries the report screen.
            for (int i = 0; i < 3; i++) tabs[i] = MakeUI("Tab" + i, tabletTabs, false);
            tabs[2].AddComponent<TabletReportScreen>();
            GameObject tabletBackground = MakeUI("TabletBackground", Canvas, false);
            tabletBackground.AddComponent<Image>();
            TabletUI = Add<TabletUIController>(tabletUi, ("moneyText", TextUI(tabletUi, "Money")), ("allBrands", new BrandStatusControl[0]),
                ("tabs", tabs), ("reportButton", MakeUI("ReportButton", tabletUi, false)), ("uSureScreen", MakeUI("USure", tabletUi, false)),
                ("uSurePrice", TextUI(tabletUi, "USurePrice")), ("collectibleImages", new Image[0]), ("configurators", new Configurator[0]),
                ("TabletBackground", tabletBackground), ("collectibleSprites", new Sprite[0]), ("lockedCollectible", Sprite.Blank("Locked")));
            // The tablet starts active at (-6, -8) and the radio inactive at (-9, -8). Packing
            // receives the radio's GameObject, not its RadioController.
            GameObject tablet = At(Child(Desk, "Tablet"), -6, -8);
            Drawn(tablet);
            Collider(tablet, 2, 3, true);
            tablet.AddComponent<Rigidbody2D>();
            Add<ObjectMovement>(tablet, ("canMove", true), ("canRotate", true), ("colliderControls", new GameObject[0]));
            Tablet = Add<TabletObjController>(tablet, ("tabletUI", TabletUI), ("warning", Child(tablet, "Warning", false)));
            GameObject radio = At(Child(Desk, "Radio", false), -9, -8);
            Drawn(radio);
            Collider(radio, 2, 1, true);
            radio.AddComponent<Rigidbody2D>();
            Add<ObjectMovement>(radio, ("canMove", true), ("canRotate", true), ("colliderControls", new GameObject[0]));
            Radio = radio.AddComponent<RadioController>();
            GameObject drink = At(Child(Desk, "Drink", false), 6, -4);
            Drawn(drink);
            GameObject drinkTip = MakeUI("DrinkTip", Canvas, false);
            // The drink starts inactive with drinkId -1. Its controller, on a separate desk child,
            // is stored in Coffee.drinkController, so Coffee must already exist from BuildUI.
            DrinkOnDeskMovement drinkMove = Add<DrinkOnDeskMovement>(drink, ("canMove", true), ("drinkId", -1), ("drinkBonus", TextUI(drinkTip, "Bonus")));
            Coffee.drinkController = Add<DrinkOnDeskController>(Child(Desk, "DrinkController"), ("drink", drinkMove), ("drinkSprites", Sprites("Drink", 7)));

            // The trash can and its recycle bin, and the Easter tree.
            GameObject bin = At(Child(Desk, "RecycleBin"), 16, -12);
            // The recycle bin comes before the trash can, which takes it as a field. The bin's
            // prize is 5, and the Easter tree's below is 100.
            RecycleBin = Add<RecycleBin>(bin, ("prizeAmount", 5), ("amountText", Text3d(bin, "Amount")), ("panel", Child(bin, "Panel", false)));
            GameObject can = At(Child(Desk, "TrashCan"), 16, -8);
            Collider(can, 3, 3, true);
            TrashCan = Add<TrashCan>(can, ("recycleBin", RecycleBin));
            GameObject tree = At(Child(Desk, "EasterTree"), -16, 4);
            EasterTree = Add<EasterTree>(tree, ("prize", 100), ("tree", Animated(tree, ("Click1", 0.3f), ("Click2", 0.3f))));

            // The desk's tagged edges: a thing dropped on one is sent back (the cork board pins an
            // order page instead), and a box on the belt's put area takes no items.
            foreach (var (tag, x, y, w, h) in new[] { ("OutOfDeskBarrier", 0f, -14f, 40f, 2f), ("OutofSceneCollider", 20f, 0f, 2f, 30f),
                ("CorkBoard", -8f, 12f, 8f, 3f), ("ConveyorAreaBarrier", 0f, 8f, 30f, 3f), ("ItemPutCollider", 0f, 8f, 30f, 3f) })
            {
                // Each edge's tag is also its object name. The conveyor barrier and the item put
                // area cover the same 30 by 3 rectangle as the belt's collider.
                GameObject edge = At(Child(Desk, tag), x, y);
                edge.tag = tag;
                Collider(edge, w, h, true);
            }

            // The minigames are built before PackingAreaController, and their customer note goes
            // on the game canvas.
            BuildMiniGames();

            // The area's controller: its arrays are the first run's stock, unlocks and upgrades.
            Packing = Add<PackingAreaController>(PackingArea,
                ("boxAmounts", new[] { 5, 5, 5, 5 }), ("stickersAmount", new[] { 10, 10, 10, 10, 10, 10, 10 }),
                ("usableAmounts", new[] { 10, 10, 10 }), ("upgradeControls", new int[11]),
                ("consumableMaxCapacityControls", new[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 }),
                ("Unlocks", Filled(30, i => 0)), ("boxGiver", BoxGivers), ("stickers", Stickers), ("Foam", Foam),
                ("CuttingMat", CuttingMat), ("ductTapeMachine", TapeMachine), ("duckTape", TapeMachine), ("bubbleWrap", BubbleWrap),
                ("barcodeReaderController", BarcodeReader), ("Radio", radio), ("CatPillow", pillow));
        }

        /// <summary>The item minigames MiniGameManager opens, and the customer note.</summary>
        void BuildMiniGames()
        {
            // Cleaning: the sponge wipes the dirt pieces scattered over the item's sprite.
            GameObject cleaning = Prefab("CleaningMiniGame");
            // The cleaning controller carries the 1-second "Cleaning Finish" clip. The sponge
            // starts at (-3, 0) with a trigger collider and its own audio source.
            GameObject cleaningController = Child(cleaning, "Controller");
            Animated(cleaningController, ("Cleaning Finish", 1f));
            GameObject sponge = At(Child(cleaning, "Sponge"), -3, 0);
            Collider(sponge, 1, 1, true);
            sponge.AddComponent<AudioSource>();
            Add<CleaningMinigameSponge>(sponge, ("anim", Animated(sponge, ("Hold", 0.2f))));
            // The item has a SpriteMask and parents the three dirt pieces. Each piece has a small
            // trigger collider and the shared bubble prefab.
            GameObject cleanItem = Child(cleaning, "Item");
            Drawn(cleanItem);
            cleanItem.AddComponent<SpriteMask>();
            GameObject bubble = Prefab("CleaningBubble");
            var dirts = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                dirts[i] = Child(cleanItem, "Dirt" + i);
                Collider(dirts[i], 0.3f, 0.3f, true);
                Add<CleaningMinigameDirt>(dirts[i], ("Bubble", bubble));
            }
            GameObject bound = Child(cleaning, "Bound");
            Drawn(bound);
            Add<CleaningMinigame>(cleaning, ("controller", cleaningController), ("Sponge", sponge), ("Shine", Child(cleaning, "Shine", false)),
                ("item", cleanItem), ("boundObj", bound), ("dirts", dirts));

            // Broken item: two pieces of item 1 to join again.
            GameObject broken = Prefab("BrokenMiniGame");
            GameObject group = Prefab("PieceGroup");
            group.AddComponent<BrokenItemGroupControl>();
            GameObject pieceShadow = Prefab("PieceShadow");
            pieceShadow.AddComponent<SpriteRenderer>();
            GameObject puzzle = Child(broken, "Puzzle1", false);
            var pieces = new BrokenItemPieces[2];
            for (int i = 0; i < 2; i++)
            {
                // The pieces sit at x 0 and 1, and only the second is marked isLastPiece. Both
                // share one shadow prefab.
                GameObject piece = At(Child(puzzle, "Piece" + i), i, 0);
                Drawn(piece);
                Collider(piece, 1, 1);
                pieces[i] = Add<BrokenItemPieces>(piece, ("canMove", true), ("RoundTo", 0.01f), ("thresholdValue", 0.2f),
                    ("shadow", pieceShadow), ("isLastPiece", i == 1));
            }
            // Each piece lists the other as connected, so the pair refers to each other both ways.
            pieces[0].connectedPieces = new[] { pieces[1] };
            pieces[1].connectedPieces = new[] { pieces[0] };
            BrokenItemPuzzleControl puzzleControl = Add<BrokenItemPuzzleControl>(puzzle, ("puzzleId", 1), ("spriteVariantId", 0),
                ("puzzleGroupObj", group), ("groupPos", puzzle.transform), ("allPieces", pieces), ("xTreshhold", 3f), ("yTreshhold", 2f));
            // Pieces and puzzle point at each other. The miniGame is set on the puzzle only after
            // BrokentItemMiniGame is added with that puzzle as its only entry.
            foreach (BrokenItemPieces piece in pieces) piece.puzzleController = puzzleControl;
            puzzleControl.miniGame = Add<BrokentItemMiniGame>(broken, ("puzzles", new[] { puzzleControl }), ("Shine", Child(broken, "Shine", false)));

            // Collectible shelf: the figure goes on the slot of its id.
            GameObject shelf = Prefab("CollectibleShelf");
            GameObject figure = Child(shelf, "Figure");
            Drawn(figure);
            Collider(figure, 1, 1, true);
            Animated(figure, ("Appear", 1f));
            // CollectibleShelfItem is the component that BuildOnLoad's per-frame check finds, here
            // on a figure with a 1-second "Appear" clip.
            figure.AddComponent<CollectibleShelfItem>();
            CollectibleShelfController shelfControl = Add<CollectibleShelfController>(shelf, ("unlockControl", new[] { Color.white, Color.black }),
                ("Shine", Child(shelf, "Shine", false)), ("item", figure));
            // Three slots at x -2, 0 and 2 on y 3, with slotId equal to the index, one for each of
            // the three collectible figures.
            var slots = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                slots[i] = At(Child(shelf, "Slot" + i), -2 + 2 * i, 3);
                Drawn(slots[i]);
                Collider(slots[i], 1, 1, true);
                Add<CollectibleShelfGameSlots>(slots[i], ("slotId", i), ("controller", shelfControl));
            }
            shelfControl.areas = slots;

            // The customer note of a special order.
            GameObject noteUi = MakeUI("CustomerNote", Canvas, false);
            // The note body reads CustomerNote entry 0 and the header reads UIText 601, and the
            // close button calls closeNote.
            CustomerNote = Add<CustomerNoteUI>(noteUi, ("note", Localized(TextUI(noteUi, "Note"), Configurator.ConfigType.CustomerNote, 0)),
                ("header", Localized(TextUI(noteUi, "Header"), Configurator.ConfigType.UIText, 601)));
            MakeUI("Close", noteUi).AddComponent<Button>().onClick.AddListener(CustomerNote.closeNote);

            MiniGames = Add<MiniGameManager>(Child(PackingArea, "MiniGames"), ("cleaningMiniGame", cleaning), ("collectibleShelfGame", shelf),
                ("brokenMiniGame", broken), ("customerNote", CustomerNote));
        }

        /// <summary>The prefabs the desk instantiates: boxes, items, stamps, filling, tape, order page.</summary>
        void BuildPrefabs()
        {
            // The plain box and the item box share one builder, and the bool alone decides how
            // they differ.
            BoxPrefab = BoxPrefabOf("Box", false);
            ItemBoxPrefab = BoxPrefabOf("ItemBox", true);

            GameObject warnings = Prefab("StickerWarnings");
            var warningStickers = new GameObject[8];
            // Eight warning stickers start hidden under one prefab that every item shares.
            for (int i = 0; i < 8; i++) warningStickers[i] = Child(warnings, "Warning" + i, false);
            Add<StickerWarningOnItem>(warnings, ("stickers", warningStickers));
            GameObject wrap = Prefab("BubbleWrapOnItem");
            // The wrap sprite is visible only inside a sprite mask, such as the roll's wrap mask.
            Add<SpriteRenderer>(wrap, ("maskInteraction", SpriteMaskInteraction.VisibleInsideMask));
            GameObject dirt = Prefab("DirtWarning");
            Drawn(dirt);
            // Each id's prefab is stored both in ItemPrefabs and at the same index of
            // allItemsObjs.
            foreach (int id in ItemIdsWithPrefab)
                Items.allItemsObjs[id] = ItemPrefabs[id] = ItemPrefab("Item" + id, id, warnings, wrap, dirt);
            // Collectible figures 0-2 (item rows 200-202), one of which may come from day 9.
            CollectiblePrefabs = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Figures use item rows 200-202 and are stored only in CollectiblePrefabs.
                // ItemPrefab's id-based flags all come out false for them, and the two collectible
                // flags are set after it returns.
                CollectiblePrefabs[i] = ItemPrefab("Figure" + i, 200 + i, warnings, wrap, dirt);
                Set(CollectiblePrefabs[i].GetComponent<GeneralItemController>(), "isCollectible", true);
                Set(CollectiblePrefabs[i].GetComponent<GeneralItemController>(), "collectibleId", i);
            }
            
            // Stamps: the address stamp carries its keypad (0-9, 10 delete, 11 assign).
            StampPrefab = Prefab("Stamp");
            Drawn(StampPrefab);
            Collider(StampPrefab, 1, 1, true);
            StampPrefab.AddComponent<Rigidbody2D>();
            // The address text starts hidden. The keypad starts inactive, and its twelve keys take
            // the loop index 0-11 as buttonId.
            TextMeshPro address = Text3d(StampPrefab, "Address");
            address.gameObject.SetActive(false);
            GameObject keypad = Child(StampPrefab, "Keypad", false);
            Stamp stamp = Add<Stamp>(StampPrefab, ("stampSprites", Sprites("Stamp", 8)), ("addressText", address), ("addressMiniGame", keypad),
                ("fillingColors", Sprites("Filling", 4)));
            Add<StampMovementController>(StampPrefab, ("stamp", stamp));
            keypad.AddComponent<StickerAddressMiniGame>();
            for (int i = 0; i < 12; i++) Add<StickerAddressMiniGameButton>(Child(keypad, "Key" + i), ("addressStamp", stamp), ("buttonId", i));
            // Fillings also use the Stamp component, with the same eight stamp and four filling
            // sprites, but they get no keypad and keep their Address text active.
            FillingPrefab = Prefab("Filling");
            Drawn(FillingPrefab);
            Collider(FillingPrefab, 1, 1, true);
            Add<Stamp>(FillingPrefab, ("stampSprites", Sprites("Stamp", 8)), ("addressText", Text3d(FillingPrefab, "Address")),
                ("fillingColors", Sprites("Filling", 4)));

            TapePrefab = Prefab("Tape");
            // Tape and its cut piece are sliced sprites. The tape sprite starts at 1 by 0.5, the
            // same size as its collider.
            Add<SpriteRenderer>(TapePrefab, ("drawMode", SpriteDrawMode.Sliced), ("size", new Vector2(1, 0.5f)));
            Collider(TapePrefab, 1, 0.5f, true);
            GameObject cut = Child(TapePrefab, "Cut");
            Add<SpriteRenderer>(cut, ("drawMode", SpriteDrawMode.Sliced));
            Animated(TapePrefab, ("TapeFadeOut", 0.3f));
            Add<DuctTape>(TapePrefab, ("cuttingObj", cut), ("tapeColors", Sprites("Tape", 4)), ("tapeCuttingColors", Sprites("TapeCut", 4)));

            // The order page, also used as the warning slip.
            OrderPagePrefab = Prefab("OrderPage");
            // The order page has a solid 3 by 4 collider, and its barcode child is tagged
            // OrderBarcode.
            Drawn(OrderPagePrefab);
            Collider(OrderPagePrefab, 3, 4);
            OrderPagePrefab.AddComponent<Rigidbody2D>();
            Add<ObjectMovement>(OrderPagePrefab, ("isOrderPage", true), ("canMove", true), ("canRotate", true), ("colliderControls", new GameObject[0]));
            GameObject barcode = Child(OrderPagePrefab, "Barcode");
            barcode.tag = "OrderBarcode";
            Collider(barcode, 1, 0.5f, true);
            GameObject warningPin = Child(OrderPagePrefab, "WarningPin", false);
            GameObject icon = Child(warningPin, "Icon");
            Animated(icon, ("Warn", 1f));
            icon.AddComponent<WarningIconControl>();
            GameObject quick = Child(OrderPagePrefab, "Express", false);
            // Express orders come with a base chance of 10 and up to 60 seconds on the slider.
            // shadyItemList holds items 123 and 124, both in ItemIdsWithPrefab.
            Add<OrderPage>(OrderPagePrefab, ("doneTick", Child(OrderPagePrefab, "Done", false)), ("wrongTick", Child(OrderPagePrefab, "Wrong", false)),
                ("PaperPin", Child(OrderPagePrefab, "Pin", false)), ("orderText", Text3d(OrderPagePrefab, "Items")),
                ("orderIndex", Text3d(OrderPagePrefab, "Address")), ("pageZControls", new GameObject[0]), ("warningPin", warningPin),
                ("quickOrderBaseChance", 10f), ("quickOrderControl", quick), ("quickOrderSlider", MakeUI("Slider", quick).AddComponent<Slider>()),
                ("QuickOrderMaxTime", 60f), ("shadyOrder", Child(OrderPagePrefab, "Shady", false)),
                ("specialOrder", Child(OrderPagePrefab, "Special", false)), ("giftOrder", Child(OrderPagePrefab, "Gift", false)),
                ("shadyItemList", new[] { 123, 124 }));
        }

        /// <summary>
        /// An order item: item 0 can get dirty (cleaning minigame from day 3), item 1 can break
        /// (puzzle from day 8), item 234 is the customer note.
        /// </summary>
        GameObject ItemPrefab(string name, int id, GameObject warnings, GameObject wrap, GameObject dirt)
        {
            // Every item prefab is tagged "Item". The warning, wrap and dirt prefabs are passed in
            // so that all items share one of each.
            GameObject item = Prefab(name);
            item.tag = "Item";
            Drawn(item);
            Collider(item, 1, 1);
            item.AddComponent<Rigidbody2D>();
            Add<ObjectMovement>(item, ("isOrderItem", true), ("canGoInBox", true), ("canMove", true), ("canRotate", true),
                ("colliderControls", new GameObject[0]));
            // The flags follow from the id: 0 gets canCleanMiniGame, 1 gets canBrokenMiniGame and
            // 234 gets isCustomerNote. Any other id, such as 58, gets none of the three.
            Add<GeneralItemController>(item, ("ItemId", id), ("allItems", Items), ("spriteVariants", new Sprite[0]),
                ("stickerWarningPrefab", warnings), ("bubbleWrap", wrap), ("canBubbleWrap", true), ("isCustomerNote", id == 234),
                ("canCleanMiniGame", id == 0), ("cleaningMiniGameWarning", dirt), ("canBrokenMiniGame", id == 1),
                ("breakObj", Child(item, "Broken", false)));
            // The overlap child's 0.8 collider sits inside the item's 1 by 1 collider.
            GameObject overlap = Child(item, "Overlap");
            Collider(overlap, 0.8f, 0.8f, true);
            overlap.AddComponent<ItemOverlapColliders>();
            return item;
        }

        /// <summary>A box: four flaps (0 and 1 close first), insides, sticker area, two tape points, fillings.</summary>
        GameObject BoxPrefabOf(string name, bool itemBox)
        {
            GameObject box = Prefab(name);
            Drawn(box);
            // An item box (itemBox true) has a trigger collider and starts closed with its lids
            // shut. A plain box has a solid collider and open lids.
            Collider(box, 4, 4, itemBox);
            Rigidbody2D rb = box.AddComponent<Rigidbody2D>();
            GameObject insides = Child(box, "Insides");
            Collider(insides, 3.6f, 3.6f, true);
            GameObject rearrange = Child(insides, "RearrangeArea");
            Collider(rearrange, 2, 2, true);
            GameObject stickersArea = Child(box, "StickersArea");
            // Each box holds up to 8 items, and orderIndex and fillingColorId start at -1.
            // penaltyValues has eight slots, the same count as the warning stickers.
            BoxController controller = Add<BoxController>(box, ("rb", rb), ("stickersArea", stickersArea.transform),
                ("stickerPosLimitX", 1.5f), ("stickerPosLimitY", 1.5f), ("maxItemCapacity", 8), ("boxType", 0),
                ("isItemBox", itemBox), ("isClosed", itemBox), ("canOpenItemBox", itemBox), ("canDoAction", true), ("canGoConveyor", true),
                ("orderIndex", -1), ("fillingColorId", -1), ("penaltyValues", new int[8]), ("recycleIcon", Child(box, "Recycle", false)),
                ("itemBrokeObj", Child(box, "Broke", false)), ("stackController", Child(box, "Stack", false)), ("dropControl", Child(box, "Drop", false)));
            controller.insidesCollider = Add<BoxInsidesController>(insides, ("baseBox", controller), ("itemRearrengeAreaForItemBox", rearrange), ("boxInDesk", true));
            var lids = new BoxLidController[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject lid = Child(box, "Lid" + i);
                Drawn(lid);
                Collider(lid, 4, 1, true);
                // Lids 0 and 1 are firstToClose. Each lid has a 0.2-second Close clip and uses
                // Color.grey for cantClose.
                lids[i] = Add<BoxLidController>(lid, ("baseBox", controller), ("isOpen", !itemBox), ("canClick", true),
                    ("anim", Animated(lid, ("Close", 0.2f))), ("firstToClose", i < 2), ("cantClose", Color.grey));
            }
            // Every lid gets the same shared array, and only after all four exist.
            foreach (BoxLidController lid in lids) lid.allLids = lids;
            controller.lids = lids;
            var points = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                // The tape points sit at x -2 and 2 and start hidden. Each is given the other as
                // otherEnd once both exist.
                points[i] = At(Child(box, "TapePoint" + i, false), -2 + 4 * i, 0);
                Collider(points[i], 0.3f, 0.3f, true);
                points[i].AddComponent<BoxTapePoints>().parentBox = controller;
            }
            points[0].GetComponent<BoxTapePoints>().otherEnd = points[1].GetComponent<BoxTapePoints>();
            points[1].GetComponent<BoxTapePoints>().otherEnd = points[0].GetComponent<BoxTapePoints>();
            controller.tapePoints = points;
            var fillings = new GameObject[4];
            // Four hidden fillings, one for each filling colour.
            for (int i = 0; i < 4; i++) fillings[i] = Child(box, "Filling" + i, false);
            controller.fillings = fillings;
            // ObjectMovement is added last, with the insides as its collider control.
            Add<ObjectMovement>(box, ("isBox", true), ("canMove", true), ("canRotate", true), ("colliderControls", new[] { insides }));
            return box;
        }

        // ---- the truck area ----------------------------------------------------------------------

        void BuildTruckArea()
        {
            // The truck area sits at (-150, 150), and its nine slots run along y 145 from x -160
            // to -144 in steps of 2.
            TruckArea = At(Make("TruckArea"), -150, 150);
            GameObject truck = Prefab("Truck");
            truck.AddComponent<TruckController>();
            var slots = new Transform[9];
            for (int i = 0; i < 9; i++) slots[i] = At(Child(TruckArea, "Slot" + i), -160 + 2 * i, 145).transform;
            // TruckAreaController gets the summary panel from BuildUI. BuildTruckParts runs
            // afterwards, on the truck prefab that already has its TruckController.
            Truck = Add<TruckAreaController>(TruckArea, ("boxSpawnAreas", slots), ("boxParent", Child(TruckArea, "Boxes").transform),
                ("truckObj", truck), ("truckPos", At(Child(TruckArea, "TruckPos"), -140, 150).transform), ("summaryPanel", Summary));
            BuildTruckParts(truck);
        }

        // ---- the map and its buildings -----------------------------------------------------------

        void BuildMap()
        {
            // Map sits at (150, 150), and its seven areas run from x 100 to 220 in steps of 20.
            Map = At(Make("Map"), 150, 150);
            GameObject mapUi = MakeUI("MapUI", Canvas, false);
            var areas = new GameObject[7];
            for (int i = 0; i < 7; i++) areas[i] = At(Child(Map, "Area" + i), 100 + 20 * i, 150);

            GameObject bauhaus = At(Child(Map, "Bauhaus"), 300, 150);
            GameObject restock = Child(bauhaus, "RestockAll", false);
            // Each building returns to its own area: Bauhaus to area 2 at x 140, Stationary to
            // area 3 at 160 and the black market to area 4 at 180.
            Bauhaus = Add<BauhausGeneralController>(bauhaus, ("shopTexts", ShopTexts), ("moneyText", Text3d(bauhaus, "Money")),
                ("allShopItems", new ShopItems[0]), ("returnTransform", areas[2].transform), ("areas", new[] { Child(bauhaus, "Shelf0") }),
                ("restockAll", restock), ("restockButton", Child(restock, "Button").AddComponent<RestockButton>()),
                ("restockCostText", Text3d(restock, "Cost")), ("restockItems", new ShopItems[0]), ("buyText", Text3d(restock, "Buy")));
            GameObject stationary = At(Child(Map, "Stationary"), 400, 150);
            Stationary = Add<StationaryGeneralController>(stationary, ("shopTexts", ShopTexts), ("moneyText", Text3d(stationary, "Money")),
                ("allShopItems", new ShopItems[0]), ("returnTransform", areas[3].transform), ("areas", new[] { Child(stationary, "Shelf0") }));
            GameObject blackMarket = At(Child(Map, "BlackMarket"), 500, 150);
            BlackMarket = Add<BlackMarketArea>(blackMarket, ("returnTransform", areas[4].transform), ("area", Child(blackMarket, "Area")),
                ("itemsSpawnArea", Child(blackMarket, "Spawn")));
            // The leftovers box from BuildDesk gets the black market here, so the desk must be
            // built before the map.
            LeftoversBox.blackMarket = BlackMarket;
            LawFirm = Add<LawFirmController>(MakeUI("LawFirm", Canvas, false), ("shopTexts", ShopTexts), ("allShopItems", new LawFirmObj[0]));

            GameObject bankUi = MakeUI("Bank", Canvas, false);
            TextMeshProUGUI interest = TextUI(bankUi, "InterestWarning");
            // The interest warning's Configurator, set to UIText 600, is disabled right after it
            // is added.
            Localized(interest, Configurator.ConfigType.UIText, 600).enabled = false;
            Bank = Add<BankController>(bankUi, ("percentageBonus", 5f), ("balanceText", TextUI(bankUi, "Balance")),
                ("sliderMoneyText", TextUI(bankUi, "SliderMoney")), ("moneyAtHandText", TextUI(bankUi, "AtHand")),
                ("areaColor", new[] { Color.green, Color.red }), ("area", MakeUI("Area", bankUi).AddComponent<Image>()),
                ("moneySlider", MakeUI("Slider", bankUi).AddComponent<Slider>()), ("interestWarning", interest));

            GameObject paymentUi = MakeUI("Payments", Canvas, false);
            // The house costs 100000, and the payment panel starts hidden on the game canvas.
            PaymentUI = Add<GeneralPaymentController>(paymentUi, ("paymentShowUI", MakeUI("List", paymentUi)), ("warnings", new GameObject[0]),
                ("buyHouseButton", MakeUI("BuyHouse", paymentUi).AddComponent<Button>()), ("housePriceText", TextUI(paymentUi, "HousePrice")),
                ("currentMoneyText", TextUI(paymentUi, "Money")), ("housePrice", 100000));
            // The win screen stays out of view until UiAnimator's "winTrigger" slides it in.
            Win = Add<WinSceneController>(MakeUI("WinScene", Canvas), ("menu", PauseMenu));

            // The board lives on the map, so ChallengeManager, made earlier, receives the board
            // and its UI only now.
            GameObject board = Child(Map, "ChallengesBoard");
            MapChallangesBoard challengesBoard = Add<MapChallangesBoard>(board, ("warning", Child(board, "Warning", false)));
            Challenges.mapChallangeBoard = challengesBoard;
            Challenges.challengeUI = MakeUI("Challenges", Canvas, false);

            TextMeshProUGUI notification = TextUI(mapUi, "Notification");
            TextMeshProUGUI areaName = TextUI(mapUi, "AreaName");
            // The payment arrays have 30 entries, as many as rentDay. Groceries fall on days 7,
            // 14, 21 and 28.
            MapControl = Add<MapController>(Map, ("bauhaus", Bauhaus), ("stationary", Stationary), ("blackMarketArea", BlackMarket),
                ("packingArea", Packing), ("mapUIObj", mapUi),
                ("notificationText", Localized(notification, Configurator.ConfigType.UIText, 100)),
                ("areaText", Localized(areaName, Configurator.ConfigType.UIText, 528)), ("areas", areas),
                ("dayCounter", TextUI(mapUi, "Day")), ("moneyCounter", TextUI(mapUi, "Money")), ("uiToClose", new GameObject[0]),
                ("groceryDays", new[] { 7, 14, 21, 28 }), ("rentDay", 30), ("allPayments", Payments),
                ("paymentEvents", new int[30]), ("paymentEventCost", new int[30]), ("eventPaid", new bool[30]),
                ("paymentUI", PaymentUI), ("MoveLeftButtonObject", MakeUI("Left", mapUi)), ("MoveRightButtonObject", MakeUI("Right", mapUi)),
                ("backGrounds", new[] { Drawn(Child(Map, "Sky")) }), ("backGroundsColors", new[] { Color.white, Color.blue }));
            // The back references to MapControl are set only after it exists, and BuildBuildings
            // runs last.
            Bauhaus.map = MapControl;
            Stationary.map = MapControl;
            PaymentUI.mapController = MapControl;
            Summary.mapController = MapControl;
            BuildBuildings();
        }

        // ---- RunManager: joins the sections ------------------------------------------------------

        void BuildRunManager()
        {
            GameObject runGo = Child(Managers, "RunManager");
            // The clock starts hidden on the desk, and its Time text becomes RunManager's
            // timeText.
            GameObject clock = Child(Desk, "Clock", false);
            GameObject uiAnimator = MakeUI("UiAnimator", Canvas);
            TextMeshProUGUI miniGameTip = TextUI(MakeUI("MiniGameTip", Canvas, false), "Text");
            TextMeshProUGUI wipTip = TextUI(MakeUI("WipTip", Canvas, false), "Text");
            // The shadow is looked up by name, so without a "Shadow" child under PackingArea, Find
            // returns null and .gameObject throws. collectibleFiguresCollected has three flags to
            // match CollectiblePrefabs.
            Run = Add<RunManager>(runGo,
                ("moneyText", Text3d(Desk, "Money")), ("ordersText", Text3d(Desk, "Orders")), ("timeText", Text3d(clock, "Time")),
                ("cursorController", Cursor), ("summaryPanel", Summary), ("generalBoxGiverController", BoxGivers),
                ("miniGameManager", MiniGames), ("tutorialsController", Tutorials), ("packingAreaController", Packing),
                ("blackMarketItemBox", LeftoversBox), ("brandsManager", Brands), ("bankController", Bank), ("lawFirmController", LawFirm),
                ("challengeManager", Challenges), ("calendar", Calendar), ("tablet", Tablet), ("gameOverScreen", MakeUI("GameOver", Canvas, false)),
                ("menu", PauseMenu), ("cat", Cat), ("shadow", PackingArea.transform.Find("Shadow").gameObject), ("winSceneController", Win),
                ("UiAnimator", Animated(uiAnimator, ("Win", 1f))), ("orders", Orders), ("canCountdown", true), ("orderPartsAmount", 1), ("minOrderAmount", 1),
                ("maxOrderAmount", 1), ("truckAreaController", Truck), ("cameraController", Camera), ("conveyorBelt", Belt),
                ("Curtain", Curtain), ("curtainCloseTime", 0.5f), ("bauhaus", Bauhaus), ("stationary", Stationary),
                ("mapController", MapControl), ("blackMarketGuys", System.Array.ConvertAll(BlackMarketGuys, guy => guy.gameObject)), ("generalBoxGiver", BoxGivers),
                ("moneyMultiplier", new[] { 1.5f, 1f, 1f }), ("clock", clock), ("defaultBaseTimer", 60f), ("baseTimeForPerOrder", 20f),
                ("HardTimeDecrease", 1f), ("HardTimeDecOften", 3), ("HardTimeDecCap", 10f), ("HardBatchIncreaseOften", 5),
                ("miniGameTip", Localized(miniGameTip, Configurator.ConfigType.UIText, 601)),
                ("wipTip", Localized(wipTip, Configurator.ConfigType.UIText, 601)), ("wishlistPanel", MakeUI("Wishlist", Canvas, false)),
                ("collectibleFiguresCollected", new List<bool> { false, false, false }));
        }
    }
}
