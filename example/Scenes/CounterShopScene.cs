// The host's part: the counter game's shop (build index 2), built in code as the scene file would
// hold it: the mall, the security shop and the black market with its auction grid, each shop's
// shelves, the basket that sells and buys, the collection bag's corner and the exit buttons.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;
using static Example.CounterGame;

namespace Example
{
    /// <summary>
    /// Keeps the objects that Build creates and wires, so a caller can reach the shop's manager,
    /// basket, auction cells, buttons and the black market's corner objects after the scene is
    /// active.
    /// </summary>
    public class CounterShopScene
    {
        public ShopManager Shop;
        public MarketBasket Basket;
        public AuctionGrid[] Auctions;
        public ShopButton Exit, Change, Info;
        public GameObject CollectionBag, MarketerNote, InfoButton, NotSoldBubble;

        /// <summary>
        /// Two roots go into common.Roots. "Shop" holds all three shops, the basket, the buttons
        /// and the money text, and "ShopManager" holds the shop logic. Both are activated together
        /// only on the last step, after every reference has been set.
        /// </summary>
        public static CounterShopScene Build()
        {
            var s = new CounterShopScene();
            Common common = BuildCommon();
            GameObject root = Make("Shop");
            common.Roots.Add(root);
            var shops = new GameObject[3];
            var shelves = new GameObject[3];
            // Each shop gets a "Shelves" object with three shelves at x -6, 0 and 6, y 4. The
            // positions repeat in every shop, and shops[i] and shelves[i] share an index when they
            // are handed to ShopManager.
            for (int i = 0; i < 3; i++)
            {
                shops[i] = Make("Shop" + i, root);
                shelves[i] = Make("Shelves", shops[i]);
                for (int j = 0; j < 3; j++)
                {
                    GameObject shelf = Make("Shelf" + j, shelves[i]);
                    shelf.transform.position = new Vector3(-6 + 6 * j, 4, 0);
                    Make("Price", shelf).AddComponent<TextMeshPro>();
                    Text<TextMeshPro>(shelf, "Title", Configurator.ConfigType.ShopTitle);
                }
            }
            s.Auctions = new AuctionGrid[4];
            // The four auction cells hang only under shops[2] and sit at x -6, -2, 2 and 6 on y
            // -4. Each cell's Id is its array index.
            for (int i = 0; i < s.Auctions.Length; i++)
            {
                GameObject cell = Make("Auction" + i, shops[2]);
                cell.transform.position = new Vector3(-6 + 4 * i, -4, 0);
                Collider<BoxCollider2D>(cell, true);
                GameObject sprite = Make("Item", cell);
                sprite.AddComponent<SpriteRenderer>();
                Slider slider = MakeUI("Cost", cell).AddComponent<Slider>();
                slider.maxValue = 500;
                slider.wholeNumbers = true;
                var grid = s.Auctions[i] = Add<AuctionGrid>(cell, ("Frame", Part(cell, "Frame")), ("Cost", Text<TextMeshPro>(cell, "Price")),
                    ("ItemSprite", sprite.GetComponent<SpriteRenderer>()), ("CostSlider", slider), ("CornerSprite", Sprite.Blank("Corner")), ("Id", i));
                // The slider is hooked to SetCost only after the grid exists. Moving it within
                // 0-500 in whole steps, for example to 250, calls SetCost with that value.
                slider.onValueChanged.AddListener(grid.SetCost);
            }
            s.CollectionBag = Make("CollectionBag", shops[2]);
            s.CollectionBag.transform.position = new Vector3(-12, 0, 0);
            // The marketer note, info button and not-sold bubble start inactive under the black
            // market shop, while the collection bag stays active at (-12, 0).
            s.MarketerNote = Make("MarketerNote", shops[2], false);
            s.InfoButton = Make("InfoButton", shops[2], false);
            s.NotSoldBubble = Make("NotSoldBubble", shops[2], false);
            GameObject basket = Make("Basket", root);
            basket.transform.position = new Vector3(12, -4, 0);
            Collider<BoxCollider2D>(basket, true);
            s.Basket = Add<MarketBasket>(basket, ("ErrorSound", AudioClip.Blank("Error", 0.3f)));
            s.Exit = Button(root, "Exit", 0);
            s.Change = Button(root, "Change", 1);
            s.Info = Button(root, "Info", 2);
            GameObject money = Make("Money", root);
            var moneyText = Text<TextMeshPro>(money, "Amount");

            // ShopManager sits on a root of its own, outside "Shop". The album made by Stickers
            // feeds ItemPrefabs, and ToolPrefabs 0, 1 and 2 fill the Avm, security and
            // black-market categorizers in that order.
            GameObject manager = Make("ShopManager");
            common.Roots.Add(manager);
            Sticker album = Stickers(manager);
            s.Shop = Add<ShopManager>(manager, ("ShopUi", MakeUI("ShopUi", common.Canvas, false)), ("InfoPanel", MakeUI("InfoPanel", common.Canvas, false)),
                ("CollectionBag", s.CollectionBag), ("MarketerNote", s.MarketerNote), ("InfoBtn", s.InfoButton), ("NotSelledBubble", s.NotSoldBubble),
                ("MoneyText", moneyText), ("Shops", shops), ("ShelveObjects", shelves), ("AuctionGrids", System.Array.ConvertAll(s.Auctions, a => a.gameObject)),
                ("ItemCategorizer", ItemPrefabs(album)), ("AvmCategorizer", ToolPrefabs(0)), ("SecurityCategorizer", ToolPrefabs(1)),
                ("BlackMarketCategorizer", ToolPrefabs(2)), ("MoneyPositions", new[] { new Vector3(0, 8, 0), new Vector3(200, 8, 0), new Vector3(0, 9, 0) }),
                ("PurchasedTools", new List<int>()), ("PurchasedToolDays", new List<int>()), ("SpawnedToolIds", new List<int>()),
                ("ToolPositionsX", new List<float>()), ("ToolPositionsY", new List<float>()), ("ToolRotationsZ", new List<float>()),
                ("SpawnableTools", new List<GameObject>()));
            Activate(common.Roots.ToArray());
            return s;
        }

        static GameObject Part(GameObject parent, string name)
        {
            GameObject go = Make(name, parent);
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        static ShopButton Button(GameObject parent, string name, int id)
        {
            GameObject go = Make(name, parent);
            Collider<BoxCollider2D>(go);
            return Add<ShopButton>(go, ("Id", id));
        }

        /// <summary>The tools now on the shelves of the open shop.</summary>
        public Tool[] ShelfTools() => Object.FindObjectsOfType<Tool>();
        /// <summary>
        /// FindObjectsOfType searches every loaded scene and skips inactive objects by default, so
        /// items on a hidden shop are not returned.
        /// </summary>
        public LBFShopItem[] ShopItems() => Object.FindObjectsOfType<LBFShopItem>();
    }
}
