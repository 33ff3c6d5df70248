/*
 * Holds challenge progress, targets and claim flags as parallel lists indexed by challenge id, and
 * advances them from game events. Each event method bumps a fixed range of ids. Any id at or above
 * its target is reported through getSteamAchievement, which refreshes the map board's claim
 * warning, unlocks the achievement by key and saves. The collection methods count each index of
 * their bool lists only once. openChallengeUI builds one ChallengeUIPrefab per challenge, and
 * closeChallengeUI destroys them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
    private static ChallengeManager _instance;
    public static ChallengeManager instance { get { return _instance; } }
    public ChallengeLibrary challengeLibrary;
    /// <summary>
    /// Must match challengesTarget and challengePrizesGet in length; a prize value of 0 means
    /// unclaimed.
    /// </summary>
    public List<int> challengesProgress=new List<int>();
    public List<int> challengesTarget = new List<int>();
    public List<int> challengePrizesGet = new List<int>();
    public List<GameObject> challengeList =new List<GameObject>();
    /// <summary>
    /// Seen flags per index; an index already true adds no further progress.
    /// </summary>
    public List<bool> shadyManLocations = new List<bool>();
    public List<bool> tapeColors = new List<bool>();
    public List<bool> peanutColors = new List<bool>();
    public List<bool> buildingsVisited = new List<bool>();
    [Header("For Save Dependants")]
    public bool treeAnnoyed;
    /// <summary>
    /// Consecutive count kept alongside challenge 39's progress; both are reset together.
    /// </summary>
    public int paymentDayChecks;
    public MapChallangesBoard mapChallangeBoard;
    public GameObject challengeUI;
    [Header("For UI Controls")]
    public GameObject challengePrefab;
    public Transform challengeSpawnArea;
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Shows the board warning if at least one challenge is complete and unclaimed, stopping at the
    /// first found.
    /// </summary>
    public void controlChallengeStatus()
    {
        bool canClaim=false;
        for(int i=0;i< challengesTarget.Count;i++)
        {
            if(challengesProgress[i]>= challengesTarget[i] && challengePrizesGet[i]==0)
            {
                canClaim = true;
                break;
            }
        }
        mapChallangeBoard.warning.SetActive(canClaim);
    }
    public void openChallengeUI()
    {
        challengeUI.SetActive(true);
        // Camera movement is off while the panel is open and restored in closeChallengeUI.
        RunManager.instance.cameraController.canMove = false;
        for (int i=0;i< challengesTarget.Count;i++)
        {
            GameObject _challengeGO = Instantiate(challengePrefab, challengeSpawnArea);
            challengeList.Add(_challengeGO);
            _challengeGO.transform.parent = challengeSpawnArea;
            _challengeGO.GetComponent<ChallengeUIPrefab>().setChallenge(i, challengeLibrary, challengePrizesGet[i], challengesProgress[i], challengesTarget[i]);
        }
        sizeChallengesArea(challengeSpawnArea, challengeList.Count);
        // Walking backwards, claimable rows move to the top in ascending id order and claimed rows
        // move to the bottom.
        for(int i=challengeList.Count-1;i>=0;i--)
        {
            challengeList[i].GetComponent<ChallengeUIPrefab>().controlClaimableOrder();
        }
    }
    /// <summary>
    /// With four or more rows the height becomes 175 per row (6 rows → 1050) and width delta 0;
    /// below four the size is left as it is.
    /// </summary>
    void sizeChallengesArea(Transform area,int count)
    {
        RectTransform sizeOfArea = area.gameObject.GetComponent<RectTransform>();
        if (count>=4)
        {
            float newSize = 175 * count;
            sizeOfArea.sizeDelta = new Vector2(0, newSize);
        }
    }
    public void closeChallengeUI()
    {
        challengeUI.SetActive(false);
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        RunManager.instance.cameraController.canMove = true;
        // Destroy takes effect at the end of the frame; the list is cleared right after queuing
        // all of them.
        for (int i=challengeList.Count-1;i>=0;i--)
        {
            Destroy(challengeList[i]);
        }
        challengeList.Clear();
    }
    /// <summary>
    /// Ids 0–3 are set, not incremented, to realDayCounter minus 1, so their progress can also go
    /// down.
    /// </summary>
    public void dayAdded()
    {
        for(int i=0;i<4;i++)
        {
            challengesProgress[i]= RunManager.instance.mapController.realDayCounter-1;
            if(challengesProgress[i]>=challengesTarget[i])
            {
                getSteamAchievement(i);
            }
        }
    }
    /// <summary>
    /// Ids 4–7 advance together; each event method below likewise advances its own fixed range of
    /// ids.
    /// </summary>
    public void orderSentCorrect()
    {
        for(int i = 4; i < 8; i++)
        {
            challengesProgress[i]++;
            if (challengesProgress[i] >= challengesTarget[i])
            {
                getSteamAchievement(i);
            }
        }
    }
    public void collectibleCollected()
    {
        for (int i = 14; i < 17; i++)
        {
            challengesProgress[i]++;
            if (challengesProgress[i] >= challengesTarget[i])
            {
                getSteamAchievement(i);
            }
        }
    }
    public void bubblePopGamePlayed()
    {
        for (int i = 21; i < 24; i++)
        {
            challengesProgress[i]++;
            if (challengesProgress[i] >= challengesTarget[i])
            {
                getSteamAchievement(i);
            }
        }
    }
    public void DrinkGot()
    {
        for (int i = 24; i < 27; i++)
        {
            challengesProgress[i]++;
            if (challengesProgress[i] >= challengesTarget[i])
            {
                getSteamAchievement(i);
            }
        }
    }
    public void BlackMarketSells()
    {
        for (int i = 27; i < 30; i++)
        {
            challengesProgress[i]++;
            if (challengesProgress[i] >= challengesTarget[i])
            {
                getSteamAchievement(i);
            }
        }
    }
    public void BankInterest()
    {
        for (int i = 33; i < 36;i++)
        {
            challengesProgress[i]++;
            if (challengesProgress[i] >= challengesTarget[i])
            {
                getSteamAchievement(i);
            }
        }
    }
    public void ItemCleaned()
    {
        for (int i = 41; i < 45; i++)
        {
            challengesProgress[i]++;
            if (challengesProgress[i] >= challengesTarget[i])
            {
                getSteamAchievement(i);
            }
        }
    }
    /// <summary>
    /// The first report of a given index counts once toward id 30 and saves at once; later reports
    /// do nothing.
    /// </summary>
    public void PeanutsControl(int index)
    {
        if(peanutColors[index]==false)
        {
            peanutColors[index] = true;
            challengesProgress[30]++;
            RunManager.instance.saveCurrents();
            if (challengesProgress[30] >= challengesTarget[30])
            {
                getSteamAchievement(30);
            }
        }
    }
    public void TapesControl(int index)
    {
        if (tapeColors[index] == false)
        {
            tapeColors[index] = true;
            challengesProgress[31]++;
            RunManager.instance.saveCurrents();
            if (challengesProgress[31] >= challengesTarget[31])
            {
                getSteamAchievement(31);
            }
        }
    }
    public void ShadyManControl(int index)
    {
        if (shadyManLocations[index] == false)
        {
            shadyManLocations[index] = true;
            challengesProgress[37]++;
            RunManager.instance.saveCurrents();
            if (challengesProgress[37] >= challengesTarget[37])
            {
                getSteamAchievement(37);
            }
        }
    }
    public void BuildingsControl(int index)
    {
        if (buildingsVisited[index] == false)
        {
            buildingsVisited[index] = true;
            challengesProgress[36]++;
            RunManager.instance.saveCurrents();
            if (challengesProgress[36] >= challengesTarget[36])
            {
                getSteamAchievement(36);
            }
        }
    }
    /// <summary>
    /// A reset zeroes both counters; otherwise both advance by one. Both cases save.
    /// </summary>
    public void paymentsDayControl(bool needReset)
    {
        if(needReset)
        {
            paymentDayChecks = 0;
            challengesProgress[39]=0;
        }
        else
        {
            paymentDayChecks++;
            challengesProgress[39]++;
            if (challengesProgress[39] >= challengesTarget[39])
            {
                getSteamAchievement(39);
            }
        }

        RunManager.instance.saveCurrents();
    }
    /// <summary>
    /// One-step increment for ids without their own event method; an id outside the lists throws.
    /// </summary>
    public void singleAchievementControl(int achievementId)
    {
        challengesProgress[achievementId]++;
        if (challengesProgress[achievementId] >= challengesTarget[achievementId])
        {
            getSteamAchievement(achievementId);
        }
    }
    /// <summary>
    /// Called on every increment at or above target, not only the first time. The key is "ach" plus
    /// the id, e.g. 17 → "ach17"; any exception, including from saving, is logged as a warning and
    /// not rethrown.
    /// </summary>
    public void getSteamAchievement(int id)
    {
        try
        {
            controlChallengeStatus();
            string achievementKey = "ach" + id.ToString();
            SteamAchievementManager.Instance.Achieve(achievementKey);
            RunManager.instance.saveCurrents();
        }
        catch (System.Exception ex)
        {

            Debug.LogWarning($"Warning when getting Steam achievement for ID '{id}': {ex.Message}");
        }

    }
}
