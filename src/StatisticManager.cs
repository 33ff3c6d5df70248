/*
 * Gathers gameplay counters for the current session and shows them in journal text fields. It adds
 * these counters to the saved totals in GameManager.Instance.loadedData to compute the score and
 * award achievements. Nothing in this class sets the counters; they start at 0, and the three
 * public methods only read them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class StatisticManager : MonoBehaviour
{
    public static StatisticManager Instance;

    public TextMeshProUGUI TotalScoreText, MnyErnText, CstmrCntText, PhoneNumCntText, TItemText, FItemText, SteItemText, DelItemText, 
        TrshItemText, SecurityText, BlackMarketText, DelItemMonText, TrshItemMonText, FalseItemMonText, ThiefStolenMonText;

    /// <summary>
    /// These are session counts on each new instance. The saved totals are kept separately in
    /// GameManager.Instance.loadedData.
    /// </summary>
    [System.NonSerialized] public int MoneyEarned, CustomerCount, PhoneNumberCount, TotalGivedItem, TrueItem, FalseItem, 
        StealingItem, DeletedItem, TrashItem, CollectedStickers, MinigamesComplated, PurchasedItemCount, GivedBoardingPass, GivedAccesories, GivedClothing, 
        GivedElectronic, GivedPharmacy, GivedPersonal, GivedOtherItem, DeletedItemMoney, TrashItemMoney, FalseItemMoney, ThiefStolenMoney, RotationReseted;
    
    [System.NonSerialized] public float SecurityScore, BlackMarketScore;

    private void Awake() => Instance = this;

    /// <summary>
    /// The text fields show session counts only. The total score also includes saved totals and is
    /// filled in only outside the tutorial.
    /// </summary>
    public void ShowForJournal()
    {
        MnyErnText.text = MoneyEarned.ToString();
        CstmrCntText.text = CustomerCount.ToString();
        PhoneNumCntText.text = PhoneNumberCount.ToString();
        TItemText.text = TrueItem.ToString();
        FItemText.text = FalseItem.ToString();
        SteItemText.text = StealingItem.ToString();
        DelItemText.text = DeletedItem.ToString();
        TrshItemText.text = TrashItem.ToString();
        SecurityText.text = SecurityScore.ToString();
        BlackMarketText.text = BlackMarketScore.ToString();
        DelItemMonText.text = DeletedItemMoney.ToString();
        TrshItemMonText.text = TrashItemMoney.ToString();
        FalseItemMonText.text = FalseItemMoney.ToString();
        ThiefStolenMonText.text = ThiefStolenMoney.ToString();
        if (!GameManager.Instance.Tutorial)
            TotalScoreText.text = CalculateScore().ToString("N0");
    }

    public int CalculateScore()
    {
        // Example with session plus saved sums of 12 correct items, 3 wrong items, 5 trashed
        // items, day 4 and 250.7 money: 900 - 50 + 400 + 250 = 1500. The int cast drops any
        // fraction of the money.
        int itemScore = (100 * (TrueItem + GameManager.Instance.loadedData.TrueItem - (FalseItem + GameManager.Instance.loadedData.FasleItem)));
        int trashPenalty = ((10 * (TrashItem + GameManager.Instance.loadedData.TrashItem)));
        int dayScore = (100 * GameManager.Instance.loadedData.Day);
        int moneyScore = (int)(MoneyEarned + GameManager.Instance.loadedData.Money);
        int result = itemScore - trashPenalty + dayScore + moneyScore;
        // A negative total is reported as 0.
        if (result < 0)
            result = 0;
        return result;
    }

    public void AchievementControl()
    {
        // Each tiered group sets only the highest tier it reaches in this call, so 60 combined
        // minigames sets the 50 tier alone. The black market and security checks are independent
        // of each other. Any exception is caught and ignored.
        try
        {
            if (MinigamesComplated + GameManager.Instance.loadedData.MinigamesComplated >= 100)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_46");
            else if (MinigamesComplated + GameManager.Instance.loadedData.MinigamesComplated >= 50)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_45");
            else if (MinigamesComplated + GameManager.Instance.loadedData.MinigamesComplated >= 10)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_44");
            else if (MinigamesComplated + GameManager.Instance.loadedData.MinigamesComplated >= 1)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_43");

            if(BlackMarketScore + GameManager.Instance.loadedData.BlackMarketScore >= 10)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_40");
            if (SecurityScore + GameManager.Instance.loadedData.SecurityScore >= 10)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_39");

            if (TotalGivedItem + GameManager.Instance.loadedData.TotalGivedItem >= 1000)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_38");
            else if (TotalGivedItem + GameManager.Instance.loadedData.TotalGivedItem >= 500)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_37");
            else if (TotalGivedItem + GameManager.Instance.loadedData.TotalGivedItem >= 250)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_36");
            else if (TotalGivedItem + GameManager.Instance.loadedData.TotalGivedItem >= 100)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_35");
            else if (TotalGivedItem + GameManager.Instance.loadedData.TotalGivedItem >= 50)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_34");
            else if (TotalGivedItem + GameManager.Instance.loadedData.TotalGivedItem >= 25)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_33");

            // This check uses the session count alone, with no saved total added.
            if (RotationReseted >= 10)
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_30");

        }
        catch { }
    }
}
