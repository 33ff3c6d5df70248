/*
 * Makes a scene object open the signature minigame. Unlike the phone and wallet triggers, Start
 * leaves it playable unless there is no GameManager or it is forced closed. A double left click or
 * a right click registers it and opens minigame 4. Clean marks it done, pays 10 and adds to the
 * security score, so it cannot be run again until OpenMinigame resets IsClean.
 */
using UnityEngine;

public class SignatureMinigameTrigger : MinigameTrigger
{
    public GameObject Indicator;
    /// <summary>
    /// Set only at runtime; true once this object's signature has been completed.
    /// </summary>
    [System.NonSerialized]
    public bool IsClean;

    private float clickCount;
    private float firstClickTime;
    private float doubleClickThreshold = 0.3f;

    private void Start()
    {
        if (ForceOpened) { return; }
        if (!ForceClosed) { Playable = true; }

        if (GameManager.Instance == null || ForceClosed)
        {
            CloseMinigame();
        }       
    }

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(1)) { RunMinigame(); return; }

        if (Input.GetMouseButtonDown(0))
        {
            // A second click within 0.3 seconds of the first runs the minigame; a later click
            // restarts the count from that click.
            if (Time.time > firstClickTime + doubleClickThreshold)
            {
                clickCount = 0;
            }
            clickCount++;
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
        StatisticManager.Instance.SecurityScore++;
    }

    public override void OpenMinigame()
    {
        // Reopening clears IsClean, so a finished object can be played again.
        ForceOpened = true;
        Playable = true;
        IsClean = false;
        Indicator.SetActive(true);
    }

    public override void CloseMinigame()
    {
        Playable = false;
        ForceClosed = true;
        Indicator.SetActive(false);
    }

    public override void RunMinigame()
    {
        if (Playable && !IsClean)
        {
            MinigameManagerLBFold.Instance.SignatureItem = this;
            MinigameManagerLBFold.Instance.OpenMinigame(4);
        }
    }
}
