/*
 * Marks a scene object as needing a clean and opens the cleaning minigame on a right click or a
 * left double-click. At Start an object not forced open becomes unclean and playable half the
 * time; otherwise it is closed. Clean pays 10 and advances the tutorial at step 14, and
 * OpenMinigame and CloseMinigame force either state from outside.
 */
using UnityEngine;

public class CleaningMinigameTrigger : MinigameTrigger
{
    public int Id;
    public GameObject Indicator;
    [System.NonSerialized] public bool IsClean;
    private float doubleClickThreshold = 0.3f;
    private float clickCount = 0;
    private float firstClickTime = 0;

    private void Start()
    {
        // An object forced open before Start keeps its state and skips the random close.
        if (ForceOpened)
        {
            return;
        }
        if (!ForceClosed)
        {
            Playable = true;
        }

        // Range(0, 100) < 50 matches 0–49, a 50 in 100 chance; having no GameManager always closes
        // it.
        if (GameManager.Instance == null || ForceClosed || Random.Range(0, 100) < 50)
        {
            CloseMinigame();
        }
    }

    private void OnMouseOver()
    {

        if (Input.GetMouseButtonDown(1))
        {
            RunMinigame();
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A click later than 0.3 seconds after the first one starts a new count: clicks at 5.0
            // and 5.2 run the game, while 5.0 and 5.5 count as two single clicks.
            if (Time.time > firstClickTime + doubleClickThreshold)
            {
                clickCount = 0;
            }
            ++clickCount;
            if (clickCount == 1)
            {
                firstClickTime = Time.time;
            }
            else if (clickCount >= 2)
            {
                clickCount = 0;
                RunMinigame();
            }
        }
    }

    public void Clean()
    {
        IsClean = true;
        Playable = false;
        Indicator.SetActive(false);
        GameManager.Instance.CreateMoney(10);
        if (GameManager.Instance.Tutorial)
        {
            if (TutorialManager.Instance.Step == 14)
            {
                TutorialManager.Instance.CleaningDone = true;
                TutorialManager.Instance.StepControl();
            }
        }
    }

    public override void OpenMinigame()
    {
        // Setting ForceOpened makes a later Start leave this state as it is.
        ForceOpened = true;
        Playable = true;
        IsClean = false;
        Indicator.SetActive(true);
    }

    public override void CloseMinigame()
    {
        IsClean = true;
        Playable = false;
        ForceClosed = true;
        Indicator.SetActive(false);
    }

    public override void RunMinigame()
    {
        // The manager is told which object is being cleaned before it opens minigame 1.
        if (Playable && !IsClean)
        {
            MinigameManagerLBFold.Instance.CleaningItem = this;
            MinigameManagerLBFold.Instance.OpenMinigame(1);
        }
    }
}
