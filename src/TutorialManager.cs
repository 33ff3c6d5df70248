/*
 * Drives the tutorial as a numbered sequence held in Step. For the current step, StepControl
 * decides whether to wait for a flag or a table count, advance at once, or start the Adjustments
 * coroutine, which activates the next scene object after a delay. NextStep increments Step and
 * shows the matching text through Configurator. The public flags are only read in this class, so
 * gated steps pass only once they are set elsewhere. Adjustments(11) ends the run by reloading
 * scene 1 after eight seconds.
 */
using NaughtyAttributes;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    public bool Active;

    [Space(10)]
    public int Step;

    [Foldout("Self")]
    public GameObject Bubble;

    [Foldout("Self")]
    public GameObject OkButton;

    [Foldout("Self")]
    public Configurator Text;


    [Foldout("Oher")]
    public GameObject Security;

    [Foldout("Oher")]
    public GameObject Marketeer;

    [Foldout("Oher")]
    public GameObject Items;
    [Foldout("Oher")]
    public GameObject Items2;

    [Foldout("Oher")]
    public GameObject HumanObj;
    [Foldout("Oher")]
    public GameObject HumanObj2;
    [Foldout("Oher")]
    public GameObject HumanObj3;

    [Foldout("Oher")]
    public GameObject Phone;

    [Foldout("Oher")]
    public GameObject Thief;

    [Foldout("Oher")]
    public GameObject CleaningTrigger;

    [Foldout("Oher")]
    public GameObject StickerTrigger;

    [Foldout("Oher")]
    public GameObject JournalObj;

    [Foldout("Oher")]
    public GameObject Box;

    // Controlers
    [System.NonSerialized]
    public bool ItemsOnTable = false;
    /// <summary>
    /// Non-serialized like the other controller flags, so each one starts false on every scene
    /// load; step 4 waits on this one.
    /// </summary>
    [System.NonSerialized]
    public bool Rotate = false;
    [System.NonSerialized]
    public bool HumanItem = false;
    [System.NonSerialized]
    public bool HumanCalled = false;
    [System.NonSerialized]
    public bool PayMoneyGetted = false;
    [System.NonSerialized]
    public bool ThiefSprayyed = false;
    [System.NonSerialized]
    public bool CleaningDone = false;
    [System.NonSerialized]
    public bool StickersDone = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (Active)
        {
            // The tutorial always runs with the first difficulty generator.
            GameManager.Instance.SelectedDifficultyGenerator = GameManager.Instance.DifficultyGenerators[0];
            StartCoroutine(Adjustments(0));
        }
    }

    public void StepControl()
    {
        // Step 1 advances inside Adjustments(1) rather than here.
        if (Step == 1)
        {
            StartCoroutine(Adjustments(1));
        }
        else if (Step == 2)
        {
            // Step 18 and the even steps from 2 to 14 wait for a condition and show the OK button
            // once it holds; calling StepControl before then does nothing.
            if (GameManager.Instance.ItemsOnTable.Count >= 3)
            {
                NextStep();
                OkButton.SetActive(true);
            }
        }
        else if (Step == 3)
        {
            // Step 17 and the odd steps from 3 to 13 advance at once and hide the OK button, and
            // some of them also start the next timed event.
            NextStep();
            OkButton.SetActive(false);
        }
        else if (Step == 4)
        {
            if (Rotate)
            {
                NextStep();
                OkButton.SetActive(true);
            }
        }
        else if (Step == 5)
        {
            NextStep();
            OkButton.SetActive(false);
            StartCoroutine(Adjustments(2));
        }
        else if (Step == 6)
        {
            if (HumanItem)
            {
                NextStep();
                OkButton.SetActive(true);
            }
        }
        else if (Step == 7)
        {
            NextStep();
            OkButton.SetActive(false);
            StartCoroutine(Adjustments(3));
        }
        else if (Step == 8)
        {
            if (HumanCalled)
            {
                NextStep();
                OkButton.SetActive(true);
                // Unlike the other gated steps, step 8 also starts Adjustments(5), which activates
                // HumanObj3 four seconds later.
                StartCoroutine(Adjustments(5));
            }
        }
        else if (Step == 9)
        {
            NextStep();
            OkButton.SetActive(false);
        }
        else if (Step == 10)
        {
            if (PayMoneyGetted)
            {
                NextStep();
                OkButton.SetActive(true);
            }
        }
        else if (Step == 11)
        {
            NextStep();
            OkButton.SetActive(false);
            StartCoroutine(Adjustments(6));
        }
        else if (Step == 12)
        {
            if (ThiefSprayyed)
            {
                NextStep();
                OkButton.SetActive(true);
            }
        }
        else if (Step == 13)
        {
            NextStep();
            OkButton.SetActive(false);
            StartCoroutine(Adjustments(7));
        }
        else if (Step == 14)
        {
            if (CleaningDone)
            {
                NextStep();
                OkButton.SetActive(true);
            }
        }
        else if (Step == 15)
        {
            NextStep();
            // Steps 15, 16 and 19 advance and keep the OK button visible.
            OkButton.SetActive(true);
        }
        else if (Step == 16)
        {
            NextStep();
            OkButton.SetActive(true);
        }
        else if (Step == 17)
        {
            NextStep();
            OkButton.SetActive(false);
            StartCoroutine(Adjustments(8));
        }
        else if (Step == 18)
        {
            if (StickersDone)
            {
                NextStep();
                OkButton.SetActive(true);
            }
        }
        else if (Step == 19)
        {
            NextStep();
            OkButton.SetActive(true);
        }
        else if (Step == 20)
        {
            // Step 20 increments Step directly, so no new text is configured; Adjustments(9) hides
            // the bubble instead.
            Step++;
            StartCoroutine(Adjustments(9));
        }
        else if (Step == 21)
        {
            // Step 21 leads to Adjustments(11), which moves Step to 22 and ends the tutorial.
            CloseMarketeer();
        }
        else
        {
            // Step 0 and any value above 21 simply advance.
            NextStep();
        }
    }

    public void NextStep()
    {
        // On SteamOS the step after 3 is 6: Step becomes 5 here and 6 below, which skips steps 4
        // and 5 and their rotation wait, so Adjustments(2) is started here because step 5 never
        // runs.
        if (Step == 3 && SystemInfo.operatingSystem.Contains("SteamOS"))
        {
            Step += 2;
            StartCoroutine(Adjustments(2));
        }

        Step++;
        // Text is configured after the increment, so it shows the new step.
        Text.Configurate(Step);
    }

    public void ActivateItems2()
    {
        StartCoroutine(Adjustments(4));
    }

    public void GetBlackMarketeer()
    {
        StartCoroutine(Adjustments(10));
    }

    public void CloseMarketeer()
    {
        StartCoroutine(Adjustments(11));
    }


    public void FinishTutorial()
    {
        // Clears the tutorial toggle, then reloads scene 1 with time scale restored.
        Save.instance.PlayerPrefs.SetInt("TutorialToggle", 0);
        Time.timeScale = 1f;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so these delays hold while Time.timeScale is 0, as it is
    /// after PauseMenu.Open.
    /// </summary>
    public IEnumerator Adjustments(int id)
    {
        if (id == 0)
        {
            yield return new WaitForSeconds(1f);
            Security.SetActive(true);
            yield return new WaitForSeconds(.5f);
            Bubble.SetActive(true);
        }
        else if (id == 1)
        {
            // Advances Step from 1 to 2 at once; the items arrive two seconds later.
            NextStep();
            OkButton.SetActive(false);
            yield return new WaitForSeconds(2f);
            Items.SetActive(true);
            Incoming.Instance.Action();
        }
        else if (id == 2)
        {
            yield return new WaitForSeconds(4f);
            HumanObj.SetActive(true);
        }
        else if (id == 3)
        {
            yield return new WaitForSeconds(4f);
            Phone.SetActive(true);
            yield return new WaitForSeconds(1f);
            HumanObj2.SetActive(true);
        }
        else if (id == 4)
        {
            yield return new WaitForSeconds(2f);
            Items2.SetActive(true);
            Incoming.Instance.Action();
        }
        else if (id == 5)
        {
            yield return new WaitForSeconds(4f);
            HumanObj3.SetActive(true);
        }
        else if (id == 6)
        {
            yield return new WaitForSeconds(4f);
            Thief.SetActive(true);
        }
        else if (id == 7)
        {
            yield return new WaitForSeconds(2f);
            CleaningTrigger.GetComponent<MinigameTrigger>().OpenMinigame();
        }
        else if (id == 8)
        {
            yield return new WaitForSeconds(2f);
            StickerTrigger.GetComponent<MinigameTrigger>().OpenMinigame();
        }
        else if (id == 9)
        {
            // This branch never waits, so it runs to completion inside the StartCoroutine call.
            Bubble.SetActive(false);
            StatisticManager.Instance.CustomerCount = 2;
            StatisticManager.Instance.PhoneNumberCount = 1;
            Journal.Instance.OpenMark();
            JournalObj.transform.position = new Vector3(5f, 9f, 0f);
            Security.GetComponent<Animator>().Play("Leaving");
        }
        else if (id == 10)
        {
            OkButton.SetActive(false);
            Marketeer.SetActive(true);
            yield return new WaitForSeconds(.5f);
            Bubble.SetActive(true);
            // Shows the text for the current Step again without advancing it.
            Text.Configurate(Step);
            yield return new WaitForSeconds(3f);
            Box.SetActive(true);
            yield return new WaitForSeconds(1f);
            // The OK button returns 4.5 seconds after the call: 0.5 + 3 + 1.
            OkButton.SetActive(true);
        }
        else if (id == 11)
        {
            Step++;
            Bubble.SetActive(false);
            // Invoke also uses scaled time, so the eight-second delay stalls while the game is
            // paused.
            Invoke("FinishTutorial", 8f);
            Marketeer.GetComponent<Animator>().Play("Leaving");
        }
    }
}
