/*
 * Fills one row of the challenge panel from the library entry and the saved progress and prize
 * state passed in by ChallengeManager, and handles claiming its reward. setChallenge picks one of
 * three states: claimed (button hidden, tick shown), claimable (button enabled, banner moved last)
 * or in progress (button disabled, banner moved first). Unclaimed secret challenges below target
 * show question marks in place of their text. getPrize records the claim in ChallengeManager and
 * saves.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUIPrefab : MonoBehaviour
{
    public int challengeId;
    public bool claimable;
    public bool isClaimed;
    public Configurator challengeName;
    public Configurator challengeDesc;
    public Slider progressSlider;
    public TextMeshProUGUI progressNumbers;
    public int prizeId;
    public int prizeAmount;
    public TextMeshProUGUI prizeText;
    public Button prizeButton;
    public GameObject tickObject;
    public GameObject challengeIconObject;
    public Sprite[] challengeIcons_Achieved;
    public GameObject spritesBanner;
    public bool isSecret;
    public void setChallenge(int index, ChallengeLibrary library, int prizeStatus, int progress, int target)
    {

        challengeId = index;

        // The icon array is indexed by challenge id, so it needs a sprite for every challenge.
        challengeIconObject.GetComponent<Image>().sprite = challengeIcons_Achieved[index];
        isSecret = library.allChallenges[challengeId].IsSecret;
        progressSlider.maxValue = target;
        progressSlider.value = progress;
        progressNumbers.text = progress.ToString() + "/" + target.ToString();

        prizeId = library.allChallenges[challengeId].RewardId;
        prizeAmount = library.allChallenges[challengeId].RewardAmount;
        // "N0" adds group separators and no decimals, e.g. 25000 → "$25,000" under an English
        // culture.
        prizeText.text = "$" + prizeAmount.ToString("N0");

        // A secret stays hidden only while unclaimed and below target; reaching the target reveals
        // it.
        if(prizeStatus==0 && isSecret && progress<target)
        {
            challengeName.enabled = false;
            challengeDesc.enabled = false;
            challengeName.gameObject.GetComponent<TextMeshProUGUI>().text = "?????";
            challengeDesc.gameObject.GetComponent<TextMeshProUGUI>().text = "????????????????";
        }
        else
        {
            challengeName.Id = challengeId;
            challengeName.Configurate(0);

            challengeDesc.Id = challengeId;
            challengeDesc.Configurate(0);
        }
     

        // 0 means unclaimed; any other value is treated as claimed.
        if (prizeStatus==0)
        {
            if(progress >=target)
            {
                claimable = true;
                prizeButton.interactable = true;

                spritesBanner.SetActive(true);
                spritesBanner.transform.SetAsLastSibling();
            }
            else
            {
                claimable = false;
                prizeButton.interactable = false;


                spritesBanner.SetActive(true);
                spritesBanner.transform.SetAsFirstSibling();

            }
        }
        else
        {
            isClaimed = true;
            claimable = false;
            prizeButton.gameObject.SetActive(false);

            spritesBanner.SetActive(false);

            tickObject.SetActive(true);
        }
    }
    /// <summary>
    /// Claimable rows move to the top of their parent and claimed rows to the bottom; rows in
    /// progress keep their place.
    /// </summary>
    public void controlClaimableOrder()
    {
        if(claimable)
        {
            transform.SetAsFirstSibling();
        }else if(isClaimed)
        {
            transform.SetAsLastSibling();
        }

    }
    public void getPrize()
    {
        // Only reward id 0 pays money here; other ids pay nothing here but are still marked
        // claimed.
        if(prizeId==0)
        {
            RunManager.instance.updateMoney(prizeAmount);
        }
        SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
        // Marking the claim before controlChallengeStatus lets the board warning drop this
        // challenge.
        ChallengeManager.instance.challengePrizesGet[challengeId] = 1;
        ChallengeManager.instance.controlChallengeStatus();
        prizeButton.gameObject.SetActive(false);
        spritesBanner.SetActive(false);
        tickObject.SetActive(true);
        RunManager.instance.saveCurrents();
    }
}
