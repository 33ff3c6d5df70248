/*
 * Scene object that opens the bomb minigame on a right click or a left double click, but only
 * while Playable. Start closes some untouched triggers at random, OpenMinigame and CloseMinigame
 * force the state, and Clean pays 10 money, raises the security score and deletes the item.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BombMinigameTrigger : MinigameTrigger
{
    public GameObject IndicatorObject;

    float clickCount = 0;
    float firstClickTime = 0;
    float doubleClickThreshold = .3f; // time window for double clicking

    void Start()
    {
        if (ForceOpened) return;

        if(ForceClosed == false)
            Playable = true;

        // Without a GameManager the trigger is always closed; otherwise a roll below 20 out of 100
        // closes it.
        if (GameManager.Instance == null || ForceClosed || Random.Range(0, 100) < 20)
        {
            CloseMinigame();
        }
    }

    public void Clean()
    {
        Playable = false;
        IndicatorObject.SetActive(false);
        GameManager.Instance.CreateMoney(10);
        StatisticManager.Instance.SecurityScore++;
        StartCoroutine(GetComponent<Item>().Delete(transform.position));
    }

    public override void OpenMinigame()
    {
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
            MinigameManagerLBFold.Instance.BombItem = this;
            MinigameManagerLBFold.Instance.OpenMinigame(0);
        }
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(1))
        {
            RunMinigame();
        }
        else if (Input.GetMouseButtonDown(0))
        {
            // Example: a click at 5.0 s opens the window, a second click at 5.2 s counts as a
            // double click, and one at 5.4 s starts over as a new first click.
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
}
