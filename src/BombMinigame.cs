/*
 * Runs a two-stage bomb puzzle: toggle buttons must match a random 0/1 code, and then the round
 * either wins at once or, 40 times in 100, reveals a bomb whose cables must be cut in color order.
 * BombMinigameButton calls PassControl after each toggle, and BombMinigameCable calls CableControl
 * after each cut. Win and Lose report the outcome to MinigameManagerLBFold.
 */
using TMPro;
using UnityEngine;

public class BombMinigame : MonoBehaviour
{
    public GameObject Case;
    public GameObject Bomb;
    public GameObject[] Combines;
    public Color[] Colors;
    public BombMinigameButton[] Buttons;

    [System.NonSerialized]
    public int[] Passwords;

    [System.NonSerialized]
    public int CablePhase;

    [System.NonSerialized]
    public bool Phase1;
    [System.NonSerialized]
    public bool Phase2;

    /// <summary>
    /// Number of cables cut so far; after the nth cut it equals n, so Colors[n-1] is the color
    /// expected for that cut.
    /// </summary>
    int cuttingCable;
    GameObject selectedCombine;

    void Start()
    {
        Passwords = new int[Buttons.Length];
        for(int i = 0; i < Passwords.Length; i++)
        {
            Passwords[i] = Random.Range(0, 2);
        }

        selectedCombine = Combines[Random.Range(0, Combines.Length)];
        selectedCombine.SetActive(true);
        // Each child of the chosen layout counts as one cable, so CablePhase reaches zero on the
        // last cut.
        CablePhase = selectedCombine.transform.childCount;
    }

    public void PassControl()
    {
        bool win = true;
        for(int i = 0; i < Passwords.Length; i++)
        {
            if (Buttons[i].Number != Passwords[i])
            {
                win = false;
            }
        }

        if (win)
        {
            Phase1 = true;
            // Integer Random.Range excludes 100, so the values 0 to 39 (40 of 100) reveal the
            // bomb.
            if (Random.Range(0, 100) < 40)
            {
                Case.GetComponent<Animator>().Play("Case Open");
                Invoke("CloseBombCase", .5f);
                Invoke("OpenBomb", .1f);
            }
            else
            {
                Case.GetComponent<Animator>().Play("Case Win");
                Win();
            }
        }
    }

    void OpenBomb()
    {
        Bomb.SetActive(true);
    }

    void CloseBombCase()
    {
        Case.SetActive(false);
    }

    public void CableControl(Color cableColor)
    {
        CablePhase--;

        cuttingCable++;
        // Example: with Colors {red, blue}, the first cut must be red and the second blue; a
        // correct cut that is not the last does nothing more.
        if (Colors[cuttingCable-1] == cableColor)
        {
            if(CablePhase == 0)
            {
                Bomb.GetComponent<Animator>().Play("Bomb True");
                Invoke("Win", 1f);
                AchievementControl(13);
            }
        }
        else
        {
            Bomb.GetComponent<Animator>().Play("Bomb False");
            GetComponent<AudioSource>().Play();
            Invoke("Lose", 1f);
            AchievementControl(21);
        }
    }

    public void Win()
    {
        MinigameManagerLBFold.Instance.CloseAllMinigames(true);
    }

    public void Lose()
    {
        MinigameManagerLBFold.Instance.CloseAllMinigames(false);
    }

    // ACHIVEMENTS ///////////////////////////////////

    void AchievementControl(int id)
    {
        // Any exception from the achievement call is discarded, so it cannot interrupt the win or
        // loss.
        try
        {
            switch (id)
            {
                case 13:
                    SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_13");
                    break;

                case 21:
                    SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_21");
                    break;
                default:
                    Debug.LogError("Invalid Achievement Control ID!!!");
                    break;
            }
        }
        catch { }
    }
}
