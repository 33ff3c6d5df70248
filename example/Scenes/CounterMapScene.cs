// The host's part: the counter game's map between days (build index 3), built in code as the scene
// file would hold it: the house, the three shops, the debt office and the panels MapManager opens.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;
using static Example.CounterGame;

namespace Example
{
    /// <summary>
    /// Holds the map's manager, places, panels and buttons, so code that opens the map can press
    /// buttons and read texts.
    /// </summary>
    public class CounterMapScene
    {
        public MapManager Map;
        public MapButton Home, House, Debt;
        public MapButton[] Shops;
        public GameObject SurePanel, OnceInfoPanel, DebtPanel, FinalPanel;
        public Button YesButton, NoButton, InfoOkButton, CloseSureButton, FamilyButton, AloneButton, MenuButton;
        public TextMeshProUGUI MoneyText, SureMoneyText, FinalScoreText;

        public static CounterMapScene Build()
        {
            var s = new CounterMapScene();
            // House and debt values are read from Tuning while the map is built, so they must be
            // set before Open(3).
            CounterSettings settings = Tuning;
            Common common = BuildCommon();
            GameObject canvas = common.Canvas;
            GameObject map = Make("Map");
            // Map is a top-level object, so it joins the shared roots to be activated with them.
            common.Roots.Add(map);
            GameObject mapPanel = MakeUI("MapPanel", canvas, false);
            // mapPanel has a RectTransform, so Text makes UI text here.
            s.MoneyText = Text<TextMeshProUGUI>(mapPanel, "Money");
            s.MenuButton = MakeUI("Menu", mapPanel).AddComponent<Button>();
            s.SurePanel = MakeUI("SurePanel", canvas, false);
            s.SureMoneyText = Text<TextMeshProUGUI>(s.SurePanel, "Money");
            s.YesButton = MakeUI("Yes", s.SurePanel).AddComponent<Button>();
            s.NoButton = MakeUI("No", s.SurePanel).AddComponent<Button>();
            s.CloseSureButton = MakeUI("Close", s.SurePanel).AddComponent<Button>();
            // Three unpaid markers start inactive and go to MapManager as NoMoneyIndicators.
            var unpaid = new GameObject[3];
            for (int i = 0; i < 3; i++) unpaid[i] = MakeUI("Unpaid" + i, s.SurePanel, false);
            s.OnceInfoPanel = MakeUI("OnceInfoPanel", canvas, false);
            s.InfoOkButton = MakeUI("Ok", s.OnceInfoPanel).AddComponent<Button>();
            s.DebtPanel = MakeUI("DebtPanel", canvas, false);
            s.FamilyButton = MakeUI("WithFamily", s.DebtPanel).AddComponent<Button>();
            s.AloneButton = MakeUI("Alone", s.DebtPanel).AddComponent<Button>();
            s.FinalPanel = MakeUI("FinalPanel", canvas, false);
            s.FinalScoreText = Text<TextMeshProUGUI>(s.FinalPanel, "Score");
            GameObject end = MakeUI("EndAnimation", canvas, false);
            end.AddComponent<Animator>();
            var difficulty = new GameObject[4];
            // Four difficulty indicators start inactive under the map panel.
            for (int i = 0; i < 4; i++) difficulty[i] = MakeUI("Difficulty" + i, mapPanel, false);

            // Places lie along x: Home -10, shops -5, 0 and 5, House 10, Debt 14. Their ids run
            // from 1 to 6.
            s.Home = Place(map, "Home", 1, -10);
            // The shops' lock messages 40, 41 and 42 are the ids of the three Locked texts in the
            // translate table.
            s.Shops = new[] { Place(map, "Mall", 2, -5, 40), Place(map, "Security", 3, 0, 41), Place(map, "BlackMarket", 4, 5, 42) };
            s.House = Place(map, "House", 5, 10);
            // House is a world object, so its indicator is world text and starts inactive.
            Make("Indicator", s.House.gameObject, false).AddComponent<TextMeshPro>();
            s.Debt = Place(map, "Debt", 6, 14);
            // The debt indicator is a UI bar with back, fill and an amount text. Its Amount text
            // is UI because the bar has a RectTransform.
            GameObject bar = MakeUI("Indicator", s.Debt.gameObject, false);
            MakeUI("Back", bar).AddComponent<Image>();
            MakeUI("Fill", bar).AddComponent<Image>();
            Text<TextMeshProUGUI>(bar, "Amount");
            // The indicators exist only after Place returns, so they are set on the buttons
            // afterwards.
            Set(s.House, "Indicator", s.House.transform.Find("Indicator").gameObject);
            Set(s.Debt, "Indicator", bar);

            s.Map = Add<MapManager>(map, ("HouseMoney", settings.HouseMoney), ("HouseMoneyIncrease", settings.HouseMoneyIncrease),
                ("MaxHouseMoney", settings.MaxHouseMoney), ("DebtMoney", settings.DebtMoney), ("MapPanel", mapPanel), ("SurePanel", s.SurePanel),
                ("OnceInfoPanel", s.OnceInfoPanel), ("DebtPanel", s.DebtPanel), ("FinalPanel", s.FinalPanel), ("EndAnimation", end),
                ("HouseButton", s.House), ("MoneyText", s.MoneyText), ("SurePanelMoneyText", s.SureMoneyText), ("FinalPanelScoreText", s.FinalScoreText),
                ("DebtWithFamilyBtn", s.FamilyButton), ("DifficultyIndicators", difficulty), ("NoMoneyIndicators", unpaid), ("MarketButtons", s.Shops),
                ("ErrorSound", AudioClip.Blank("Error", 0.3f)));
            MapManager manager = s.Map;
            // Each button calls the MapManager method of the same purpose. The Alone button is
            // wired here but is not handed to MapManager.
            s.YesButton.onClick.AddListener(manager.YesButton);
            s.NoButton.onClick.AddListener(manager.NoButton);
            s.CloseSureButton.onClick.AddListener(manager.CloseSurePanel);
            s.InfoOkButton.onClick.AddListener(manager.OnceInfoOkButton);
            s.FamilyButton.onClick.AddListener(manager.DebtWithFamily);
            s.AloneButton.onClick.AddListener(manager.DebtWithAlone);
            s.MenuButton.onClick.AddListener(manager.BackToMenu);
            // All roots are activated only after every field and listener is in place.
            Activate(common.Roots.ToArray());
            return s;
        }

        /// <summary>A place on the map: its icons (open, locked, locked hovered) and its hover label.</summary>
        static MapButton Place(GameObject map, string name, int id, float x, int unlockMessage = 0)
        {
            GameObject place = Make(name, map);
            place.transform.position = new Vector3(x, 0, 0);
            Collider<BoxCollider2D>(place);
            GameObject icons = Make("Icons", place);
            // Each place has three icon states, all created inactive.
            foreach (string icon in new[] { "Open", "Locked", "LockedHover" }) Make(icon, icons, false).AddComponent<SpriteRenderer>();
            Make("Label", place).AddComponent<TextMeshPro>().text = name;
            // Places made without a lock message, namely Home, House and Debt, get UnlockMsg 0.
            return Add<MapButton>(place, ("Id", id), ("UnlockMsg", unlockMessage), ("ErrorSound", AudioClip.Blank("Error", 0.3f)));
        }
    }
}
