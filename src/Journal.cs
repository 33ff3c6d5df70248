/*
 * Opens the in-world journal when it is right-clicked or double-left-clicked, unless the tutorial
 * is at step 21, which hands off to TutorialManager instead. Opening pauses the game with
 * Time.timeScale 0, refreshes statistics and the current sticker page, and shows the panel. Once
 * the day timer has reached zero, opening also pays out every PayMoney in the scene and offers the
 * End Day button. CloseJournal sets timeScale back to 1.
 */
using System;
using UnityEngine;

public class Journal : MonoBehaviour
{
    public static Journal Instance;
    [NonSerialized] public bool IsJournalOpen;

    public GameObject Mark;
    public GameObject JournalPanel;
    public GameObject StatisticPanel, StickerPanel;
    public GameObject EndDayButton;

    private int page = 0;
    /// <summary>
    /// Seconds allowed between the two clicks of a double click.
    /// </summary>
    private float doubleClickThreshold = 0.3f;
    private float clickCount = 0;
    private float firstClickTime = 0;

    public AudioClip[] Sounds;
    AudioSource audioSource;


    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        audioSource = transform.GetChild(0).GetComponent<AudioSource>();
    }

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if (GameManager.Instance.Tutorial && TutorialManager.Instance.Step == 21)
            {
                TutorialManager.Instance.GetBlackMarketeer();
            }
            else 
            {
                OpenJournal(); 
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            // Example: a click at 5.0 s records 5.0; a second click at 5.2 s makes the count 2 and
            // opens the journal, while one at 5.4 s resets the count and starts a new pair at 5.4.
            if (Time.time > firstClickTime + doubleClickThreshold)
                clickCount = 0;

            clickCount++;

            if (clickCount == 1)
            {
                firstClickTime = Time.time;
            }
            else if (clickCount >= 2)
            {
                clickCount = 0;

                if (GameManager.Instance.Tutorial && TutorialManager.Instance.Step == 21)
                {
                    TutorialManager.Instance.GetBlackMarketeer();
                }
                else
                {
                    // Only the double-click path calls GeneralMovement.OnMouseUp before opening;
                    // the right-click path does not.
                    GetComponent<GeneralMovement>().OnMouseUp();
                    OpenJournal();
                }
            }
        }
    }



    public void OpenJournal()
    {
        PlayAudio(0);
        Time.timeScale = 0f;

        // Runs each time the journal is opened while the timer is at zero or below, not just the
        // first time.
        if(Timer.Instance.TotalSecond <= 0)
        {
            foreach(PayMoney item in FindObjectsByType<PayMoney>(FindObjectsSortMode.None))
            {
                item.AddMoney();
            }
        }

        IsJournalOpen = true;
        StatisticManager.Instance.ShowForJournal();
        // The second argument is the page times 12, so page 2 passes 24.
        StickerManager.Instance.ShowStickers(page, page * 12);
        JournalPanel.SetActive(true);

        if(Timer.Instance.TotalSecond <= 0)
        {
            EndDayButton.SetActive(true);
        }
    }

    public void OpenMark()
    {
        Mark.SetActive(true);
    }

    public void OpenStatistic()
    {
        PlayAudio(0);
        StickerPanel.SetActive(false);
        StatisticPanel.SetActive(true);
    }

    public void OpenSticker()
    {
        PlayAudio(0);
        StickerPanel.SetActive(true);
        StatisticPanel.SetActive(false);
    }

    public void OpenPage(int pageId)
    {
        PlayAudio(0);
        page = pageId;
        StickerManager.Instance.ShowStickers(page, page * 12);
    }

    public void CloseJournal()
    {
        Time.timeScale = 1f;
        PlayAudio(1);
        IsJournalOpen = false;
        JournalPanel.SetActive(false);
    }

    public void EndDay()
    {
        if(GameManager.Instance.Tutorial)
        {
            TutorialManager.Instance.FinishTutorial();
        }
        else
        {
            GameManager.Instance.EndDay();
        }
       
    }

    /// <summary>
    /// Index 0 is used for opening and page turns, index 1 for closing; Sounds needs at least two
    /// clips.
    /// </summary>
    private void PlayAudio(int id)
    {
        audioSource.clip = Sounds[id];
        audioSource.Play();
    }

}
