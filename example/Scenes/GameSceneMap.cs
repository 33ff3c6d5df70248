// The host's part: what the "Game" scene's truck area and map hold beyond GameScene's base: the
// truck's shutter and insides, the phone, the breakage and stacking sensors of a box, the buildings
// (doors, bank, law firm, shops and their rows, black market, coffee machine, bubble-pop stand),
// the bills and win screens, the challenges board's rows and the tablet's brands, collectibles and
// report keypad. Buttons are wired as the Inspector would.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using static Example.Host;

namespace Example
{
    public partial class GameScene
    {
        // Truck area
        public TruckPhone Phone;
        /// <summary>
        /// Assigned in BuildTruckParts, while its mapController is set only in BuildBuildings, so
        /// BuildTruckParts has to run first or BuildBuildings dereferences a null field.
        /// </summary>
        public LeftTruckAreaButton LeaveTruckArea;
        public GameObject TruckFloor;
        // Map and buildings
        public MapInteractibles Home, Mailbox, BauhausDoor, StationaryDoor;
        /// <summary>
        /// Three black-market doors that all share interactable id 4. They are told apart by
        /// blackMarketPosId 0 to 2 and are built inactive.
        /// </summary>
        public MapInteractibles[] BlackMarketGuys;
        public BankOnMap BankBuilding;
        public LawFirmOnBank LawFirmDoor;
        /// <summary>
        /// Buttons kept here so callers can reach them after building. The Close buttons of the law
        /// firm, bank, payment screen and challenges are created but not kept.
        /// </summary>
        public Button DepositTab, WithdrawTab, BankDone, GoMapButton, EndDayButton, WinContinue, WinMainMenu;
        /// <summary>
        /// Each row's itemIndex points into ShopTexts.items: Bauhaus rows use 0 to 2 and stationery
        /// rows use 3 and 4.
        /// </summary>
        public ShopItems[] BauhausItems, StationaryItems;
        public LawFirmObj[] LawFirmItems;
        public BlackMarketSuitcase Suitcase;
        public CoffeeMachine CoffeeMachine;
        public BubblePopStandController BubbleStand;
        public BubblePopMiniGame BubblePop;
        /// <summary>
        /// Bubble i calls BubblePop.bubbleClicked(i), and its GameObject is also nonPopped[i].
        /// </summary>
        public Button[] Bubbles;
        public Button BubblePopClose;
        // Tablet
        public BrandStatusControl[] BrandTiles;
        public Button AcceptBrand;
        /// <summary>
        /// Three tab buttons, where tab i opens panel i, and twelve report keys, where key i sends
        /// i to Report.numberPressed.
        /// </summary>
        public Button[] TabletTabs, ReportKeys;
        public TabletReportScreen Report;

        /// <summary>
        /// Creates the object through MakeUI, passing active through, then adds a Button and
        /// attaches the one listener. Any further wiring is left to the caller.
        /// </summary>
        static Button ButtonUI(GameObject parent, string name, UnityEngine.Events.UnityAction onClick, bool active = true)
        {
            Button button = MakeUI(name, parent, active).AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        // ---- the truck: shutter, insides, phone, floor and the box's sensors -----------------------

        void BuildTruckParts(GameObject truck)
        {
            // The truck must already carry a TruckController. Otherwise GetComponent returns null
            // and the assignments to controller below throw.
            TruckController controller = truck.GetComponent<TruckController>();
            TextMeshPro sendText = Text3d(truck, "SendText");
            Add<Configurator>(sendText.gameObject, ("Type", Configurator.ConfigType.Text3d));
            // The send text starts hidden. The controller only receives the reference through
            // truckText.
            sendText.gameObject.SetActive(false);
            controller.truckText = sendText.gameObject;
            GameObject insides = Child(truck, "Insides");
            // The insides use the same 6 by 4 size as the shutter below.
            Collider(insides, 6, 4, true);
            Add<TruckInsides>(insides, ("truck", controller));
            // The shutter rolls between local y 0 (shut) and 4 (open); its holder flips the roll's
            // direction when it crosses the middle marker.
            GameObject shutter = Child(truck, "Shutter");
            Collider(shutter, 6, 4);
            shutter.AddComponent<Rigidbody2D>();
            // Configured with minY 0 and maxY 4, which bound the roll, and movementSpeed 50.
            // canMove starts true.
            TruckShutterController roll = Add<TruckShutterController>(shutter, ("truck", controller), ("minY", 0f), ("maxY", 4f),
                ("movementSpeed", 50f), ("canMove", true));
            GameObject holder = Child(shutter, "Holder");
            Collider(holder, 6, 0.2f, true);
            // The holder is a 0.2-high strip that is a child of the shutter, so it moves with the
            // roll and references it as shutter.
            Add<TruckShutterHolder>(holder, ("shutter", roll));
            GameObject marker = Child(truck, "Middle");
            // A local y of 2 puts the marker halfway between the shutter's minY 0 and maxY 4.
            marker.transform.localPosition = new Vector3(0, 2, 0);
            // The tag TruckMovementCollider is what marks this object as the middle marker for the
            // holder.
            marker.tag = "TruckMovementCollider";
            Collider(marker, 6, 0.2f, true);

            // The phone goes in TruckArea rather than on the truck, placed at x -145, y 146
            // through At.
            GameObject phone = At(Child(TruckArea, "Phone"), -145, 146);
            Collider(phone, 1, 1, true);
            Animated(phone, ("Ring", 1f));
            // The phone gets truckPrice 50. Truck.phone is then set to the same component, so the
            // area controller and the phone reference each other.
            Phone = Add<TruckPhone>(phone, ("truckAreaController", Truck), ("truckPrice", 50));
            Truck.phone = Phone;
            // The leave button gets TruckAreaController here, and its mapController follows in
            // BuildBuildings.
            LeaveTruckArea = Add<LeftTruckAreaButton>(At(Child(TruckArea, "LeaveButton"), -158, 154), ("TruckAreaController", Truck));
            TruckFloor = At(Child(TruckArea, "Floor"), -150, 144);
            // The floor is 30 wide and 1 high, spanning the truck area under the phone and leave
            // button.
            Collider(TruckFloor, 30, 1, true);

            // A box in the truck area: "Drop" breaks a fragile item on a hard landing, "Stack"
            // keeps it off other boxes and out of bounds.
            BoxController box = BoxPrefab.GetComponent<BoxController>();
            Collider(box.dropControl, 4, 0.5f, true);
            // Drop sensor: a flat 4 by 0.5 strip with the default forStacking.
            Add<ItemBrokeControl>(box.dropControl, ("baseBox", box));
            Collider(box.stackController, 4, 4, true);
            // Stack sensor: the same component over a 4 by 4 area, told apart only by forStacking
            // true.
            Add<ItemBrokeControl>(box.stackController, ("baseBox", box), ("forStacking", true));
        }

        // ---- the buildings -----------------------------------------------------------------------

        MapInteractibles Door(string name, int id, float x, bool active = true)
        {
            // Every door sits at y 150 on the map. Only x and the active state vary.
            GameObject go = At(Child(Map, name, active), x, 150);
            Collider(go, 4, 4, true);
            // The id passed as interactableId selects the interaction: Home 0, Mailbox 1, Bauhaus
            // 2, stationery 3, black market 4.
            return Add<MapInteractibles>(go, ("mapController", MapControl), ("interactableId", id));
        }

        /// <summary>A warning text under an inactive holder, as CoffeeMachine and the stand show it.</summary>
        Configurator Tip(string name, int id) => Localized(TextUI(MakeUI(name, Canvas, false), "Text"), Configurator.ConfigType.UIText, id);

        /// <summary>
        /// Needs LeaveTruckArea from BuildTruckParts. The shops, bank and bills are built before
        /// the black market, coffee machine and stand, and the tablet comes last.
        /// </summary>
        void BuildBuildings()
        {
            Home = Door("Home", 0, 100);
            Mailbox = Door("Mailbox", 1, 104);
            BauhausDoor = Door("BauhausDoor", 2, 140);
            StationaryDoor = Door("StationaryDoor", 3, 160);
            BlackMarketGuys = new MapInteractibles[3];
            for (int i = 0; i < 3; i++)
            {
                // The doors are spaced 10 apart from x 180, so guys 0, 1 and 2 sit at 180, 190 and
                // 200.
                BlackMarketGuys[i] = Door("BlackMarketGuy" + i, 4, 180 + 10 * i, false);
                BlackMarketGuys[i].isBlackMarket = true;
                BlackMarketGuys[i].blackMarketPosId = i;
                // Each guy gets its own world-space Amount text, created under its door object.
                BlackMarketGuys[i].blackMarketItemAmount = Text3d(BlackMarketGuys[i].gameObject, "Amount");
            }
            // The move buttons get their Button components here. MapControl must already hold both
            // button objects.
            MapControl.MoveLeftButtonObject.AddComponent<Button>().onClick.AddListener(MapControl.moveLeft);
            MapControl.MoveRightButtonObject.AddComponent<Button>().onClick.AddListener(MapControl.moveRight);
            LeaveTruckArea.mapController = MapControl;
            // Placed on the summary screen, it calls Summary.goMap.
            GoMapButton = ButtonUI(Summary.gameObject, "GoMap", Summary.goMap);

            BuildShops();
            BuildBank();
            BuildBills();

            // The black market: items show in the spawn area and sell in the suitcase.
            Collider(BlackMarket.itemsSpawnArea, 8, 4, true);
            GameObject suitcase = At(Child(BlackMarket.gameObject, "Suitcase"), 506, 146);
            // The suitcase is a child of the black market object at x 506, y 146. Exit is created
            // under the same parent.
            Collider(suitcase, 3, 2, true);
            Suitcase = Add<BlackMarketSuitcase>(suitcase, ("blackMarket", BlackMarket));
            Add<BlackMarketExitButton>(Child(BlackMarket.gameObject, "Exit"), ("blackMarket", BlackMarket));

            GameObject coffee = At(Child(Map, "CoffeeMachine"), 120, 150);
            Collider(coffee, 2, 2, true);
            // The coffee machine costs 20 and the bubble stand costs 30. Both warning tips use
            // localization id 570 and start under inactive holders on the Canvas.
            CoffeeMachine = Add<CoffeeMachine>(coffee, ("price", 20), ("warning", Tip("CoffeeTip", 570)));
            GameObject stand = At(Child(Map, "BubbleStand"), 200, 150);
            Collider(stand, 2, 2, true);
            BubbleStand = Add<BubblePopStandController>(stand, ("cost", 30), ("warning", Tip("StandTip", 570)));
            // The truck area controller keeps a reference to the stand, like Truck.phone for the
            // phone.
            Truck.standController = BubbleStand;
            BuildBubblePop();
            BuildChallengeRows();
            BuildTabletParts();
        }

        /// <summary>A shop row on a shelf: name, price tag, buy button and stock count, world-space texts.</summary>
        ShopItems ShopRow(GameObject shelf, int index)
        {
            // Each row is named Item plus its itemIndex, so Item0 to Item2 on the Bauhaus shelf
            // and Item3 and Item4 on the stationery shelf.
            GameObject row = Child(shelf, "Item" + index);
            TextMeshPro name = Text3d(row, "Name");
            Add<Configurator>(name.gameObject, ("Type", Configurator.ConfigType.ShopItem));
            TextMeshPro price = Text3d(Child(row, "PriceTag"), "Price");
            GameObject buy = Child(row, "Buy");
            Collider(buy, 1, 0.5f, true);
            TextMeshPro label = Text3d(buy, "Label");
            TextMeshPro amount = Text3d(row, "Amount");
            // The stock count starts hidden.
            amount.gameObject.SetActive(false);
            ShopBuyButton button = Add<ShopBuyButton>(buy, ("textHover", label));
            // ShopItems is created after the button and receives it as buyButton. The button's
            // item is set from the return value, so the two end up referencing each other.
            button.item = Add<ShopItems>(row, ("itemIndex", index), ("nameText", name), ("priceText", price), ("amountText", amount),
                ("buyButtonText", Add<Configurator>(label.gameObject, ("Type", Configurator.ConfigType.Text3d))), ("buyButton", button));
            return button.item;
        }

        void BuildShops()
        {
            // Rows by itemIndex: Bauhaus 0-2 (boxes, box shelf upgrade, radio), stationery 3-4
            // (stamps, report bonus), law firm 5 (savings plan) and 49 (partner); the rest unused.
            ShopTexts.items = Filled(51, i => new ShopItemVariables { ShopId = i % 30, Category = "OneTime", Cost = new[] { 100 },
                Amount = new[] { 1 }, Shop = "LawFirm", NameEn = "Service " + i });
            ShopTexts.items[0] = new ShopItemVariables { ShopId = 111, Category = "Consumable", Cost = new[] { 10 }, Amount = new[] { 1 }, Shop = "Bauhaus", NameEn = "Box" };
            // The only entry with two values in Cost (100, 250) and in Amount (5, 5). Every other
            // entry has one of each.
            ShopTexts.items[1] = new ShopItemVariables { ShopId = 1000, Category = "Upgrade", Cost = new[] { 100, 250 }, Amount = new[] { 5, 5 }, Shop = "Bauhaus", NameEn = "Box shelf" };
            ShopTexts.items[2] = new ShopItemVariables { ShopId = 12, Category = "OneTime", Cost = new[] { 300 }, Amount = new[] { 1 }, Shop = "Bauhaus", NameEn = "Radio" };
            ShopTexts.items[3] = new ShopItemVariables { ShopId = 101, Category = "Consumable", Cost = new[] { 5 }, Amount = new[] { 1 }, Shop = "Stationary", NameEn = "Stamps" };
            ShopTexts.items[4] = new ShopItemVariables { ShopId = 24, Category = "OneTime", Cost = new[] { 200 }, Amount = new[] { 1 }, Shop = "Stationary", NameEn = "Report bonus" };
            ShopTexts.items[5] = new ShopItemVariables { ShopId = 20, Category = "OneTime", Cost = new[] { 1000 }, Amount = new[] { 1 }, Shop = "LawFirm", NameEn = "Savings plan" };
            ShopTexts.items[49] = new ShopItemVariables { ShopId = 25, Category = "OneTime", Cost = new[] { 2000 }, Amount = new[] { 1 }, Shop = "LawFirm", NameEn = "Partner" };

            // The first area is read before Bauhaus.areas is replaced, so areas must already hold
            // at least one shelf. The new array keeps it and adds Shelf1 at x 320, y 150.
            GameObject shelf = Bauhaus.areas[0];
            Bauhaus.areas = new[] { shelf, At(Child(Bauhaus.gameObject, "Shelf1"), 320, 150) };
            // All three Bauhaus rows go on the first shelf. Shelf1 gets no rows here.
            BauhausItems = new[] { ShopRow(shelf, 0), ShopRow(shelf, 1), ShopRow(shelf, 2) };
            Bauhaus.allShopItems = BauhausItems;
            // Only the box row, item 0, is listed for restocking.
            Bauhaus.restockItems = new[] { BauhausItems[0] };
            Bauhaus.restockButton.controller = Bauhaus;
            Bauhaus.restockButton.textHover = Bauhaus.buyText;
            Add<BauhausExitButton>(Child(Bauhaus.gameObject, "Exit"), ("bauhaus", Bauhaus));
            // Both stationery rows go on the stationery's first area.
            StationaryItems = new[] { ShopRow(Stationary.areas[0], 3), ShopRow(Stationary.areas[0], 4) };
            Stationary.allShopItems = StationaryItems;
            Add<StationaryExitButton>(Child(Stationary.gameObject, "Exit"), ("stationary", Stationary));

            GameObject lawFirm = LawFirm.gameObject;
            LawFirm.moneyText = TextUI(lawFirm, "Money");
            LawFirmItems = new LawFirmObj[2];
            // Maps law firm row i to its item index: Row0 is the savings plan (5) and Row1 is the
            // partner (49).
            int[] lawRows = { 5, 49 };
            for (int i = 0; i < 2; i++)
            {
                GameObject row = MakeUI("Row" + i, lawFirm);
                TextMeshProUGUI name = TextUI(row, "Name");
                Add<Configurator>(name.gameObject, ("Type", Configurator.ConfigType.ShopItemUi));
                Button buy = MakeUI("Buy", row).AddComponent<Button>();
                // Unlike the world-space shop rows, these are UI texts. The buy label is localized
                // with id 535.
                LawFirmItems[i] = Add<LawFirmObj>(row, ("itemIndex", lawRows[i]), ("nameText", name), ("priceText", TextUI(MakeUI("PriceTag", row), "Price")),
                    ("buyButtonText", Localized(TextUI(buy.gameObject, "Label"), Configurator.ConfigType.UIText, 535)), ("buyButton", buy));
                // The listener is added only after the LawFirmObj exists, because it calls that
                // object's buyItem.
                buy.onClick.AddListener(LawFirmItems[i].buyItem);
            }
            LawFirm.allShopItems = LawFirmItems;
            ButtonUI(lawFirm, "Close", LawFirm.closeLawFirm);
        }

        void BuildBank()
        {
            // The bank building on the map sits at x 130, y 150. The screen's buttons are built
            // under Bank's own object.
            GameObject building = At(Child(Map, "Bank"), 130, 150);
            Collider(building, 4, 4, true);
            BankBuilding = building.AddComponent<BankOnMap>();
            GameObject bank = Bank.gameObject;
            // Deposit passes 0 and Withdraw passes 1 to Bank.workChange.
            DepositTab = ButtonUI(bank, "Deposit", () => Bank.workChange(0));
            WithdrawTab = ButtonUI(bank, "Withdraw", () => Bank.workChange(1));
            BankDone = ButtonUI(bank, "Done", Bank.doneButton);
            ButtonUI(bank, "Close", Bank.closeBank);
            // The slider's new value is discarded, and updateSliderMoney is called on every
            // change.
            Bank.moneySlider.onValueChanged.AddListener(value => Bank.updateSliderMoney());
            // Makes the money slider snap to integer values.
            Bank.moneySlider.wholeNumbers = true;
            // The law firm's door is a UI child of the bank screen, not a map door.
            LawFirmDoor = MakeUI("LawFirmDoor", bank).AddComponent<LawFirmOnBank>();
        }

        void BuildBills()
        {
            // The bill is a prefab that gets a RectTransform, and PaymentUI receives it as
            // paymentPrefab.
            GameObject bill = Prefab("Bill");
            bill.AddComponent<RectTransform>();
            Button pay = MakeUI("Pay", bill).AddComponent<Button>();
            // The row is given green as its paidColor, a Name text configured as PaymentTexts, an
            // Amount text and a tick Image.
            SinglePaymentObj row = Add<SinglePaymentObj>(bill, ("payButton", pay), ("paidColor", Color.green),
                ("paymentText", Add<Configurator>(TextUI(bill, "Name").gameObject, ("Type", Configurator.ConfigType.PaymentTexts))),
                ("paymentAmountText", TextUI(bill, "Amount")), ("paymentTick", MakeUI("Tick", bill).AddComponent<Image>()));
            // Pay is wired to the row's own paymentButtonPressed, so it is part of the prefab.
            pay.onClick.AddListener(row.paymentButtonPressed);
            PaymentUI.paymentPrefab = bill;
            GameObject screen = PaymentUI.gameObject;
            // Three warning objects, all created inactive.
            PaymentUI.warnings = new[] { MakeUI("Warning0", screen, false), MakeUI("Warning1", screen, false), MakeUI("Warning2", screen, false) };
            // Ending the day is routed to MapControl.dayEnded, not to PaymentUI.
            EndDayButton = ButtonUI(screen, "EndDay", MapControl.dayEnded);
            ButtonUI(screen, "Close", PaymentUI.closeButton);
            // PaymentUI must already have its buyHouseButton. Only its listener is added here.
            PaymentUI.buyHouseButton.onClick.AddListener(PaymentUI.buyHouse);
            WinContinue = ButtonUI(Win.gameObject, "Continue", Win.continuePressed);
            WinMainMenu = ButtonUI(Win.gameObject, "MainMenu", Win.mainMenuPressed);
        }

        /// <summary>Bubble pop: twelve bubbles over fourteen prizes (13 is the jackpot).</summary>
        void BuildBubblePop()
        {
            // Six pop sounds.
            Sound.bubblePopMiniGameSfxs = Sounds("Pop", 6);
            GameObject board = MakeUI("BubblePop", Canvas, false);
            Animated(board, ("Open", 0.5f));
            // Fourteen prize prefabs, each with a RectTransform and a one-second Won animation.
            var prizes = new GameObject[14];
            for (int i = 0; i < prizes.Length; i++)
            {
                prizes[i] = Prefab("Prize" + i);
                prizes[i].AddComponent<RectTransform>();
                Animated(prizes[i], ("Won", 1f));
            }
            // nonPopped and popped start as twelve empty slots and are filled by the loop below.
            // They must keep the same length as Bubbles.
            BubblePop = Add<BubblePopMiniGame>(board, ("Prizes", prizes), ("nonPopped", new GameObject[12]), ("popped", new GameObject[12]));
            Bubbles = new Button[12];
            for (int i = 0; i < 12; i++)
            {
                // A per-iteration copy is needed because the lambda would otherwise capture the
                // shared loop variable, and every bubble would pass 12.
                int bubble = i;
                Bubbles[i] = ButtonUI(board, "Bubble" + i, () => BubblePop.bubbleClicked(bubble));
                BubblePop.nonPopped[i] = Bubbles[i].gameObject;
                // The popped version of each bubble starts hidden.
                BubblePop.popped[i] = MakeUI("Popped" + i, board, false);
            }
            BubblePopClose = ButtonUI(board, "Close", BubblePop.closeMiniGame);
            // MiniGames receives the same instance that the buttons call.
            MiniGames.bubblePopMiniGame = BubblePop;
        }

        void BuildChallengeRows()
        {
            GameObject row = Prefab("ChallengeRow");
            row.AddComponent<RectTransform>();
            Button claim = MakeUI("Claim", row).AddComponent<Button>();
            // Fifty challenge sprites are passed as challengeIcons_Achieved. The tick and banner
            // start hidden.
            ChallengeUIPrefab prefab = Add<ChallengeUIPrefab>(row, ("prizeButton", claim),
                ("challengeName", Add<Configurator>(TextUI(row, "Name").gameObject, ("Type", Configurator.ConfigType.ChallengeName))),
                ("challengeDesc", Add<Configurator>(TextUI(row, "Desc").gameObject, ("Type", Configurator.ConfigType.ChallengeDesc))),
                ("progressSlider", MakeUI("Progress", row).AddComponent<Slider>()), ("progressNumbers", TextUI(row, "Numbers")),
                ("prizeText", TextUI(row, "Prize")), ("tickObject", MakeUI("Tick", row, false)), ("spritesBanner", MakeUI("Banner", row, false)),
                ("challengeIconObject", MakeUI("Icon", row)), ("challengeIcons_Achieved", Sprites("Challenge", 50)));
            // The icon object gets its Image only after the Add call has stored the object.
            prefab.challengeIconObject.AddComponent<Image>();
            // Claim calls getPrize on the row prefab's component.
            claim.onClick.AddListener(prefab.getPrize);
            Challenges.challengePrefab = row;
            // New rows are meant for the List object under challengeUI.
            Challenges.challengeSpawnArea = MakeUI("List", Challenges.challengeUI).transform;
            ButtonUI(Challenges.challengeUI, "Close", Challenges.closeChallengeUI);
        }

        /// <summary>The tablet's brand tiles, its tab buttons, the collectibles shelf and the report keypad.</summary>
        void BuildTabletParts()
        {
            GameObject tablet = TabletUI.gameObject;
            TabletTabs = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                // Copied for the same reason as the bubble index, so tab i opens panel i.
                int tab = i;
                TabletTabs[i] = ButtonUI(tablet, "TabButton" + i, () => TabletUI.openPanel(tab));
            }
            // There is one tile per BrandsTable.allBrands entry. An empty table produces no tiles,
            // and the brand tab stays empty.
            BrandTiles = new BrandStatusControl[BrandsTable.allBrands.Count];
            for (int i = 0; i < BrandTiles.Length; i++)
            {
                GameObject tile = MakeUI("Brand" + i, TabletUI.tabs[0]);
                Button unlock = MakeUI("Unlock", tile).AddComponent<Button>();
                // Each unlock button gets its own hover label.
                BrandUnlcokButton unlockButton = Add<BrandUnlcokButton>(unlock.gameObject, ("textHover", TextUI(unlock.gameObject, "Label")));
                BrandTiles[i] = Add<BrandStatusControl>(tile, ("brandsLibrary", BrandsTable), ("brandImage", MakeUI("Logo", tile).AddComponent<Image>()),
                    ("brandImages", Sprites("BrandLogo", BrandTiles.Length)), ("brandPriceText", TextUI(tile, "Price")),
                    ("brandLevelText", TextUI(tile, "Level", false)), ("brandXPText", TextUI(tile, "XP", false)),
                    ("unlockButton", unlockButton), ("tablet", TabletUI));
                // The button and tile reference each other, and the Button's click goes to
                // unlockButton.clicked.
                unlockButton.item = BrandTiles[i];
                unlock.onClick.AddListener(unlockButton.clicked);
            }
            TabletUI.allBrands = BrandTiles;
            // The confirmation text uses localization id 601. Accept and Decline call the tablet's
            // acceptClicked and declineClicked.
            TabletUI.uSureText = Localized(TextUI(TabletUI.uSureScreen, "Text"), Configurator.ConfigType.UIText, 601);
            AcceptBrand = ButtonUI(TabletUI.uSureScreen, "Accept", TabletUI.acceptClicked);
            ButtonUI(TabletUI.uSureScreen, "Decline", TabletUI.declineClicked);
            // The level-up panel sits on the Canvas with a 3.5-second LevelUp animation. Its logo
            // Image is a child of it.
            Brands.BrandLevelUpUI = Animated(MakeUI("BrandLevelUp", Canvas), ("LevelUp", 3.5f));
            Brands.brandLogo = MakeUI("Logo", Brands.BrandLevelUpUI.gameObject).AddComponent<Image>();

            // One figure per entry of RunManager's collectibleFiguresCollected.
            int figures = 3;
            // The images and the sprite set have the same length, figures, so image i can show
            // sprite i.
            TabletUI.collectibleImages = new Image[figures];
            for (int i = 0; i < figures; i++) TabletUI.collectibleImages[i] = MakeUI("Figure" + i, TabletUI.tabs[1]).AddComponent<Image>();
            TabletUI.collectibleSprites = Sprites("Figure", figures);

            GameObject screen = TabletUI.tabs[2];
            // The report tab must already carry TabletReportScreen. Only its texts and tablet are
            // filled in here.
            Report = screen.GetComponent<TabletReportScreen>();
            Report.addressText = TextUI(screen, "Address");
            // The after-report text (localization id 566) and the prize text both start hidden.
            Report.afterReport = Localized(TextUI(screen, "AfterReport", false), Configurator.ConfigType.UIText, 566);
            Report.moneyPrize = TextUI(screen, "Prize", false);
            Report.tablet = TabletUI;
            // Twelve keys, where key i sends i to numberPressed.
            ReportKeys = new Button[12];
            for (int i = 0; i < 12; i++)
            {
                int key = i;
                ReportKeys[i] = ButtonUI(screen, "Key" + i, () => Report.numberPressed(key));
            }
        }

        /// <summary>
        /// A box as the packing desk ships it: items packed, scored at the given value, riding
        /// the belt toward its end.
        /// </summary>
        public BoxController ShippedBox(int value, params int[] itemIds)
        {
            // The box starts at Belt.pos3 under the packing area, copied from BoxPrefab with its
            // sensors.
            GameObject go = Object.Instantiate(BoxPrefab, Belt.pos3.position, Quaternion.identity, PackingArea.transform);
            BoxController box = go.GetComponent<BoxController>();
            foreach (int id in itemIds)
            {
                // Items are created under the box's insides collider. Each prefab at
                // ItemPrefabs[id] must carry a GeneralItemController, or null is added to
                // itemsInside.
                GameObject item = Object.Instantiate(ItemPrefabs[id], box.insidesCollider.transform);
                box.itemsInside.Add(item.GetComponent<GeneralItemController>());
            }
            // The belt points are set in order pos1, pos2, pos3, and the box is marked as on the
            // conveyor with the given value.
            box.pos = new[] { Belt.pos1, Belt.pos2, Belt.pos3 };
            box.inConveyor = true;
            box.value = value;
            // Engine.Frame is called once before the box is returned.
            Engine.Frame();
            return box;
        }
    }
}
