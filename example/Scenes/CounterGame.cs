// The host's part for the counter game (scenes 0-3: menu, day, shop, map): the build scenes, the
// objects every scene shares, the ScriptableObject tables and the catalogue, built in code as the
// scene files and assets would hold them.
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    /// <summary>Values the Inspector and the assets hold; a test changes them before a scene is built.</summary>
    public class CounterSettings
    {
        /// <summary>The day scene holds the tutorial instead of a day's work.</summary>
        public bool Tutorial;
        /// <summary>
        /// Difficulties() copies this into every DifficultyGenerator's NewDayTime, so all four
        /// difficulties get the same day length.
        /// </summary>
        public int DayLength = 30;
        /// <summary>
        /// Both flags are copied unchanged into all four difficulties that Difficulties() builds.
        /// </summary>
        public bool BasicMode = true, TrashPunishment = true;
        /// <summary>
        /// Each difficulty built by Difficulties() is assigned this array as its NewHumanTimes.
        /// </summary>
        public float[] NewHumanTimes = { 2, 3, 4 };
        /// <summary>
        /// StandbyTime goes to each difficulty's StandbyTime, and StartMoney goes to its
        /// NewDayAddingMoney.
        /// </summary>
        public float StandbyTime = 20, StartMoney = 200;
        /// <summary>
        /// Percent chances per free slot and tick. GameManager lets a thief come on a roll below
        /// ThiefPossibility + 1, so 0 still brings one in a hundred; -1 keeps him away unless asked for.
        /// </summary>
        public float ThiefPossibility = -1, BlackMarketeerPossibility, TroublePossibility, HomelessPossibility, SpecialHumanPossibility;
        public float SatisfactionMultiplier = 100, TipPossibility;
        /// <summary>
        /// SaveWith writes Satisfaction as the saved satisfaction. Difficulties() copies the three
        /// item values into the generators' satisfaction fields of the same names.
        /// </summary>
        public float Satisfaction = 0.5f, NoItemSatisfaction = 0.1f, FalseItemSatisfaction = 0.2f, TrueItemSatisfaction = -0.1f;
        /// <summary>
        /// CounterMapScene.Build reads all four values and hands them to MapManager under the same
        /// names when the map scene is built.
        /// </summary>
        public float HouseMoney = 100, HouseMoneyIncrease = 20, MaxHouseMoney = 300, DebtMoney = 5000;
    }

    /// <summary>The minigame a catalogue item may carry.</summary>
    public enum CounterMinigame { None, Bomb, Cleaning, Phone, Wallet, Signature, Suitcase }

    /// <summary>
    /// Holds the static state that the scene builders share: the Tuning they read while building,
    /// and the last built object of each scene kind.
    /// </summary>
    public static class CounterGame
    {
        /// <summary>
        /// The position in this array is the build index. Build dispatches on 0 to 3 in this same
        /// order, so reordering the array would make a load build the wrong scene.
        /// </summary>
        public static readonly string[] Scenes = { "MainMenu", "Day", "Shop", "Map" };
        /// <summary>The lost-and-found catalogue: eight kinds of things, then 32 plain souvenirs (ids 8 to 39).</summary>
        public static readonly (int id, string name, string category, int value, CounterMinigame game)[] Catalogue = Things();

        /// <summary>
        /// Each catalogue entry's id equals its position in the array. SaveWith looks items up as
        /// Catalogue[itemId], and ItemPrefabs stores prefab i at index i, so both rely on that.
        /// </summary>
        static (int, string, string, int, CounterMinigame)[] Things()
        {
            var list = new List<(int, string, string, int, CounterMinigame)>
            {
                (0, "Boarding Pass", "Boarding Pass", 20, CounterMinigame.Signature),
                (1, "Phone", "Electronic", 120, CounterMinigame.Phone),
                (2, "Wallet", "Personal", 60, CounterMinigame.Wallet),
                (3, "Suitcase", "Item", 80, CounterMinigame.Suitcase),
                (4, "Toolbox", "Item", 90, CounterMinigame.Bomb),
                (5, "Sunglasses", "Accesories", 40, CounterMinigame.Cleaning),
                (6, "Scarf", "Clothing", 30, CounterMinigame.None),
                (7, "Pills", "Pharmacy", 15, CounterMinigame.None),
            };
            // The loop adds ids 8 through 39, which is 32 souvenirs. Each value is 10 + id, so id
            // 8 is worth 18 and id 39 is worth 49.
            for (int id = 8; id < 40; id++) list.Add((id, "Souvenir " + id, "Item", 10 + id, CounterMinigame.None));
            return list.ToArray();
        }
        /// <summary>Tools of the three shops: id, name, value; the second of each is the upgrade of the first.</summary>
        public static readonly (int id, string name, int value)[][] ToolShops =
        {
            new[] { (1, "Lamp", 50), (2, "Better lamp", 120), (3, "Radio", 80) },
            new[] { (11, "Camera", 100), (12, "Alarm", 150) },
            new[] { (21, "Safe", 200), (22, "Scanner", 250) },
        };

        /// <summary>
        /// Install replaces this with a fresh default, so a change only counts if it is made after
        /// Install. Scenes read it when they are built, so the change must also come before Open.
        /// </summary>
        public static CounterSettings Tuning = new CounterSettings();
        /// <summary>
        /// Build overwrites this and the next three fields each time their scene loads. Until that
        /// happens, each field keeps pointing at the objects of the last build.
        /// </summary>
        public static CounterMenuScene Menu;
        public static CounterDayScene Day;
        public static CounterShopScene Shop;
        public static CounterMapScene Map;

        /// <summary>
        /// WriteSave and ReadSave both use this path, so a save written by one is the file the
        /// other reads.
        /// </summary>
        public static string SavePath => Path.Combine(Application.persistentDataPath, "save.dat");

        /// <summary>The build's four scenes; each load is answered by building that scene.</summary>
        public static void Install()
        {
            // Resets every earlier change to Tuning back to the defaults.
            Tuning = new CounterSettings();
            // The names are registered in array order, which gives them build indices 0 to 3.
            SceneManager.SetBuildScenes(Scenes);
            // Each call adds another handler that is never removed, so after two Install calls
            // every load runs Build twice.
            SceneManager.sceneLoaded += (scene, mode) => Build(scene.buildIndex);
            CounterAnimations.Install();
            CounterHand.Install();
        }

        /// <summary>Loads a scene (the first one, as pressing Play in it does) and runs its first frame.</summary>
        public static void Open(int index)
        {
            // The scene's objects are made by the sceneLoaded handler that Install adds, so Open
            // needs Install to have run first.
            SceneManager.LoadScene(index);
            UnityStandIn.Engine.Frame();
        }

        /// <summary>
        /// Indices outside 0 to 3 build nothing. The day scene takes Tuning.Tutorial as it stands
        /// when the load happens.
        /// </summary>
        static void Build(int index)
        {
            if (index == 0) Menu = CounterMenuScene.Build();
            else if (index == 1) Day = CounterDayScene.Build(Tuning.Tutorial);
            else if (index == 2) Shop = CounterShopScene.Build();
            else if (index == 3) Map = CounterMapScene.Build();
        }

        /// <summary>
        /// A save as GameManager.SaveGame leaves it after a day: these catalogue items on the table in a
        /// row (their minigames closed), the desk's objects at their places, 100 in the till.
        /// </summary>
        public static GameData SaveWith(params int[] itemIds)
        {
            // n sizes all six per-item arrays, so every index i below refers to the same item in
            // each of them.
            int n = itemIds.Length;
            // The six desk objects get fixed positions, and their rotations all stay at zero.
            var data = new GameData
            {
                Money = 100, Satisfaction = Tuning.Satisfaction,
                ObjectPositionsX = new float[] { 0, 0, -12, -14, -10, 8 }, ObjectPositionsY = new float[] { 0, -9, -6, -9, 0, -8 }, ObjectRotationsZ = new float[6],
                ItemIds = itemIds, ItemVariations = new int[n], MinigameSituations = new int[n], ItemPositionsX = new float[n], ItemPositionsY = new float[n], ItemRotationsZ = new float[n],
            };
            for (int i = 0; i < n; i++)
            {
                // Every item is saved with variation -1.
                data.ItemVariations[i] = -1;
                // An item with a minigame gets situation 0 and one without gets -1. For example, 4
                // (Toolbox, Bomb) gives 0 and 6 (Scarf) gives -1. An id outside 0 to 39 throws
                // here.
                data.MinigameSituations[i] = Catalogue[itemIds[i]].game == CounterMinigame.None ? -1 : 0;
                // Items sit in columns of eight, 3 apart from x = -10 to 11. For example, i = 9
                // gives -10 + 3 = -7.
                data.ItemPositionsX[i] = -10 + 3 * (i % 8);
                // Each new row of eight sits 2 lower, starting at y = -1. i = 9 lands in row 1, so
                // y = -3, and the ninth item (i = 8) starts that row at (-10, -3).
                data.ItemPositionsY[i] = -1 - 2 * (i / 8);
            }
            return data;
        }

        /// <summary>Continues from this save: the day scene loads it, as after the map's Yes or No (2: a tool was bought).</summary>
        public static void ContinueDay(GameData data, int loadGame = 1)
        {
            // The file and the LoadGame flag are both set before Open, so they already exist when
            // the day scene is built and loads the save.
            WriteSave(data);
            PlayerPrefs.SetInt("LoadGame", loadGame);
            Open(1);
        }

        /// <summary>Writes save.dat as SaveManager does.</summary>
        public static void WriteSave(GameData data) => File.WriteAllText(SavePath, JsonUtility.ToJson(data));
        /// <summary>
        /// File.ReadAllText throws if no save has been written yet.
        /// </summary>
        public static GameData ReadSave() => JsonUtility.FromJson<GameData>(File.ReadAllText(SavePath));

        // ---- what every scene holds --------------------------------------------------------

        /// <summary>The objects kept across scenes: the preferences, Steam, its achievements and its leaderboards.</summary>
        public static void BuildPersistent()
        {
            // Each object is created only while its static instance is still null. That lets every
            // scene build call this without making a second copy once an instance is set.
            if (Save.instance == null)
            {
                GameObject save = Make("Save");
                save.AddComponent<Save>();
                // Kept objects are activated straight away, unlike a scene's roots, which wait
                // until the scene builder has wired them.
                Activate(save);
            }
            if (SteamAchievementManager.Instance == null)
            {
                GameObject achievements = Make("SteamAchievementManager");
                achievements.AddComponent<SteamAchievementManager>();
                Activate(achievements);
            }
            if (SteamManager.s_instance == null)
            {
                GameObject steam = Make("SteamManager");
                steam.AddComponent<SteamManager>();
                // The leaderboards component sits on the same object as SteamManager.
                steam.AddComponent<SteamLeaderboards>();
                Activate(steam);
            }
        }

        /// <summary>What every scene of the counter game holds, built but not yet activated.</summary>
        public class Common
        {
            /// <summary>
            /// Top-level objects that the scene builder activates together once wiring is done. A
            /// builder that adds its own top-level object has to append it here, as the map scene
            /// does.
            /// </summary>
            public List<GameObject> Roots = new List<GameObject>();
            /// <summary>
            /// Scene builders put their UI under Canvas. PauseMenu starts inactive and is handed to
            /// PauseManager.
            /// </summary>
            public GameObject Canvas, PauseMenu;
            public LocalizeManager Tables;
        }

        /// <summary>Camera, event system, curtain, tooltip, floating texts, pause, save and the text tables.</summary>
        public static Common BuildCommon()
        {
            var common = new Common();
            // Kept objects come first, so they exist before any scene object is built.
            BuildPersistent();
            GameObject camera = Make("Main Camera");
            // The tag is what lets Camera.main find this camera.
            camera.tag = "MainCamera";
            // An orthographic size of 10 shows 20 world units vertically. Placed at z = -10, the
            // camera looks at the z = 0 plane where the scene objects sit.
            camera.AddComponent<Camera>().orthographicSize = 10;
            camera.transform.position = new Vector3(0, 0, -10);
            GameObject events = Make("EventSystem");
            events.AddComponent<EventSystem>();

            GameObject curtain = Make("Curtain");
            // The inner curtain object starts inactive under its parent.
            GameObject curtainObj = Make("CurtainObj", curtain, false);
            curtainObj.AddComponent<Animator>().runtimeAnimatorController = Clips(("Curtain Open", 1f), ("Curtain Close", 1f));
            // Each pair names a field of the component and the value it gets, as the Inspector
            // would hold it.
            Add<Curtain>(curtain, ("CurtainObj", curtainObj));

            // Because MakeUI gives the canvas a RectTransform, Text() creates UI text under it and
            // world text elsewhere.
            GameObject canvas = MakeUI("Canvas");
            canvas.AddComponent<Canvas>();
            GameObject tooltip = MakeUI("Tooltip Display", canvas);
            MakeUI("Back", tooltip).AddComponent<Image>();
            MakeUI("Text", tooltip).AddComponent<TextMeshProUGUI>();
            common.Canvas = canvas;
            common.PauseMenu = MakeUI("PauseMenu", canvas, false);

            GameObject manager = Make("Managers");
            // A template handed to PrintManager. It is not put in Roots, so it is never activated
            // with the scene.
            GameObject printed = Prefab("PrintedText");
            printed.AddComponent<TextMeshPro>();
            printed.AddComponent<PrintedText>();
            printed.AddComponent<AudioSource>();
            Add<Configurator>(printed, ("Type", Configurator.ConfigType.Text3d));
            Add<PrintManager>(manager, ("PrintedText", printed));
            Add<PauseManager>(manager, ("menu", common.PauseMenu));
            manager.AddComponent<SaveManager>();
            // The text tables sit on the same Managers object as the pause, print and save
            // managers.
            common.Tables = Tables(manager);
            common.Roots.AddRange(new[] { camera, events, curtain, canvas, manager });
            return common;
        }

        /// <summary>LocalizeManager's tables, filled as their sheets would fill them (English, with the ids the code asks for).</summary>
        public static LocalizeManager Tables(GameObject holder)
        {
            var translate = ScriptableObject.CreateInstance<TranslateConfigList>();
            translate.Translates = new List<TranslateConfig>();
            // Ids 40 to 42 are the lock messages that the map's shop buttons carry as UnlockMsg.
            foreach (var (id, text) in new[] { (9, "You ran out of money."), (10, "The customers had enough."), (11, "You were caught stealing."),
                (112, "The bomb went off."), (1113, "You left your family without money too long."), (15, "Not enough money!"), (34, "You were here today."),
                (134, "One tool a day."), (40, "Locked"), (41, "Locked: the guards don't know you yet."), (42, "Locked: the black market doesn't know you yet."), (45, "Page 1"), (46, "Page 2"), (47, "Page 3"),
                (48, "Page 4"), (49, "Page 5"), (50, "Page 6"), (51, "Page 7") })
                translate.Translates.Add(new TranslateConfig { Id = id, TranslationEn = text });
            var dialogues = ScriptableObject.CreateInstance<DialogueConfigList>();
            dialogues.Dialogues = new List<DialogueConfig>();
            foreach (var (id, text) in new[] { (100, "Hello, I lost my#!"), (101, "Have you seen my#?"), (102, "Someone found my#?"),
                (200, "Good day, counter keeper."), (201, "Strange people come by lately."), (202, "Keep your eyes open.") })
                dialogues.Dialogues.Add(new DialogueConfig { Id = id, DialogueEn = text });
            var notes = ScriptableObject.CreateInstance<NoteConfigList>();
            notes.Notes = new List<NoteConfig>();
            foreach (var (id, text) in new[] { (0, "The old station hides a key."), (1, "Trust the man in the grey coat."), (2, "Count the trucks.") })
                notes.Notes.Add(new NoteConfig { Id = id, NoteEn = text });
            var items = ScriptableObject.CreateInstance<ItemConfigList>();
            items.Items = new List<ItemConfig>();
            // Every catalogue item gets the same Rarity, 10. Value, category and name come
            // straight from the catalogue.
            foreach (var c in Catalogue) items.Items.Add(new ItemConfig { Id = c.id, Value = c.value, Rarity = 10, Category = c.category, NameEn = c.name });
            var tools = ScriptableObject.CreateInstance<ToolConfigList>();
            tools.Tools = new List<ToolConfig>();
            // Tools of all three shops go into one list in shop order: ids 1, 2, 3, 11, 12, 21,
            // 22.
            foreach (var shop in ToolShops)
                foreach (var t in shop) tools.Tools.Add(new ToolConfig { Id = t.id, Cost = t.value, NameEn = t.name });
            var shopTexts = ScriptableObject.CreateInstance<ShopTexts>();
            // The shop texts table is left empty.
            shopTexts.items = new List<ShopItemVariables>();
            return Add<LocalizeManager>(holder, ("TranslateConfigList", translate), ("DialogueConfigList", dialogues), ("NoteConfigList", notes),
                ("ItemConfigList", items), ("ToolConfigList", tools), ("shopItems", shopTexts));
        }

        /// <summary>An animator controller whose clips have these names and lengths.</summary>
        public static RuntimeAnimatorController Clips(params (string name, float length)[] clips)
        {
            var controller = new RuntimeAnimatorController();
            // Clips keep the order and lengths they were given. The controller gets only clips and
            // no states.
            controller.animationClips = System.Array.ConvertAll(clips, c => new AnimationClip(c.name, c.length));
            return controller;
        }

        /// <summary>
        /// A parent with a RectTransform gets UI text, any other parent gets world text. A
        /// Configurator is added only when a type is given.
        /// </summary>
        public static T Text<T>(GameObject parent, string name, Configurator.ConfigType? type = null) where T : TMP_Text
        {
            GameObject go = parent.GetComponent<RectTransform>() != null ? MakeUI(name, parent) : Make(name, parent);
            T text = go.AddComponent<T>();
            if (type != null) Add<Configurator>(go, ("Type", type.Value));
            return text;
        }

        /// <summary>
        /// Colliders are solid unless trigger is true.
        /// </summary>
        public static T Collider<T>(GameObject go, bool trigger = false) where T : Collider2D
        {
            T c = go.AddComponent<T>();
            c.isTrigger = trigger;
            return c;
        }

        /// <summary>A draggable body on the desk: sprite, box collider, rigidbody and its sound.</summary>
        public static GameObject Body(string name, GameObject parent = null)
        {
            // With no parent the body becomes a prefab template; with a parent it is made as a
            // child of that object.
            GameObject go = parent == null ? Prefab(name) : Make(name, parent);
            go.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(name);
            Collider<BoxCollider2D>(go);
            // Zero gravity keeps bodies lying where they are dropped on the desk instead of
            // falling.
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<AudioSource>();
            return go;
        }

        /// <summary>The catalogue's item prefabs, each with its minigame trigger and indicator.</summary>
        public static ItemCategorizer ItemPrefabs(Sticker stickers)
        {
            // Items[i] holds the prefab for catalogue entry i, which is also item id i.
            var categorizer = ScriptableObject.CreateInstance<ItemCategorizer>();
            categorizer.Items = new GameObject[Catalogue.Length];
            for (int i = 0; i < Catalogue.Length; i++)
            {
                var c = Catalogue[i];
                GameObject item = Body(c.name);
                // The circle trigger is added alongside the solid box collider that Body already
                // gave the item.
                item.AddComponent<CircleCollider2D>().isTrigger = true;
                Add<Configurator>(item, ("Type", Configurator.ConfigType.Item), ("Id", c.id));
                var component = Add<Item>(item, ("ItemId", c.id), ("ItemName", c.name), ("ItemCategory", c.category), ("ItemValue", (float)c.value),
                    ("Variations", new[] { Sprite.Blank(c.name + " red"), Sprite.Blank(c.name + " blue") }));
                // Every item gets an Indicator, but only a minigame trigger is handed it. Items
                // with no minigame keep one that nothing refers to.
                GameObject indicator = Make("Indicator", item);
                // The None case adds no trigger at all.
                switch (c.game)
                {
                    case CounterMinigame.Bomb: Add<BombMinigameTrigger>(item, ("IndicatorObject", indicator)); break;
                    case CounterMinigame.Cleaning: Add<CleaningMinigameTrigger>(item, ("Indicator", indicator)); break;
                    case CounterMinigame.Phone: Add<PhoneMinigameTrigger>(item, ("IndicatorObject", indicator)); break;
                    case CounterMinigame.Wallet: Add<WalletMinigameTrigger>(item, ("IndicatorObject", indicator)); break;
                    case CounterMinigame.Signature: Add<SignatureMinigameTrigger>(item, ("Indicator", indicator)); break;
                    case CounterMinigame.Suitcase:
                        // Suitcase items carry two stickers, each given the sprites, shadows and
                        // rarities of the album set passed in.
                        var tags = new Sticker[2];
                        for (int s = 0; s < tags.Length; s++)
                        {
                            GameObject tag = Make("Sticker" + s, item);
                            tag.AddComponent<SpriteRenderer>();
                            tags[s] = Add<Sticker>(tag, ("Sprites", stickers.Sprites), ("ShadowSprites", stickers.ShadowSprites), ("Rarities", stickers.Rarities));
                        }
                        // The trigger gets the two stickers in the order they were made, Sticker0
                        // first.
                        Add<SuitcaseMinigameTrigger>(item, ("Indicator", indicator), ("Stickers", tags));
                        break;
                }
                categorizer.Items[i] = item;
            }
            return categorizer;
        }

        /// <summary>The tool prefabs of one shop; the second tool is the upgrade of the first.</summary>
        public static ToolCategorizer ToolPrefabs(int shop)
        {
            var categorizer = ScriptableObject.CreateInstance<ToolCategorizer>();
            // shop must be 0, 1 or 2. Any other index throws.
            var list = ToolShops[shop];
            categorizer.Tools = new GameObject[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                GameObject tool = Body(list[i].name);
                Add<Configurator>(tool, ("Type", Configurator.ConfigType.Tool), ("Id", list[i].id));
                // Only the tool at index 1 gets an OldVersion: the Tool of index 0, which the
                // previous loop pass has already stored. Index 0, and Radio at index 2 in shop 0,
                // get null.
                Add<Tool>(tool, ("ToolId", list[i].id), ("ToolName", list[i].name), ("ToolDescription", list[i].name + " for the counter"),
                    ("ToolValue", (float)list[i].value), ("Ability", true),
                    ("OldVersion", i == 1 ? categorizer.Tools[0].GetComponent<Tool>() : null), ("WaitDay", 2f));
                categorizer.Tools[i] = tool;
            }
            return categorizer;
        }

        /// <summary>The album's sticker set: 84 stickers in seven pages of twelve, every twelfth one rare.</summary>
        public static Sticker Stickers(GameObject parent)
        {
            // 84 stickers are seven pages of twelve.
            var sprites = new Sprite[84];
            var shadows = new Sprite[84];
            var rarities = new int[84];
            for (int i = 0; i < 84; i++)
            {
                sprites[i] = Sprite.Blank("Sticker" + i);
                shadows[i] = Sprite.Blank("Shadow" + i);
                // Positions 0, 12, 24 and so on up to 72 get rarity 10, one per page; all others
                // get 100.
                rarities[i] = i % 12 == 0 ? 10 : 100;
            }
            GameObject go = Make("Sticker", parent);
            go.AddComponent<SpriteRenderer>();
            // ItemPrefabs reads the sprite, shadow and rarity sets from the Sticker returned here.
            return Add<Sticker>(go, ("Sprites", sprites), ("ShadowSprites", shadows), ("Rarities", rarities));
        }

        /// <summary>
        /// Builds four generators with ids 0 to 3 that differ only in id. Tuning is read when this
        /// is called, so later changes to it do not reach generators already built.
        /// </summary>
        public static DifficultyGenerator[] Difficulties()
        {
            CounterSettings s = Tuning;
            var list = new DifficultyGenerator[4];
            for (int i = 0; i < list.Length; i++)
            {
                var d = list[i] = ScriptableObject.CreateInstance<DifficultyGenerator>();
                d.id = i;
                d.BasicMode = s.BasicMode;
                d.TrashPunishment = s.TrashPunishment;
                d.NewDayTime = s.DayLength;
                d.NewDayAddingMoney = s.StartMoney;
                // These fixed values are the same for every difficulty and are not taken from
                // Tuning.
                d.MaxNonExistentItemAskCount = 3;
                d.NewHumanTimes = s.NewHumanTimes;
                d.TableItemSelectChance = 100;
                d.StandbyTime = s.StandbyTime;
                d.NoItemSatisfaction = s.NoItemSatisfaction;
                d.FalseItemSatisfaction = s.FalseItemSatisfaction;
                d.TrueItemSatisfaction = s.TrueItemSatisfaction;
                // Security and black-marketeer scores are +1 for a true item and -1 for a false
                // one.
                d.SecurityTrueItemScore = 1;
                d.SecurityFalseItemScore = -1;
                d.BlackMarketeerTrueItemScore = 1;
                d.BlackMarketeerFalseItemScore = -1;
                // The five visitor chances are copied from Tuning as they stand.
                d.ThiefPossibility = s.ThiefPossibility;
                d.BlackMarketeerPossibility = s.BlackMarketeerPossibility;
                d.TroublePossibility = s.TroublePossibility;
                d.HomelessPossibility = s.HomelessPossibility;
                d.SpecialHumanPossibility = s.SpecialHumanPossibility;
            }
            return list;
        }
    }
}
