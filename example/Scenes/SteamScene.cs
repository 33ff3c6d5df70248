// The host's part: the Steam objects that survive scene loads (achievements, leaderboards) and the
// leaderboard screen of the menu, built in code.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    /// <summary>
    /// Holds the leaderboard screen's handles: the LeaderboardUI, the parent for its rows, and the
    /// three mode buttons with their backgrounds.
    /// </summary>
    public class SteamScene
    {
        public LeaderboardUI Leaderboard;
        public Transform Rows;
        public Button[] ModeButtons;
        public GameObject[] ModeBackgrounds;

        /// <summary>SteamAchievementManager and SteamLeaderboards, kept across scenes as the game keeps them.</summary>
        public static void BuildPersistent()
        {
            // This uses the same guard as the menu's persistent objects: each object is made only
            // while its static instance is null, so repeated builds keep one of each.
            if (SteamAchievementManager.Instance == null)
            {
                GameObject achievements = Make("SteamAchievementManager");
                achievements.AddComponent<SteamAchievementManager>();
                Activate(achievements);
            }
            if (SteamLeaderboards.instance == null)
            {
                GameObject leaderboards = Make("SteamLeaderboards");
                leaderboards.AddComponent<SteamLeaderboards>();
                Activate(leaderboards);
            }
        }

        /// <summary>The leaderboard screen on the given menu screen: three mode buttons and a row list.</summary>
        public static SteamScene BuildLeaderboard(GameObject screen)
        {
            // This runs first, so the persistent Steam objects exist before the screen is made.
            BuildPersistent();
            var scene = new SteamScene();
            // This is the row template: a RectTransform with Rank, Name and Score texts and an
            // Avatar image. It is handed to LeaderboardUI as userInfoPrefab rather than placed
            // under Rows.
            GameObject row = Prefab("UserInfo");
            row.AddComponent<RectTransform>();
            TextMeshProUGUI Text(string name) => MakeUI(name, row).AddComponent<TextMeshProUGUI>();
            Add<UserInfoUI>(row, ("rankText", Text("Rank")), ("userNameText", Text("Name")), ("scoreText", Text("Score")),
                ("avatar", MakeUI("Avatar", row).AddComponent<Image>()));

            GameObject board = MakeUI("Leaderboard", screen);
            scene.Rows = MakeUI("Rows", board).transform;
            scene.ModeButtons = new Button[3];
            scene.ModeBackgrounds = new GameObject[3];
            var modes = new UpdateLeaderboardButton[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject button = MakeUI("Mode" + i, board);
                scene.ModeButtons[i] = button.AddComponent<Button>();
                scene.ModeBackgrounds[i] = MakeUI("Background", button, false);
                // Each button's modeId equals its index, the same number its click passes to
                // UpdateLeaderboard.
                modes[i] = Add<UpdateLeaderboardButton>(button, ("modeId", i), ("background", scene.ModeBackgrounds[i]));
            }
            LeaderboardUI ui = scene.Leaderboard = Add<LeaderboardUI>(board, ("userInfoPrefab", row),
                ("userInfoParentObject", scene.Rows), ("updateLeaderboardButtonList", new System.Collections.Generic.List<UpdateLeaderboardButton>(modes)));
            for (int i = 0; i < 3; i++)
            {
                // Copied so each click keeps its own mode. Without the copy, the shared loop
                // variable would be 3 for every button.
                int mode = i;
                scene.ModeButtons[i].onClick.AddListener(() => ui.UpdateLeaderboard(mode));
            }
            return scene;
        }
    }
}
