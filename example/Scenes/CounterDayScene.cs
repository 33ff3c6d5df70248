// The host's part: the counter game's day scene (build index 1), built in code as the scene file
// would hold it: the desk and its objects, the customers' points, the incoming box and its trucks,
// the journal, the phone, the bags and the prefabs GameManager spawns.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using static Example.Host;
using static Example.CounterGame;

namespace Example
{
    /// <summary>
    /// Builds the counter game's day scene in code. It makes a Desk root plus Music, Minigames and
    /// GameManager roots alongside the common canvas and pause menu, and fills each component's
    /// fields through Add's name/value pairs. Buttons are hooked to Journal, GameManager, PauseMenu
    /// and, in the tutorial, TutorialManager methods. Prefabs made by the helpers (customers,
    /// thief, visitors, note, coin, truck) and the desk's points are handed to GameManager. All
    /// roots are activated together only after every object is wired. The instance members at the
    /// end (Table, Present, UnloadIncoming, CollectCoins) let scripted play drive the built scene.
    /// </summary>
    public class CounterDayScene
    {
        public GameManager Game;
        public Timer Timer;
        public Journal Journal;
        public Incoming Incoming;
        public Banknote Banknote;
        public Thermometer Thermometer;
        public StatisticManager Statistics;
        public StickerManager Stickers;
        public MinigameManagerLBFold Minigames;
        public TutorialManager Tutorial;
        public PauseMenu Pause;
        public SmartPhone Phone;
        /// <summary>
        /// Keyed by the key's label: "0" to "9", "call" and "cancel".
        /// </summary>
        public Dictionary<string, SmartPhoneButton> PhoneKeys = new Dictionary<string, SmartPhoneButton>();
        public Trash Trash;
        public TrashAnimator TrashLid;
        public StealBag StealBag;
        public CollectionBag CollectionBag;
        public GameObject SprayCan, NotePosition, GameOverScreen, SpecialNotePanel;
        public Spray Spray;
        public SpeakerHuman Speaker;
        public Button EndDayButton, CloseJournalButton, TryAgainButton, MenuButton, CloseNoteButton, OkButton, PauseMenuButton, StatisticTab, StickerTab;
        /// <summary>
        /// RadioButtons has one button per music clip, and PageButtons has one per album page
        /// (seven).
        /// </summary>
        public Button[] RadioButtons, PageButtons;
        public TextMeshProUGUI GameOverReason, ScoreText, SpecialNoteText;
        public MusicManager Music;

        /// <summary>
        /// With tutorial set, the phone and collection box start inactive, and a TutorialManager
        /// with scripted items and customers is built before activation.
        /// </summary>
        public static CounterDayScene Build(bool tutorial = false)
        {
            var s = new CounterDayScene();
            // Tuning is read once; its Satisfaction seeds both the thermometer's fill and
            // GameManager's starting satisfaction, so the two agree at the start.
            CounterSettings settings = Tuning;
            Common common = BuildCommon();
            List<GameObject> roots = common.Roots;
            GameObject canvas = common.Canvas;
            GameObject desk = Make("Desk");
            roots.Add(desk);

            // The album made here is used twice: ItemPrefabs receives it, and BuildAlbum's
            // StickerManager receives it.
            Sticker album = Stickers(desk);
            ItemCategorizer catalogue = ItemPrefabs(album);
            var security = ScriptableObject.CreateInstance<ItemCategorizer>();
            // The security categorizer holds only catalogue item 4, and the black-market one holds
            // only item 3. Both are passed to GameManager below.
            security.Items = new[] { catalogue.Items[4] };
            var blackMarket = ScriptableObject.CreateInstance<ItemCategorizer>();
            blackMarket.Items = new[] { catalogue.Items[3] };

            // The customers' points behind the counter, a barrier in front of each, the incoming box.
            var humanPoints = new GameObject[3];
            var barriers = new Barrier[3];
            // Customer points sit at x = -6, 0 and 6 with y = 6, and each barrier sits at the same
            // x with y = 3. For example, i = 2 gives a point at (6, 6) and a barrier at (6, 3).
            for (int i = 0; i < 3; i++)
            {
                humanPoints[i] = Make("HumanPoint" + i, desk);
                humanPoints[i].transform.position = new Vector3(-6 + 6 * i, 6, 0);
                GameObject barrier = Make("Barrier" + i, desk);
                barrier.transform.position = new Vector3(-6 + 6 * i, 3, 0);
                Collider<BoxCollider2D>(barrier);
                barriers[i] = Add<Barrier>(barrier, ("GeneralMovement", true), ("Note", true));
            }
            GameObject incoming = Make("Incoming", desk);
            incoming.transform.position = new Vector3(12, -6, 0);
            // The incoming box is a 7 by 3 trigger centred at (12, -6).
            Collider<BoxCollider2D>(incoming, true).size = new Vector2(7, 3);
            incoming.AddComponent<AudioSource>();
            Make("Belt", incoming).AddComponent<AudioSource>();
            incoming.AddComponent<Spine.Unity.SkeletonAnimation>();
            // Items starts empty; deliveries fill it, and UnloadIncoming empties it onto the
            // table.
            s.Incoming = Add<Incoming>(incoming, ("Items", new List<Item>()));
            var incomingPoints = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                incomingPoints[i] = Make("IncomingPoint" + i, desk);
                // Incoming points lie at x = 10, 12 and 14 on the box's line, y = -6.
                incomingPoints[i].transform.position = new Vector3(10 + 2 * i, -6, 0);
            }
            s.NotePosition = Make("NotePosition", desk);
            s.NotePosition.transform.position = new Vector3(-8, -2, 0);
            GameObject moneyPos = Make("MoneyPos", desk);
            moneyPos.transform.position = new Vector3(-12, -3, 0);

            // The desk's objects whose places the save keeps: timer, banknote, thermometer, spray, journal.
            GameObject timer = Make("Timer", desk);
            timer.transform.position = new Vector3(0, -9, 0);
            Make("Bell", timer).AddComponent<AudioSource>();
            Make("Clock", timer).AddComponent<TextMeshPro>();
            s.Timer = timer.AddComponent<Timer>();
            GameObject banknote = Make("Banknote", desk);
            banknote.transform.position = new Vector3(-12, -6, 0);
            // The banknote's amount text is an "Amount" child of the banknote.
            s.Banknote = Add<Banknote>(banknote, ("Text", Text<TextMeshPro>(banknote, "Amount")));
            GameObject thermometer = Make("Thermometer", desk);
            thermometer.transform.position = new Vector3(-14, -9, 0);
            GameObject bar = Make("Bar", thermometer);
            Image fill = bar.AddComponent<Image>();
            // The bar starts filled to the tuned satisfaction, which ranges over
            // Image.fillAmount's 0 to 1.
            fill.fillAmount = settings.Satisfaction;
            s.Thermometer = Add<Thermometer>(thermometer, ("Canvas", bar.AddComponent<Canvas>()), ("Slider", fill));
            s.SprayCan = Body("SprayCan", desk);
            s.SprayCan.transform.position = new Vector3(-10, 0, 0);
            Add<GeneralMovement>(s.SprayCan);
            GameObject spray = Make("Spray", s.SprayCan);
            spray.AddComponent<AudioSource>();
            Collider<BoxCollider2D>(spray, true);
            // The mist object starts inactive and is handed to Spray as its SprayAnimator.
            s.Spray = Add<Spray>(spray, ("SprayAnimator", Make("Mist", spray, false)));

            // The journal: statistics, the sticker album with its seven pages, their tabs and the end-of-day button.
            GameObject journal = Body("Journal", desk);
            journal.transform.position = new Vector3(8, -8, 0);
            Make("Page", journal).AddComponent<AudioSource>();
            Add<GeneralMovement>(journal);
            // The journal panel starts hidden. Within it the statistics page shows and the sticker
            // page does not, and the EndDay button starts inactive. Journal receives all of these.
            GameObject panel = MakeUI("JournalPanel", canvas, false);
            GameObject statisticPanel = MakeUI("StatisticPanel", panel);
            GameObject stickerPanel = MakeUI("StickerPanel", panel, false);
            s.EndDayButton = MakeUI("EndDay", panel, false).AddComponent<Button>();
            s.CloseJournalButton = MakeUI("Close", panel).AddComponent<Button>();
            s.Journal = Add<Journal>(journal, ("Mark", Make("Mark", journal, false)), ("JournalPanel", panel), ("StatisticPanel", statisticPanel),
                ("StickerPanel", stickerPanel), ("EndDayButton", s.EndDayButton.gameObject),
                ("Sounds", new[] { AudioClip.Blank("Open", 0.3f), AudioClip.Blank("Close", 0.3f) }));
            // The journal's buttons call straight into Journal: EndDay, CloseJournal,
            // OpenStatistic and OpenSticker.
            s.EndDayButton.onClick.AddListener(s.Journal.EndDay);
            s.CloseJournalButton.onClick.AddListener(s.Journal.CloseJournal);
            s.StatisticTab = MakeUI("StatisticTab", panel).AddComponent<Button>();
            s.StatisticTab.onClick.AddListener(s.Journal.OpenStatistic);
            s.StickerTab = MakeUI("StickerTab", panel).AddComponent<Button>();
            s.StickerTab.onClick.AddListener(s.Journal.OpenSticker);
            s.PageButtons = new Button[7];
            for (int i = 0; i < s.PageButtons.Length; i++)
            {
                // Copying i into page gives each lambda its own index. Capturing the loop variable
                // would make every page button open page 7.
                int page = i;
                s.PageButtons[i] = MakeUI("Page" + i, stickerPanel).AddComponent<Button>();
                s.PageButtons[i].onClick.AddListener(() => s.Journal.OpenPage(page));
            }
            var texts = new TextMeshProUGUI[15];
            // The fifteen texts Stat0 to Stat14 map to the statistic fields in order. For example,
            // Stat0 is the total score, Stat4 is TItemText (right items) and Stat5 is FItemText
            // (wrong items).
            for (int i = 0; i < texts.Length; i++) texts[i] = Text<TextMeshProUGUI>(statisticPanel, "Stat" + i);
            s.Statistics = Add<StatisticManager>(journal, ("TotalScoreText", texts[0]), ("MnyErnText", texts[1]), ("CstmrCntText", texts[2]),
                ("PhoneNumCntText", texts[3]), ("TItemText", texts[4]), ("FItemText", texts[5]), ("SteItemText", texts[6]), ("DelItemText", texts[7]),
                ("TrshItemText", texts[8]), ("SecurityText", texts[9]), ("BlackMarketText", texts[10]), ("DelItemMonText", texts[11]),
                ("TrshItemMonText", texts[12]), ("FalseItemMonText", texts[13]), ("ThiefStolenMonText", texts[14]));
            s.Stickers = BuildAlbum(journal, stickerPanel, album);

            // Game over, the special note and the radio.
            s.GameOverScreen = MakeUI("GameOver", canvas, false);
            // The game-over reason and the special note get Configurator types, Text and
            // SpecialNote, unlike the plain score text.
            s.GameOverReason = Text<TextMeshProUGUI>(s.GameOverScreen, "Reason", Configurator.ConfigType.Text);
            s.ScoreText = Text<TextMeshProUGUI>(s.GameOverScreen, "Score");
            s.TryAgainButton = MakeUI("TryAgain", s.GameOverScreen).AddComponent<Button>();
            s.MenuButton = MakeUI("Menu", s.GameOverScreen).AddComponent<Button>();
            s.SpecialNotePanel = MakeUI("SpecialNotePanel", canvas, false);
            s.SpecialNoteText = Text<TextMeshProUGUI>(s.SpecialNotePanel, "Note", Configurator.ConfigType.SpecialNote);
            s.CloseNoteButton = MakeUI("Close", s.SpecialNotePanel).AddComponent<Button>();
            GameObject music = Make("Music");
            roots.Add(music);
            GameObject ambient = Make("Ambient", music);
            ambient.AddComponent<AudioSource>();
            s.Music = Add<MusicManager>(music, ("player", music.AddComponent<AudioSource>()), ("mapAmbient", ambient),
                ("workMusics", new[] { AudioClip.Blank("Work0", 90), AudioClip.Blank("Work1", 90) }), ("overWorldMusics", new[] { AudioClip.Blank("World", 90) }));
            var musicClips = new[] { AudioClip.Blank("Jazz", 120), AudioClip.Blank("Rock", 120), AudioClip.Blank("Calm", 120) };
            GameObject radio = MakeUI("Radio", canvas);
            s.RadioButtons = new Button[musicClips.Length];
            // Station i plays musicClips[i]; the listeners added after GameManager exists call
            // ChangeSound(i).
            for (int i = 0; i < musicClips.Length; i++) s.RadioButtons[i] = MakeUI("Station" + i, radio).AddComponent<Button>();

            // The phone, the trash can, the steal bag and the collection bag.
            GameObject phone = Make("SmartPhone", desk, !tutorial);
            phone.transform.position = new Vector3(10, 8, 0);
            phone.AddComponent<Animator>();
            Collider<BoxCollider2D>(phone);
            s.Phone = Add<SmartPhone>(phone, ("Text", Text<TextMeshPro>(phone, "Screen")), ("Tutorial", tutorial));
            // Twelve keys, each a child of the phone with its own collider and sound, whose text
            // field is its label.
            foreach (string key in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "call", "cancel" })
            {
                GameObject button = Make("Key " + key, phone);
                button.AddComponent<AudioSource>();
                Collider<BoxCollider2D>(button);
                s.PhoneKeys[key] = Add<SmartPhoneButton>(button, ("text", key));
            }
            GameObject trash = Make("Trash", desk);
            trash.transform.position = new Vector3(14, 2, 0);
            trash.AddComponent<Animator>();
            trash.AddComponent<AudioSource>();
            Collider<BoxCollider2D>(trash, true);
            GameObject lid = Make("Lid", trash);
            // Trash's second audio source lives on the lid. The lid's 3 by 3 trigger carries
            // TrashAnimator, which points back to the trash.
            s.Trash = Add<Trash>(trash, ("OtherAudioSource", lid.AddComponent<AudioSource>()));
            Collider<BoxCollider2D>(lid, true).size = new Vector2(3, 3);
            s.TrashLid = Add<TrashAnimator>(lid, ("Trash", trash), ("TrashLidAnimator", lid.AddComponent<Animator>()));
            GameObject stealBag = Make("StealBag", desk);
            stealBag.transform.position = new Vector3(-14, 2, 0);
            // The steal bag's animator gets two one-second clips, BagClose and BagOpen.
            stealBag.AddComponent<Animator>().runtimeAnimatorController = Clips(("BagClose", 1f), ("BagOpen", 1f));
            stealBag.AddComponent<AudioSource>();
            Collider<BoxCollider2D>(stealBag, true);
            s.StealBag = stealBag.AddComponent<StealBag>();
            // In the tutorial the whole collection box block starts inactive; GameManager receives
            // the block, and the tutorial manager receives it as Box.
            GameObject block = Make("CollectionBoxBlock", desk, !tutorial);
            GameObject bag = Make("CollectionBag", block);
            bag.transform.position = new Vector3(-14, 6, 0);
            bag.AddComponent<Animator>();
            bag.AddComponent<AudioSource>();
            Collider<BoxCollider2D>(bag, true);
            GameObject inside = Make("Inside", bag);
            GameObject holder = Make("Holder", inside);
            Collider<BoxCollider2D>(holder, true);
            // The holder inside the bag is the main collection barrier, starting with an empty
            // item list.
            Add<CollectionBarrier>(holder, ("Main", true), ("List", new List<Item>()));
            s.CollectionBag = Add<CollectionBag>(bag, ("Items", new List<int>()), ("ItemTransforms", new List<Transform>()));

            // The minigame panel and the game's manager.
            GameObject minigames = Make("Minigames");
            roots.Add(minigames);
            GameObject area = Make("MinigameArea", minigames);
            area.transform.position = new Vector3(0, 0, -5);
            // The minigame prefabs come from CounterMinigames, and their panel starts hidden on
            // the canvas.
            s.Minigames = Add<MinigameManagerLBFold>(minigames, ("MinigameArea", area), ("Panel", MakeUI("MinigamePanel", canvas, false)),
                ("MinigameObjects", CounterMinigames.Prefabs()));
            s.Pause = Add<PauseMenu>(minigames, ("Menu", common.PauseMenu), ("Scene", 0));
            s.PauseMenuButton = MakeUI("BackToMenu", common.PauseMenu).AddComponent<Button>();
            // The pause menu's BackToMenu button is created here and calls PauseMenu.BackToMenu.
            s.PauseMenuButton.onClick.AddListener(s.Pause.BackToMenu);

            GameObject manager = Make("GameManager");
            roots.Add(manager);
            // GameManager gets three customer slots. Per-slot state starts empty: IsHumans all
            // false, and TargetItems and CallingHumanIds at -1 for each of the three slots. Every
            // list it fills during the day starts as a fresh empty list. The desk points, barriers
            // and prefabs built above are passed in by name.
            s.Game = Add<GameManager>(manager, ("Tutorial", tutorial), ("MaxHumanCount", 3), ("HumanCount", 3), ("Satisfaction", settings.Satisfaction),
                ("TipPossibility", settings.TipPossibility), ("SatisfactionMultiplier", settings.SatisfactionMultiplier), ("MoneyMultiplier", 100f), ("WaitMultiplier", 1f),
                ("ItemConfigList", common.Tables.ItemConfigList),
                ("Categorizer", catalogue), ("SecurityItemCategorizer", security), ("BlackMarketItemCategorizer", blackMarket),
                ("AvmCategorizer", ToolPrefabs(0)), ("SecurityCategorizer", ToolPrefabs(1)), ("BlackMarketCategorizer", ToolPrefabs(2)),
                ("HumanGenerator", Customers()), ("DifficultyGenerators", Difficulties()),
                ("ThiefPrefab", Thief()), ("BlackMarketeerPrefab", Visitor<BlackMarketeer>("BlackMarketeer")), ("TroublePrefab", Trouble(catalogue)),
                ("HomelessPrefab", Homeless()), ("NoteObject", NotePrefab()), ("PayMoneyObject", Coin()), ("MoneyPos", moneyPos),
                ("GameOverScreen", s.GameOverScreen), ("TruckObj", TruckPrefab()), ("CollectionBoxBlock", block),
                ("SpecialNotePanel", s.SpecialNotePanel), ("GameOverReason", s.GameOverReason), ("SpecialNoteText", s.SpecialNoteText),
                ("ScoreText", s.ScoreText), ("HumanPoints", humanPoints), ("IncomingPoints", incomingPoints), ("Barriers", barriers),
                ("MusicClips", musicClips), ("IsHumans", new bool[3]), ("HumanPhoneNumbers", new List<string>()), ("ItemsOnIncoming", new List<int>()),
                ("HumanOrders", new List<int>()), ("HumanMessageIndex", new List<int>()), ("HumanItemIndex", new List<int>()),
                ("HumanSpriteIndex", new List<int>()), ("HumanSoundIndex", new List<int>()), ("ItemsOnTable", new List<Item>()),
                ("TargetItems", new List<int> { -1, -1, -1 }), ("SummonedHumans", new List<GameObject>()), ("CalledHumanNumbers", new List<string>()),
                ("CallingHumanIds", new[] { -1, -1, -1 }));
            GameManager game = s.Game;
            s.TryAgainButton.onClick.AddListener(game.TryAgain);
            s.MenuButton.onClick.AddListener(game.BackToMenu);
            s.CloseNoteButton.onClick.AddListener(game.CloseSpecialNote);
            for (int i = 0; i < s.RadioButtons.Length; i++)
            {
                // Copied per button so each radio button calls ChangeSound with its own station
                // index.
                int station = i;
                s.RadioButtons[i].onClick.AddListener(() => game.ChangeSound(station));
            }

            // The speaking visitor arrives at the day's start; his button takes him through his lines.
            GameObject speaker = Make("Speaker", desk);
            speaker.transform.position = new Vector3(0, 6, 0);
            speaker.AddComponent<Animator>();
            GameObject bubble = Make("Bubble", speaker);
            GameObject line = Make("Line", bubble);
            line.AddComponent<TextMeshPro>();
            GameObject speakerCanvas = Make("Canvas", speaker);
            GameObject next = Make("Next", speakerCanvas);
            Collider<BoxCollider2D>(next);
            // The speaker's Next button uses HumanButton Id 2. Customers' box buttons use Id 1,
            // and tutorial customers use Id 3.
            Add<HumanButton>(next, ("Id", 2));
            // The speaker's lines are Dialogue texts with ids 200, 201 and 202.
            s.Speaker = Add<SpeakerHuman>(speaker, ("TextBox", Add<Configurator>(line, ("Type", Configurator.ConfigType.Dialogue))), ("Dialogues", new[] { 200, 201, 202 }));

            // The tutorial is built before Activate, so its objects under the desk become active
            // with everything else.
            if (tutorial) s.Tutorial = BuildTutorial(s, common, desk, catalogue);
            Activate(roots.ToArray());
            return s;
        }

        /// <summary>
        /// Builds twelve sticker slots and twelve stat rows under one content object. Each stat row
        /// holds an icon, a Count text and three star images. The StickerManager is added to the
        /// journal object, with the album, name and progress texts, and seven album sprites.
        /// </summary>
        static StickerManager BuildAlbum(GameObject holder, GameObject panel, Sticker album)
        {
            GameObject content = MakeUI("Content", panel);
            var slots = new GameObject[12];
            var stats = new GameObject[12];
            for (int i = 0; i < 12; i++)
            {
                slots[i] = MakeUI("Slot" + i, content);
                slots[i].AddComponent<Image>();
                stats[i] = MakeUI("Stat" + i, content);
                stats[i].AddComponent<Image>();
                MakeUI("Icon", stats[i]).AddComponent<Image>();
                Text<TextMeshProUGUI>(stats[i], "Count");
                GameObject stars = MakeUI("Stars", stats[i]);
                for (int j = 0; j < 3; j++) MakeUI("Star" + j, stars).AddComponent<Image>();
            }
            var others = new Sprite[7];
            for (int i = 0; i < others.Length; i++) others[i] = Sprite.Blank("Album" + i);
            return Add<StickerManager>(holder, ("Stckr", album), ("NameText", Text<TextMeshProUGUI>(panel, "Name", Configurator.ConfigType.Text)),
                ("ProgressText", Text<TextMeshProUGUI>(panel, "Progress")), ("Content", content), ("Stickers", slots), ("Stats", stats), ("OtherSprites", others));
        }

        /// <summary>
        /// The customer generator offers message ids 100 to 102, twenty-two sprites, and two male
        /// and two female greeting clips. Its prefab is a visitor body plus the Human component.
        /// </summary>
        static HumanGenerator Customers()
        {
            var generator = ScriptableObject.CreateInstance<HumanGenerator>();
            generator.Messages = new[] { 100, 101, 102 };
            generator.Sprites = new Sprite[22];
            for (int i = 0; i < generator.Sprites.Length; i++) generator.Sprites[i] = Sprite.Blank("Customer" + i);
            generator.MaleSounds = new[] { AudioClip.Blank("Hey", 1), AudioClip.Blank("Hello", 1) };
            generator.FemaleSound = new[] { AudioClip.Blank("Hi", 1), AudioClip.Blank("Excuse me", 1) };

            GameObject human = VisitorBody("Human");
            Add<Configurator>(human, ("Type", Configurator.ConfigType.HumanMessage));
            GameObject canvas = Make("Canvas", human);
            canvas.AddComponent<Canvas>();
            GameObject boxButton = Make("BoxButton", canvas);
            Collider<BoxCollider2D>(boxButton);
            // The box button carries its own note prefab and HumanButton Id 1.
            Add<HumanButton>(boxButton, ("Id", 1), ("Note", NotePrefab()));
            // These lookups rely on VisitorBody naming its children "MessageBox" and
            // "Patience/Fill"; renaming either there breaks every visitor.
            GameObject message = human.transform.Find("MessageBox").gameObject;
            // MessageText starts inactive inside the message box, which itself starts inactive.
            GameObject text = Make("MessageText", message, false);
            Add<Human>(human, ("Canvas", canvas), ("MessageBox", message), ("BoxButton", boxButton), ("HappyEmo", Emoji("Happy")), ("AngryEmo", Emoji("Angry")),
                ("MessageText", text.AddComponent<TextMeshPro>()), ("Slider", human.transform.Find("Patience/Fill").GetComponent<Image>()));
            generator.HumanPrefab = human;
            return generator;
        }

        /// <summary>A visitor's body: sprite, trigger collider, animator, voice, speech bubble and patience bar.</summary>
        static GameObject VisitorBody(string name)
        {
            GameObject go = Prefab(name);
            go.AddComponent<SpriteRenderer>();
            Collider<BoxCollider2D>(go, true).size = new Vector2(3, 4);
            // Gravity is zeroed so visitors keep their place rather than falling.
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            Make("MessageBox", go, false).AddComponent<SpriteRenderer>();
            GameObject patience = Make("Patience", go);
            Make("Fill", patience).AddComponent<Image>();
            return go;
        }

        /// <summary>
        /// Visitors of any ItemCollecter type share the tuned StandbyTime and wire their patience
        /// bar and message box from the body's children.
        /// </summary>
        static GameObject Visitor<T>(string name) where T : ItemCollecter
        {
            GameObject go = VisitorBody(name);
            Add<T>(go, ("StandbyTime", Tuning.StandbyTime), ("Slider", go.transform.Find("Patience/Fill").GetComponent<Image>()),
                ("MessageBox", go.transform.Find("MessageBox").gameObject));
            return go;
        }

        static GameObject Thief()
        {
            GameObject go = VisitorBody("Thief");
            // The thief's fields are set directly: StealingMoneyPercent 10, SprayDamage 2 and
            // HandDamage 0.5.
            Add<Thief>(go, ("StealingMoneyPercent", 10f), ("SprayDamage", 2f), ("HandDamage", 0.5f),
                ("Slider", go.transform.Find("Patience/Fill").GetComponent<Image>()), ("MessageBox", go.transform.Find("MessageBox").gameObject));
            return go;
        }

        static GameObject Trouble(ItemCategorizer catalogue)
        {
            GameObject go = Visitor<Trouble>("Trouble");
            // The troublemaker likes only catalogue item 6, the item the tutorial's first customer
            // also wants.
            Set(go.GetComponent<Trouble>(), "LikedItems", new[] { catalogue.Items[6].GetComponent<Item>() });
            Set(go.GetComponent<Trouble>(), "MaxItemForce", 300f);
            return go;
        }

        static GameObject Homeless()
        {
            GameObject go = Visitor<HomelessMan>("Homeless");
            // The homeless visitor carries its own special-note prefab, which moves as a note.
            GameObject note = Body("SpecialNote");
            Add<GeneralMovement>(note, ("IsNote", true));
            note.AddComponent<SpecialNote>();
            Set(go.GetComponent<HomelessMan>(), "SpecialNoteObj", note);
            return go;
        }

        static GameObject Emoji(string name)
        {
            GameObject go = Prefab(name);
            go.AddComponent<AudioSource>();
            // Each emoji gets one male and one female clip, named after it, e.g. "Happy he" and
            // "Happy she".
            return Add<Emoji>(go, ("Speed", 1f), ("MaleClips", new[] { AudioClip.Blank(name + " he", 1) }),
                ("FemaleClips", new[] { AudioClip.Blank(name + " she", 1) })).gameObject;
        }

        static GameObject NotePrefab()
        {
            GameObject note = Body("Note");
            // Notes move as notes and can be thrown in the trash. Their Configurator type is Note,
            // and their number shows on a "Number" text child.
            Add<GeneralMovement>(note, ("IsNote", true), ("Trashable", true));
            Add<Configurator>(note, ("Type", Configurator.ConfigType.Note));
            note.AddComponent<NameTag>();
            Make("Number", note).AddComponent<TextMeshPro>();
            note.AddComponent<Note>();
            return note;
        }

        static GameObject Coin()
        {
            GameObject coin = Prefab("PayMoney");
            coin.AddComponent<SpriteRenderer>();
            Collider<BoxCollider2D>(coin);
            // Coins show their amount on an "Amount" text child and move at Speed 40.
            return Add<PayMoney>(coin, ("Text", Text<TextMeshPro>(coin, "Amount")), ("Speed", 40f)).gameObject;
        }

        static GameObject TruckPrefab()
        {
            GameObject truck = Prefab("Truck");
            // Trucks get three one-second animation clips, Truck0 to Truck2.
            truck.AddComponent<Animator>().runtimeAnimatorController = Clips(("Truck0", 1), ("Truck1", 1), ("Truck2", 1));
            return truck.AddComponent<Truck>().gameObject;
        }

        static TutorialManager BuildTutorial(CounterDayScene s, Common common, GameObject desk, ItemCategorizer catalogue)
        {
            var list = ScriptableObject.CreateInstance<TutorialConfigList>();
            list.Tutorials = new List<TutorialConfig>();
            for (int i = 0; i < 24; i++) list.Tutorials.Add(new TutorialConfig { TitleEn = "Step " + i, DescriptionEn = "Tutorial step " + i });
            // Twenty-four tutorial steps replace the common tables' tutorial list, before the
            // manager reads it.
            common.Tables.TutorialConfigList = list;
            GameObject tutorial = Make("Tutorial", desk);
            GameObject bubble = Make("Bubble", tutorial, false);
            GameObject text = Make("Text", bubble);
            text.AddComponent<TextMeshPro>();
            s.OkButton = MakeUI("Ok", common.Canvas).AddComponent<Button>();
            GameObject guard = Make("Security", tutorial, false);
            guard.AddComponent<Animator>();
            // Sunglasses to clean, a scarf and pills come first; a suitcase and a souvenir after the phone call.
            GameObject items = Make("Items", tutorial, false);
            GameObject items2 = Make("Items2", tutorial, false);
            int[] ids = { 5, 6, 7, 3, 8 };
            for (int i = 0; i < ids.Length; i++)
            {
                // Catalogue items 5, 6 and 7 go to the first group and items 3 and 8 to the
                // second. Positions are x = 10 + 2 × (i mod 3), so i = 3 lands at x = 10 and i = 4
                // at x = 12, on the incoming box's line.
                GameObject item = Object.Instantiate(catalogue.Items[ids[i]], (i < 3 ? items : items2).transform);
                item.transform.position = new Vector3(10 + 2 * (i % 3), -6, 0);
            }
            // The first customer wants the scarf; the second leaves the tutorial's number and comes
            // back as the third for the souvenir. The phone and the collection box wait for their steps.
            var humans = new GameObject[3];
            for (int i = 0; i < humans.Length; i++)
            {
                // Three inactive customers stand on the desk's three points. The first wants
                // catalogue item 6 and the others item 8, with message ids 100 to 102. Only the
                // second shows its box button, with Id 3.
                humans[i] = Object.Instantiate(s.Game.HumanGenerator.HumanPrefab, s.Game.HumanPoints[i].transform.position, Quaternion.identity, tutorial.transform);
                humans[i].SetActive(false);
                Human human = humans[i].GetComponent<Human>();
                human.Order = i;
                human.TargetItem = catalogue.Items[i == 0 ? 6 : 8].GetComponent<Item>();
                human.GetComponent<Configurator>().Id = 100 + i;
                human.BoxButton.GetComponent<HumanButton>().Id = 3;
                human.BoxButton.SetActive(i == 1);
            }
            // The tutorial thief starts inactive on the middle customer point.
            GameObject thief = Object.Instantiate(s.Game.ThiefPrefab, s.Game.HumanPoints[1].transform.position, Quaternion.identity, tutorial.transform);
            thief.SetActive(false);
            GameObject marketeer = Make("Marketeer", tutorial, false);
            marketeer.AddComponent<Animator>();
            var manager = Add<TutorialManager>(tutorial, ("Active", true), ("Bubble", bubble), ("OkButton", s.OkButton.gameObject),
                ("Text", Add<Configurator>(text, ("Type", Configurator.ConfigType.TutorialDescription))), ("Security", guard), ("Marketeer", marketeer),
                ("Items", items), ("Items2", items2), ("HumanObj", humans[0]), ("HumanObj2", humans[1]), ("HumanObj3", humans[2]),
                ("Phone", s.Phone.gameObject), ("Thief", thief), ("CleaningTrigger", items.transform.GetChild(0).gameObject),
                ("StickerTrigger", items2.transform.GetChild(0).gameObject), ("JournalObj", s.Journal.gameObject), ("Box", s.CollectionBag.transform.parent.gameObject));
            // Each press of Ok advances the tutorial through StepControl.
            s.OkButton.onClick.AddListener(manager.StepControl);
            return manager;
        }

        // ---- what a player does at the desk -----------------------------------------------------

        /// <summary>Items on the table, the incoming box's items and the customers present.</summary>
        public List<Item> Table => Game.ItemsOnTable;
        /// <summary>
        /// Finds every Human component on the desk at the moment of the call, whatever its slot.
        /// </summary>
        public static Human[] Present() => Object.FindObjectsOfType<Human>();

        /// <summary>Takes every item out of the incoming box onto the table, as a player drags them out.</summary>
        public void UnloadIncoming()
        {
            // The loop runs over a copy, so it is unaffected if Part changes Incoming.Items while
            // the items are moved.
            foreach (Item item in Incoming.Items.ToArray())
            {
                // Items are laid out in rows of eight, three rows deep. Column Count mod 8 gives x
                // = -10 + 3 × column, and row Count / 8 mod 3 gives y = -1 - 2 × row. For example,
                // 9 items on the table put the next one at (-7, -3), and 24 wrap back to y = -1.
                CounterHand.Drag(item, new Vector3(-10 + 3 * (Table.Count % 8), -1 - 2 * (Table.Count / 8 % 3), 0));
                CounterHand.Part(item, Incoming);
            }
        }

        /// <summary>Collects every coin on the desk into the banknote.</summary>
        public static void CollectCoins()
        {
            foreach (PayMoney coin in Object.FindObjectsOfType<PayMoney>()) coin.gameObject.SendMessage("OnMouseDown");
            // One second of engine time passes after the coins are clicked, before the call
            // returns.
            Engine.Seconds(1);
        }
    }
}
