/*
 * Drives the links screen that is built inside the main menu. Each test clears the recorded URLs,
 * builds the menu and links scene, and clicks buttons through their pointer handler. It then
 * checks which URLs reached SteamStandIn.OverlayUrls and which reached Application.OpenedUrls.
 * Preferences.json and Application.version, set beforehand, decide the community page, the demo
 * panel and the logo.
 */
using System;
using System.IO;
using Example;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class LinksTests : GameTest
    {
        /// <summary>
        /// Calls the click handler directly with pointer data for the current EventSystem, so no
        /// raycast or input pass is involved.
        /// </summary>
        static void Click(Button button) => button.OnPointerClick(new PointerEventData(EventSystem.current));

        (MainMenuScene, LinksScene) Build()
        {
            // Cleared first so the URL assertions see only this test's clicks.
            Application.OpenedUrls.Clear();
            MainMenuScene menu = MainMenuScene.Build();
            // The links scene is built under the menu's first screen, and two frames let both
            // start before any click.
            LinksScene links = LinksScene.Build(menu.Screens[0]);
            Engine.Frames(2);
            return (menu, links);
        }

        [Fact]
        public void LinkButtonsOpenTheirPages()
        {
            var (_, l) = Build();
            Click(l.Cozy);
            Click(l.Witchy);
            Click(l.Vending);
            Click(l.Wishlist);
            Click(l.Feedback);
            Click(l.Community);

            // Six clicks give five overlay URLs because Community goes through Application, so
            // overlay indices 0, 2 and 4 belong to Cozy, Vending and Feedback.
            Assert.Equal(5, SteamStandIn.OverlayUrls.Count);
            Assert.Contains("cozy_organizer", SteamStandIn.OverlayUrls[0]);
            Assert.Contains("vending_machine_co", SteamStandIn.OverlayUrls[2]);
            Assert.Contains("/discussions/", SteamStandIn.OverlayUrls[4]);
            Assert.Equal(new[] { "https://chat.example/community-main" }, Application.OpenedUrls);
            // Outside a demo the wishlist group is hidden.
            Assert.Equal(0f, l.WishlistGroup.alpha);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The community page follows the saved language, else Steam's: Turkish and Simplified
        /// Chinese have their own. Without a SteamManager the saved language still counts.
        /// </summary>
        [Theory]
        [InlineData(8, true, "https://chat.example/community-a")]
        [InlineData(4, true, "https://groups.example/community-b")]
        [InlineData(-1, true, "https://chat.example/community-a")]
        [InlineData(1, true, "https://chat.example/community-main")]
        [InlineData(8, false, "https://chat.example/community-a")]
        public void CommunityButtonOpensThePageOfTheLanguage(int saved, bool steamManager, string url)
        {
            SteamStandIn.Language = "turkish";
            // A negative row writes no preference, so only the Steam language set just above can
            // choose the page.
            if (saved >= 0) new JsonPlayerPrefs(Path.Combine(DataPath, "Preferences.json")).SetInt("Language", saved);
            var (_, l) = Build();
            if (!steamManager)
            {
                // Destroying the SteamManager's object and waiting a frame leaves only the saved
                // language; this row expects the same page as the first row.
                UnityEngine.Object.Destroy(SteamManager.s_instance.gameObject);
                Engine.Frame();
            }

            Click(l.Community);
            Assert.Equal(new[] { url }, Application.OpenedUrls);
        }

        /// <summary>
        /// The demo-end panel opens after the demo time only when the version says "demo"; the
        /// QQ group shows for Chinese. A demo also shows the wishlist, sends feedback to the form
        /// and opens it on quitting.
        /// </summary>
        [Theory]
        [InlineData("1.0", 0, false, false)]
        [InlineData("1.0-demo", 0, true, false)]
        [InlineData("1.0-demo", 5, true, true)]
        [InlineData("1.0-Demo", 4, false, false)]
        public void DemoEndPanelShowsOnlyInADemo(string version, int language, bool panel, bool qq)
        {
            Application.version = version;
            new JsonPlayerPrefs(Path.Combine(DataPath, "Preferences.json")).SetInt("Language", language);
            var (menu, l) = Build();
            // The demo time passes in one-second frames.
            Engine.FrameTime = 1f;
            try
            {
                // One second short of demoTime the panel is still hidden, and two more seconds
                // cross it; the "1.0-Demo" row shows that the version check is case-sensitive.
                Engine.Seconds(l.Demo.demoTime - 1);
                Assert.False(l.DemoPanel.activeSelf);
                Engine.Seconds(2);
            }
            finally
            {
                // Restored in finally so that a failing assertion still puts back the
                // 60-per-second frame time.
                Engine.FrameTime = 1f / 60f;
            }
            Assert.Equal(panel, l.DemoPanel.activeSelf);
            Assert.Equal(qq, l.QQButton.activeSelf);
            Assert.Equal(panel ? 1f : 0f, l.WishlistGroup.alpha);

            Click(l.Feedback);
            Application.Quit();
            // In a demo, Feedback and quitting each open a form page, in that order; outside a
            // demo nothing is opened.
            Assert.Equal(panel ? new[] { "https://forms.gle/YOUR_FORM_ID", "https://forms.gle/EXAMPLE_FORM" } : new string[0], Application.OpenedUrls);
            if (!panel) return;
            // Language 0 keeps the English demo logo, and the other demo row, language 5, expects
            // logo_zh_trad.
            Assert.Same(language == 0 ? menu.Logo.logo_eng_demo : menu.Logo.logo_zh_trad, menu.Logo.GetComponent<Image>().sprite);
            Click(l.Discord);
            Click(l.DemoWishlist);
            Click(l.Close);
            Engine.Frame();
            Assert.Contains("https://discord.gg/EXAMPLE_INVITE", Application.OpenedUrls);
            Assert.Contains("utm_source=demo", SteamStandIn.OverlayUrls[^1]);
            // Compared with == because a destroyed Unity object equals null only through Unity's
            // overloaded operator.
            Assert.True(l.DemoPanel == null);
        }

        [Fact]
        public void ScreenshotKeyWritesAPicture()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            string pictures = Path.Combine(DataPath, "Pictures");
            Directory.CreateDirectory(pictures);
            // HOME points at DataPath so the screenshot lands in the Pictures folder created under
            // it; the old value comes back in finally even if Build throws.
            Environment.SetEnvironmentVariable("HOME", DataPath);
            try
            {
                Build();
                HostInput.Tap(KeyCode.P);
                Engine.Frame();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
            string shot = Assert.Single(Directory.GetFiles(pictures, "*.png"));
            // The file must begin with the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(shot)[..4]);
        }
    }
}
