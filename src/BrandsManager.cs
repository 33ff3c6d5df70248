/*
 * Keeps per-brand level and XP lists, indexed like brandsLibrary.allBrands, and levels brands up
 * as delivered items award XP. controlItemForXp maps an item to its brand by name and calls getXP,
 * which adds XP until it reaches the threshold from calculateNeededBrandXP. At that point it
 * raises the level, shows the level-up UI for 3.55 seconds and carries over the remainder.
 * Level-ups and full unlocks also feed achievement progress through ChallengeManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BrandsManager : MonoBehaviour
{
    /// <summary>
    /// Singleton; a second instance destroys its own GameObject in Awake.
    /// </summary>
    private static BrandsManager _instance;
    public static BrandsManager instance { get { return _instance; } }
    public BrandsLibrary brandsLibrary;
    public ItemLibrary allItems;
    public ChallengeManager challengeManager;
    public float[] brandUnlcokXpMultiplier;
    [Header("Brands")]
    public List<int> BrandsLevel=new List<int>();
    public List<float> BrandsXP = new List<float>();
    public Animator BrandLevelUpUI;
    public Image brandLogo;
    public Sprite[] brandSprites;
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
    public void getXP(int brandId, float xpAmount)
    {
        // A brandId of -1 (no brand matched) and brands already at max level are ignored.
        if(brandId>=0 && BrandsLevel[brandId]<brandsLibrary.allBrands[brandId].BrandMaxLevel)
        {
            BrandsXP[brandId] += xpAmount;
            float neededXP= calculateNeededBrandXP(brandId);
            // At most one level is gained per call; XP beyond the threshold stays stored for later
            // calls.
            if (BrandsXP[brandId]>=neededXP)
            {
                
                BrandsLevel[brandId]++;
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[12]);
                BrandLevelUpUI.SetBool("brandLvlUp", true);
                brandLogo.sprite = brandSprites[brandId];
                StartCoroutine(lvlUpAnimClose());
                // Counts progress on achievement 9 at every level-up that reaches level 3 or
                // above, not only the first.
                if (BrandsLevel[brandId] >= 3)
                {
                    ChallengeManager.instance.singleAchievementControl(9);
                }
                // Subtracts the threshold computed before the level rose; e.g. threshold 1200 and
                // XP 1250 gives one level and 50 left.
                BrandsXP[brandId] -= neededXP;
            }
        }

    }
    IEnumerator lvlUpAnimClose()
    {
        yield return new WaitForSeconds(3.55f);
        BrandLevelUpUI.SetBool("brandLvlUp", false);
    }
    /// <summary>
    /// If several brands share a name, the last match wins. Each delivered item gives 50 XP, except
    /// items 233 and 234, which give none.
    /// </summary>
    public void controlItemForXp(int itemId)
    {
        // Stays -1 if no brand name matches, which getXP treats as no brand.
        int brandId=-1;
        string b = allItems.items[itemId].Brand;
        for(int i=0;i< brandsLibrary.allBrands.Count;i++)
        {
            if(brandsLibrary.allBrands[i].BrandName==b)
            {
                brandId = i;
            }
        }
        if(itemId != 233 && itemId != 234)
        {
            getXP(brandId, 50);
        }
    }
    /// <summary>
    /// The threshold scales with the brand's share of all items, then with the difficulty
    /// multiplier, then is rounded to the nearest hundred.
    /// </summary>
    public float calculateNeededBrandXP(int brandId)
    {
        int itemCountOfBrand=0;
        string b = brandsLibrary.allBrands[brandId].BrandName;
        for(int i=0;i< allItems.items.Count;i++)
        {
            if(allItems.items[i].Brand==b)
            {
                itemCountOfBrand++;
            }
        }
        // Integer arithmetic before conversion: 12 brand items out of 100 give 1200; 7 out of 300
        // give 70000/300 = 233.
        float neededXp = itemCountOfBrand * 10000/allItems.items.Count;
        // Truncates to int and then rounds hundreds: 233 × 1.3 = 302.9 → 302 → 3.02 → 3 → 300; a
        // product under 50 rounds to a threshold of 0.
        float roundedXp= Mathf.Round((int)(neededXp * brandUnlcokXpMultiplier[GameController.instance.difficulty]) / 100f);
        roundedXp *= 100;
        return roundedXp;
    }
    /// <summary>
    /// Advances achievement 8 by one, then checks the all-brands condition.
    /// </summary>
    public void controlUnlockChallenges()
    {
        challengeManager.singleAchievementControl(8);
        controlUnlockBrandsAchievement();
    }
    /// <summary>
    /// Achieved only when every brand is at level 1 or higher; an empty list also counts as
    /// achieved.
    /// </summary>
    public void controlUnlockBrandsAchievement()
    {
        bool achieved = true;
        for(int i=0;i< BrandsLevel.Count;i++)
        {
            if(BrandsLevel[i]<1)
            {
                achieved=false;
            }
        }
        if(achieved)
        {
            challengeManager.controlChallengeStatus();
            challengeManager.getSteamAchievement(8);
        }

    }
 }
