// The host's part: the link buttons of a menu (cross-promotion, community, wishlist and feedback),
// the demo manager with its demo-end panel, and the screenshot key, built in code.
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    /// <summary>
    /// Holds every button, panel and component that Build creates, so callers can reach them
    /// directly.
    /// </summary>
    public class LinksScene
    {
        public Button Cozy, Witchy, Vending, Community, Wishlist, Feedback;
        public CanvasGroup WishlistGroup;
        public DemoManager Demo;
        public GameObject DemoPanel, CongratulationPanel, QQButton;
        public Button DemoWishlist, Discord, QQ, Close;

        static Button NewButton(GameObject parent, string name) => MakeUI(name, parent).AddComponent<Button>();

        /// <summary>The link buttons go on the given screen; the demo manager and its canvas are scene roots.</summary>
        public static LinksScene Build(GameObject screen)
        {
            var scene = new LinksScene();
            GameObject links = MakeUI("Links", screen);
            // The three cross-promotion buttons call CrossPromo's open methods on the Links
            // object.
            CrossPromo promo = links.AddComponent<CrossPromo>();
            (scene.Cozy = NewButton(links, "Cozy")).onClick.AddListener(promo.OpenCozy);
            (scene.Witchy = NewButton(links, "Witchy")).onClick.AddListener(promo.OpenWitchy);
            (scene.Vending = NewButton(links, "Vending")).onClick.AddListener(promo.OpenVending);
            scene.Community = NewButton(links, "Community");
            // Community gets a BelraLioButton component but no onClick listener here.
            scene.Community.gameObject.AddComponent<BelraLioButton>();

            GameObject store = MakeUI("Wishlist", links);
            // The wishlist holder gets a CanvasGroup, kept as WishlistGroup. Wishlist and Feedback
            // call the Wishlist component on the same object.
            scene.WishlistGroup = store.AddComponent<CanvasGroup>();
            Wishlist wishlist = store.AddComponent<Wishlist>();
            (scene.Wishlist = NewButton(store, "WishlistButton")).onClick.AddListener(wishlist.WishlistButton);
            (scene.Feedback = NewButton(store, "FeedbackButton")).onClick.AddListener(wishlist.SendFeedback);

            GameObject canvas = MakeUI("DemoCanvas");
            canvas.AddComponent<Canvas>();
            // Both panels start hidden. QQButton is a hidden child of DemoPanel.
            scene.DemoPanel = MakeUI("DemoPanel", canvas, false);
            scene.CongratulationPanel = MakeUI("CongratulationPanel", canvas, false);
            scene.QQButton = MakeUI("QQButton", scene.DemoPanel, false);
            GameObject manager = Make("DemoManager");
            // The manager is given the two panels and the QQ button. The four buttons below call
            // its methods.
            DemoManager demo = scene.Demo = Add<DemoManager>(manager, ("DemoPanel", scene.DemoPanel),
                ("CongratulationPanel", scene.CongratulationPanel), ("QQButton", scene.QQButton));
            (scene.DemoWishlist = NewButton(scene.DemoPanel, "Wishlist")).onClick.AddListener(demo.Wishlist);
            (scene.Discord = NewButton(scene.DemoPanel, "Discord")).onClick.AddListener(demo.Discord);
            (scene.QQ = scene.QQButton.AddComponent<Button>()).onClick.AddListener(demo.QQ);
            (scene.Close = NewButton(scene.DemoPanel, "Close")).onClick.AddListener(demo.Close);

            GameObject screenshots = Make("ScreenshotTaker");
            screenshots.AddComponent<ScreenshotTaker>();
            // Activate is called only after every component has been added and every listener
            // wired.
            Activate(canvas, manager, screenshots);
            return scene;
        }
    }
}
