/*
 * Makes a suitcase in the scene open the suitcase minigame, and rolls which sticker each of its
 * Stickers shows. Start and OpenMinigame both roll the stickers. A double left click or a right
 * click registers this suitcase and opens minigame 5. Clean marks it done, pays 10, adds to the
 * black market score and advances the tutorial at step 18.
 */
using UnityEngine;

public class SuitcaseMinigameTrigger : MinigameTrigger
{
    public int Id;
    public GameObject Indicator;
    public Sticker[] Stickers;
    [System.NonSerialized]
    public bool IsClean;

    private float clickCount;
    private float firstClickTime;
    private float doubleClickThreshold = 0.3f;

    private void Start()
    {
        if(ForceOpened) { return; }
        if (!ForceClosed) { Playable = true; }

        if (GameManager.Instance == null || ForceClosed)
        {
            CloseMinigame();
            // A closed suitcase returns before rolling, so its stickers keep whatever they already
            // showed.
            return;
        }

        for (int i = 0; i < Stickers.Length; i++)
        {
            int a;
            // Picks a random sprite index and keeps it only if a roll of 0 to 99 is at most that
            // sprite's rarity. Rarity 30 accepts 31 of 100 rolls, and rarity 99 or more always
            // accepts. A rejected index means a fresh pick of both the index and the roll.
            do
            {
                a = Random.Range(0, Stickers[i].Sprites.Length);
            } while (Random.Range(0, 100) > Stickers[i].Rarities[a]);
            Stickers[i].SetSticker(a);
        }
    }

    private void OnMouseOver()
    {
        if(Input.GetMouseButtonDown(1)) { RunMinigame(); return; }

        if (Input.GetMouseButtonDown(0))
        {
            // A second left click within 0.3 seconds of the first runs the minigame; a slower
            // click starts a new count.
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
        StatisticManager.Instance.BlackMarketScore++;

        // The tutorial moves on only when this clean happens at its sticker step.
        if(GameManager.Instance.Tutorial && TutorialManager.Instance.Step == 18)
        {
            TutorialManager.Instance.StickersDone = true;
            TutorialManager.Instance.StepControl();
        }
    }

    public override void OpenMinigame()
    {
        ForceOpened = true;
        Playable = true;
        IsClean = false;
        Indicator.SetActive(true);

        // Reopening rolls new stickers, so each run of this suitcase may show different ones.
        for (int i = 0; i < Stickers.Length; i++)
        {
            int a;
            do
            {
                a = Random.Range(0, Stickers[i].Sprites.Length);
            } while (Random.Range(0, 100) > Stickers[i].Rarities[a]);
            Stickers[i].SetSticker(a);
        }
    }

    public override void CloseMinigame()
    {
        Playable = false;
        ForceClosed = true;
        Indicator.SetActive(false);
    }

    public override void RunMinigame()
    {
        if(Playable && !IsClean)
        {
            MinigameManagerLBFold.Instance.SuitcaseItem = this;
            MinigameManagerLBFold.Instance.OpenMinigame(5);
        }
    }
}
