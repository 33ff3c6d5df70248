using System.IO;
using Example;
using TMPro;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Configurator.ConfigType;

namespace Tests
{
    public class LocalisationTests : GameTest
    {
        void SaveLanguage(int language) => new JsonPlayerPrefs(Path.Combine(DataPath, "Preferences.json")).SetInt("Language", language);

        /// <summary>
        /// Choosing a language in Settings re-configures the table texts, re-translates the
        /// LocalizedText labels through the Resources translation files and swaps the logo.
        /// </summary>
        [Fact]
        public void ChangingTheLanguageRetranslatesEveryText()
        {
            MainMenuScene s = MainMenuScene.Build();
            TextTables.Build();
            TextMeshProUGUI orders = TextTables.Text(Text, 5);
            Engine.Frames(2);
            Assert.Equal("Orders<br>Today", orders.text);
            Assert.Equal("Play", s.Labels[0].text);

            s.Language.value = 1;
            Engine.Frame();
            Assert.Equal("Bestellungen<br>Heute", orders.text);
            Assert.Equal("Spielen", s.Labels[0].text);
            s.Menu.OpenPanel(3);
            Engine.Frame();
            Assert.Equal(new[] { "Spiel", "Audio", "Grafik" }, new[] { s.Labels[2].text, s.Labels[3].text, s.Labels[4].text });
            Assert.Same(s.Logo.logo_eng, s.Logo.GetComponent<UnityEngine.UI.Image>().sprite);

            s.Language.value = 4;
            Engine.Frame();
            Assert.Equal("订单<br>今天", orders.text);
            Assert.Equal("图形", s.Labels[4].text);
            Assert.Same(s.Logo.logo_zh_simplified, s.Logo.GetComponent<UnityEngine.UI.Image>().sprite);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Each text type reads its own table by Id, in the saved language, and maps the full-width marks.</summary>
        [Theory]
        [InlineData(Text, 5, 3, "Commandes<br>Aujourd'hui")]
        [InlineData(UIText, 2, 3, "Banque")]
        [InlineData(TutorialTitle, 1, 1, "Kartons")]
        [InlineData(CustomerNote, 7, 4, "备注:易碎")]
        [InlineData(Text, 99, 1, "as it was")]
        public void ConfiguratorShowsItsRowInTheSavedLanguage(Configurator.ConfigType type, int id, int language, string expected)
        {
            SaveLanguage(language);
            MainMenuScene.Build();
            TextTables.Build();
            TextMeshProUGUI text = TextTables.Text(type, id, "as it was");
            Engine.Frames(2);
            Assert.Equal(expected, text.text);
        }

        /// <summary>
        /// LocalizedText: English stays; a known text (any case) takes the language's entry; an
        /// unknown text, or a language without a table, is marked "(*)".
        /// </summary>
        [Theory]
        [InlineData(0, "Dispatch", "Dispatch")]
        [InlineData(2, "graphics", "Gráficos")]
        [InlineData(10, "Continue", "Продолжить")]
        [InlineData(1, "Dispatch", "Dispatch(*)")]
        [InlineData(11, "Play", "Play(*)")]
        public void LocalizedTextTranslatesThroughTheTranslationFiles(int language, string english, string expected)
        {
            SaveLanguage(language);
            MainMenuScene s = MainMenuScene.Build();
            TextMeshProUGUI label = MainMenuScene.Label(s.Screens[0], english);
            Engine.Frames(2);
            Assert.Equal(expected, label.text);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>With no saved choice the language follows Steam's (SteamManager.GetLanguageIndex); a saved one wins.</summary>
        [Theory]
        [InlineData("german", -1, 1, "Spielen")]
        [InlineData("brazilian", -1, 9, "Jogar")]
        [InlineData("koreana", -1, 7, "플레이")]
        [InlineData("polish", -1, 11, "Play(*)")]
        [InlineData("klingon", -1, 0, "Play")]
        [InlineData(null, -1, 0, "Play")]
        [InlineData("german", 3, 3, "Jouer")]
        public void LanguageFollowsSteamUntilOneIsSaved(string steamLanguage, int saved, int expected, string play)
        {
            Steamworks.SteamStandIn.Available = steamLanguage != null;
            Steamworks.SteamStandIn.Language = steamLanguage;
            if (saved >= 0) SaveLanguage(saved);
            MainMenuScene s = MainMenuScene.Build();
            Engine.Frames(2);
            Assert.Equal(expected, s.Language.value);
            Assert.Equal(play, s.Labels[0].text);
        }

        /// <summary>A paragraph's locale text holds its languages joined by "&amp;&amp;" in its own order.</summary>
        [Theory]
        [InlineData(0, "Hello")]
        [InlineData(1, "de")]
        [InlineData(4, "zh:s")]
        [InlineData(8, "tr")]
        [InlineData(10, "ru")]
        [InlineData(11, "Hello")]
        public void LocalizedParagraphPicksItsLanguagePart(int language, string expected)
        {
            SaveLanguage(language);
            MainMenuScene s = MainMenuScene.Build();
            var paragraph = ScriptableObject.CreateInstance<ParagraphSO>();
            paragraph.description = "Hello";
            paragraph.descriptionLocale = "zh：s&&zh-t&&tr&&ja&&ko&&de&&es&&fr&&pt&&ru";
            GameObject go = Host.MakeUI("Paragraph", s.Screens[0]);
            TextMeshProUGUI text = go.AddComponent<TextMeshProUGUI>();
            Host.Add<LocalizedParagraph>(go, ("paragraph", paragraph));
            Engine.Frames(2);
            Assert.Equal(expected, text.text);
        }

        /// <summary>A text on a panel the game opens mid-frame (the credits after a win) is translated once Start has read it.</summary>
        [Fact]
        public void TextOnAPanelOpenedByTheGameIsTranslated()
        {
            SaveLanguage(1);
            GameScene s = GameScene.StartNewRun();
            s.Win.gameObject.SetActive(true);
            s.MenuParts.Credits.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            Engine.Frames(3);
            Assert.True(s.PauseScreens[2].activeSelf);
            Assert.Equal("Mitwirkende", s.MenuParts.CreditsTitle.text);
            Assert.Empty(Engine.Errors);
        }
    }
}
