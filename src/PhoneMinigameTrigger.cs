/*
 * Makes a scene object open the phone minigame. Start closes about half of these objects at
 * random. A double left click or a single right click on an open one registers it with the manager
 * and opens minigame 2. Clean turns it off and pays 10.
 */
using UnityEngine;

public class PhoneMinigameTrigger : MinigameTrigger
{
    public GameObject IndicatorObject;

    private float clickCount;
    private float firstClickTime;
    private float doubleClickThreshold = 0.3f;
    void Start()
    {
        // An object already opened by OpenMinigame keeps that state.
        if (ForceOpened) { return; }
        if (!ForceClosed) { Playable = true; }

        // Random.Range(0, 100) returns 0 to 99, so values below 50 close the object in 50 of 100
        // cases.
        if(GameManager.Instance == null || ForceClosed || Random.Range(0, 100) < 50)
        {
            CloseMinigame();
        }
    }

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(1)) { RunMinigame(); return; }

        if (Input.GetMouseButtonDown(0))
        {
            // Clicks count as a double click only within 0.3 seconds. A click at 5.0 sets
            // firstClickTime and a click at 5.2 is the second, which runs the minigame; a click at
            // 5.5 would instead reset the count and start over.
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
        Playable = false;
        IndicatorObject.SetActive(false);
        GameManager.Instance.CreateMoney(10);
    }

    public override void OpenMinigame()
    {
        // ForceOpened makes a later Start leave this object open.
        ForceOpened = true;
        Playable = true;
        IndicatorObject.SetActive(true);
    }

    public override void CloseMinigame()
    {
        Playable = false;
        ForceClosed = true;
        IndicatorObject.SetActive(false);
    }

    public override void RunMinigame()
    {
        if (Playable)
        {
            MinigameManagerLBFold.Instance.PhoneItem = this;
            MinigameManagerLBFold.Instance.OpenMinigame(2);
        }
    }
}
