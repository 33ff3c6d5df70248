/// <summary>
/// Serializable row for one challenge, filled from the sheet by ChallengeLibrary: its id, reward
/// type and amount, whether it is secret until reached, and a name and description for each
/// language, each pair of fields sharing one suffix.
/// </summary>
[System.Serializable]
public class Challenges
{
    public int ChallengeId;
    public int RewardId;
    public int RewardAmount;
    public bool IsSecret;
    public string AchievementEn;
    public string DescEn;
    public string AchievementTr;
    public string DescTr;
    public string AchievementSc;
    public string DescSc;
    public string AchievementTc;
    public string DescTc;
    public string AchievementJ;
    public string DescJ;
    public string AchievementK;
    public string DescK;
    public string AchievementG;
    public string DescG;
    public string AchievementS;
    public string DescS;
    public string AchievementF;
    public string DescF;
    public string AchievementP;
    public string DescP;
    public string AchievementR;
    public string DescR;
    public string AchievementPl;
    public string DescPl;
    public string AchievementIt;
    public string DescIt;
}
