/*
 * Keeps sticker counts for the current session and shows them page by page in an album. Displayed
 * and checked totals are the PlayerPrefs value stored under "Sticker" plus the index, added to
 * CollectedStickers, and SaveStickers writes that sum back. ShowStickers fills a fixed set of
 * slots from a start index, and ControlStickers awards achievements for each complete block of
 * twelve stickers and for the full set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StickerManager : MonoBehaviour
{
    public static StickerManager Instance;

    public Sticker Stckr;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI ProgressText;
    public GameObject Content;
    public int[] CollectedStickers;
    public GameObject[] Stickers;
    public GameObject[] Stats;
    public Sprite[] OtherSprites;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // One session counter per sticker sprite, all starting at zero; IDs passed to AddSticker
        // must be below Stckr.Sprites.Length.
        CollectedStickers = new int[Stckr.Sprites.Length];
    }

    public void AddSticker(int stickerID)
    {
        CollectedStickers[stickerID]++;
        StatisticManager.Instance.CollectedStickers++;
    }

    public void ShowStickers(int page, int startIndex)
    {
        Content.transform.localPosition = Vector3.zero;
        int CountOpened = 0; 
        // Slot i shows sticker startIndex + i, so startIndex + Stickers.Length must not exceed the
        // sprite count, and Stats must be at least as long as Stickers.
        for (int i = 0; i < Stickers.Length; i++)
        {
            // Example: a 300 by 240 sprite is drawn 100 by 80 in the album slot and 60 by 48 in
            // the stats icon.
            Stickers[i].GetComponent<RectTransform>().sizeDelta = new Vector2(Stckr.Sprites[i + startIndex].rect.width / 3, Stckr.Sprites[i + startIndex].rect.height / 3);
            Stats[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(Stckr.Sprites[i + startIndex].rect.width / 5, Stckr.Sprites[i + startIndex].rect.height / 5);

            int count = PlayerPrefs.GetInt("Sticker" + (i + startIndex).ToString(), 0) + CollectedStickers[i + startIndex];

            if (count > 0)
            {
                CountOpened++;
                Stickers[i].GetComponent<Image>().sprite = Stckr.Sprites[i + startIndex];
                Stats[i].transform.GetChild(0).GetComponent<Image>().sprite = Stckr.Sprites[i + startIndex];
                Stats[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "x" + count.ToString();
                Stats[i].transform.GetChild(2).gameObject.SetActive(true);

                // Background by rarity: exactly 100 uses OtherSprites[4], 10 or less uses [6], and
                // anything else uses [5].
                if (Stckr.Rarities[i + startIndex] == 100)
                {
                    Stats[i].GetComponent<Image>().sprite = OtherSprites[4];
                }
                else if (Stckr.Rarities[i + startIndex] <= 10)
                {
                    Stats[i].GetComponent<Image>().sprite = OtherSprites[6];
                }
                else
                {
                    Stats[i].GetComponent<Image>().sprite = OtherSprites[5];
                }

                int starID = 0;
                // Rarity 10 or less switches the unearned star slots to OtherSprites[1] instead of
                // [0], while earned slots use [2]; for example, 75 copies of a rarity 5 sticker
                // give [2], [2], [1].
                if (Stckr.Rarities[i + startIndex] <= 10) starID = 1;

                // Under 50 copies earns one star, 50 to 99 earns two, and 100 or more earns three.
                if (count < 50)
                {
                    Stats[i].transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = OtherSprites[2];
                    Stats[i].transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = OtherSprites[starID];
                    Stats[i].transform.GetChild(2).GetChild(2).GetComponent<Image>().sprite = OtherSprites[starID];
                }
                else if (count < 100)
                {
                    Stats[i].transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = OtherSprites[2];
                    Stats[i].transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = OtherSprites[2];
                    Stats[i].transform.GetChild(2).GetChild(2).GetComponent<Image>().sprite = OtherSprites[starID];
                }
                else
                {
                    Stats[i].transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = OtherSprites[2];
                    Stats[i].transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = OtherSprites[2];
                    Stats[i].transform.GetChild(2).GetChild(2).GetComponent<Image>().sprite = OtherSprites[2];
                }
            }
            else
            {
                // Uncollected stickers show their shadow sprite, a "?" count and no stars.
                Stickers[i].GetComponent<Image>().sprite = Stckr.ShadowSprites[i + startIndex];
                Stats[i].GetComponent<Image>().sprite = OtherSprites[3];
                Stats[i].transform.GetChild(0).GetComponent<Image>().sprite = Stckr.ShadowSprites[i + startIndex];
                Stats[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "?";
                Stats[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }

        NameText.GetComponent<Configurator>().Configurate(45 + page);
        // CountOpened counts only the slots on this page and is shown against a fixed 12.
        ProgressText.text = CountOpened.ToString() + "/12";
    }

    public void SaveStickers()
    {
        // Adds the session counts onto the stored totals and leaves CollectedStickers unchanged.
        for (int i = 0; i < Stckr.Sprites.Length; i++)
        {
            int StickerLevel = PlayerPrefs.GetInt("Sticker" + i.ToString(), 0);
            PlayerPrefs.SetInt("Sticker" + i.ToString(), StickerLevel + CollectedStickers[i]);
        }
    }

    public void ControlStickers()
    {
        bool fullCollected = true;
        // Seven blocks of twelve consecutive IDs, from 0-11 up to 72-83, so at least 84 stickers
        // are needed; block 2, for example, covers 24 to 35.
        for (int i = 0; i < 7; i++)
        {
            bool sectionCollected = true;
            for (int j = (i * 12); j < (i * 12) + 12; j++)
            {
                if (PlayerPrefs.GetInt("Sticker" + j.ToString(), 0) + CollectedStickers[j] == 0)
                {
                    sectionCollected = false;
                    fullCollected = false;
                    // One missing sticker rules out both its block and the full set, so the rest
                    // of the block is skipped.
                    break;
                }
            }

            // Block i earns achievement i + 1, and all seven blocks together earn achievement 0.
            if (sectionCollected) AchievementControl(i + 1);
        }

        if (fullCollected) AchievementControl(0);
    }

    private void AchievementControl(int id)
    {
        // Exceptions from the achievement call are discarded and do not reach the caller; id 0 is
        // tested apart from the 1 to 7 chain, and ids outside 0 to 7 set nothing.
        try
        {
            if (id == 0)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_0");
            }

            if (id == 1)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_1");
            }
            else if (id == 2)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_2");
            }
            else if (id == 3)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_3");
            }
            else if (id == 4)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_4");
            }
            else if (id == 5)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_5");
            }
            else if (id == 6)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_6");
            }
            else if (id == 7)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_7");
            }
        }
        catch { }
    }
}
