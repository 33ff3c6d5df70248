/*
 * Drives a tablet panel that slides up from below while a dark background fades in, and slides
 * back down and deactivates itself when closed by a button or the Escape key. Opening through
 * assignBrands puts the panel at the bottom, starts the slide and refreshes the brand list.
 * openPanel switches tabs and refreshes the tab it shows. One slide coroutine runs at a time: it
 * is kept in currentAnimation and stopped before a new one starts. The confirmation screen holds
 * the brand the player picked in clickedBrand until accept or decline clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using UnityEngine.EventSystems;
using NaughtyAttributes;

public class TabletUIController : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI moneyText;
    /// <summary>
    /// Brand rows; each is given its array index as brandId on every refresh, so the inspector
    /// order sets the ids.
    /// </summary>
    [SerializeField] public BrandStatusControl[] allBrands;
    /// <summary>
    /// Brand waiting on the confirmation screen; acceptClicked unlocks it, and both accept and
    /// decline reset it to null.
    /// </summary>
    public BrandStatusControl clickedBrand;
    /// <summary>
    /// Tab roots indexed by openPanel; index 2 must hold a TabletReportScreen because openPanel
    /// reads it on every call, whatever tab is requested.
    /// </summary>
    [SerializeField] public GameObject[] tabs;
    [SerializeField] public GameObject reportButton;
    [SerializeField] public GameObject uSureScreen;
    [SerializeField] public TextMeshProUGUI uSurePrice;
    [SerializeField] public Configurator uSureText;
    [SerializeField] public UnityEngine.UI.Image[] collectibleImages;
    [SerializeField] public Configurator[] configurators;

    private RectTransform rectTransform;
    /// <summary>
    /// True from assignBrands until closeArea; gates Escape handling and stops a second close from
    /// restarting the slide.
    /// </summary>
    private bool isOpen = false;
    /// <summary>
    /// Running slide coroutine, kept so that a new open or close can stop it first; otherwise two
    /// coroutines would both write the position.
    /// </summary>
    private Coroutine currentAnimation;
    /// <summary>
    /// Anchored y values: the closed panel rests 1080 units below its open position at 0.
    /// </summary>
    private const float BOTTOM_POSITION = -1080f;
    private const float TOP_POSITION = 0f;
    private const float ANIMATION_DURATION = 0.5f;
    public GameObject TabletBackground;
    private UnityEngine.UI.Image backgroundImage;
    [SerializeField] public Sprite[] collectibleSprites;
    [SerializeField] public Sprite lockedCollectible;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // Cached once; AnimatePosition reads and writes this image's color every frame, so
        // TabletBackground needs an Image component.
        backgroundImage = TabletBackground.GetComponent<UnityEngine.UI.Image>();
    }

    public void assignBrands()
    {
        isOpen = true;
        gameObject.SetActive(true);
        // The report button shows only when realDayCounter is at least 6.
        if (RunManager.instance.mapController.realDayCounter >= 6)
        {
            reportButton.SetActive(true);
        }
        else
        {
            reportButton.SetActive(false);
        }
        // Snaps to the bottom first, so the slide always starts from the bottom position even when
        // a close animation was cut off midway.
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, BOTTOM_POSITION);

        // Stop previous animation if running
        if (currentAnimation != null)
            StopCoroutine(currentAnimation);

        currentAnimation = StartCoroutine(AnimatePosition(BOTTOM_POSITION, TOP_POSITION, ANIMATION_DURATION));

        controlBrandStatuses();
    }

    public void closeArea()
    {
        if (isOpen)
        {
            uSureScreen.SetActive(false);
            isOpen = false;

            // Stop previous animation if running
            if (currentAnimation != null)
                StopCoroutine(currentAnimation);

            // Passing true makes the coroutine deactivate the GameObject once the panel reaches
            // the bottom.
            currentAnimation = StartCoroutine(AnimatePosition(TOP_POSITION, BOTTOM_POSITION, ANIMATION_DURATION, true));
        }
    }

    /// <summary>
    /// Moves the panel's anchored y from 'from' to 'to' over duration seconds and fades the
    /// background toward black, at alpha 0.6 when opening or alpha 0 when closing; the fade starts
    /// from the image's current color, so an interrupted fade carries on from where it stopped.
    /// </summary>
    private System.Collections.IEnumerator AnimatePosition(float from, float to, float duration, bool deactivateOnComplete = false)
    {
        float elapsed = 0f;
        Vector2 currentPos = rectTransform.anchoredPosition;
        Color startColor = backgroundImage.color;
        Color targetColor = new Color(0, 0, 0, deactivateOnComplete ? 0f : 0.6f);

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // t rises from 0 toward 1 with elapsed time, and smoothstep eases both ends: 0.25
            // becomes 0.15625 and 0.5 stays 0.5. On the last frame t can pass 1; for example 1.1
            // becomes 0.968.
            float t = elapsed / duration;
            // Smooth step easing
            t = t * t * (3f - 2f * t);

            currentPos.y = Mathf.Lerp(from, to, t);
            rectTransform.anchoredPosition = currentPos;

            // Transition color from current to target
            backgroundImage.color = Color.Lerp(startColor, targetColor, t);
            yield return null;
        }

        // Sets the exact end values because the last eased frame can stop short of them.
        currentPos.y = to;
        rectTransform.anchoredPosition = currentPos;
        backgroundImage.color = targetColor;

        if (deactivateOnComplete)
        {
            gameObject.SetActive(false);
        }
    }
    void Update()
    {
        // Escape closes only while the panel is open, so a closed or closing panel ignores it.
        if (isOpen && Input.GetKeyDown(KeyCode.Escape))
        {
            this.closeArea();
        }
    }
    /// <summary>
    /// Refreshes the money label, then each brand row; updateStatus runs after brandId and
    /// brandsArea are set, so it can use them.
    /// </summary>
    public void controlBrandStatuses()
    {
        updateMoneyText();
        for (int i = 0; i < allBrands.Length; i++)
        {
            allBrands[i].brandId = i;
            allBrands[i].brandsArea = this;
            allBrands[i].updateStatus();
        }
    }

    public void updateMoneyText()
    {
        // N0 adds group separators and drops decimals; 12345 becomes $12,345 under an English
        // culture.
        string moneyString = String.Format("${0:N0}", RunManager.instance.currentMoney);
        moneyText.text = moneyString;
    }

    public void controlCollectibles()
    {
        // Index i of collectibleImages, collectibleSprites and RunManager's
        // collectibleFiguresCollected must refer to the same figure, and the last two need at
        // least as many entries as there are images.
        for (int i = 0; i < collectibleImages.Length; i++)
        {
            if (RunManager.instance.collectibleFiguresCollected[i])
            {
                collectibleImages[i].sprite = collectibleSprites[i];
            }
            else
            {
                collectibleImages[i].sprite = lockedCollectible;
            }
        }
    }

    /// <summary>
    /// Resets every configurator to option 0, hides all tabs, shows the requested one and refreshes
    /// it: brands for 0, collectibles for 1, the report screen for 2.
    /// </summary>
    public void openPanel(int tabId)
    {
        for (int k = 0; k < configurators.Length; k++)
        {
            configurators[k].Configurate(0);
        }
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(false);
        }
        // Number entry on the report screen is switched off on every tab change; areaOpened for
        // tab 2 runs after this reset.
        tabs[2].GetComponent<TabletReportScreen>().canEnterNumbers = false;
        tabs[tabId].SetActive(true);
        if (tabId == 0)
        {
            this.controlBrandStatuses();
        }
        else if (tabId == 1)
        {
            this.controlCollectibles();
        }
        else if (tabId == 2)
        {
            tabs[tabId].GetComponent<TabletReportScreen>().areaOpened();
        }
    }

    /// <summary>
    /// Returns true as soon as one brand reports canAfford. Brands at indices 13, 14 and 15 are
    /// skipped. Returns false when no brand can be afforded or the array is empty.
    /// </summary>
    public bool controlIfBrandAffordable()
    {
        bool result = false;

        for (int i = 0; i < allBrands.Length; i++)
        {
            bool canAfford = false;
            if (i == 13 || i == 14 || i == 15)
            {
                canAfford = false;
            }
            else
            {
                canAfford = allBrands[i].canAfford();
            }
            if (canAfford)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// clickedBrand must be set before this runs, or calling unlockBrand on null throws.
    /// </summary>
    public void acceptClicked()
    {
        clickedBrand.unlockBrand();
        clickedBrand = null;
        uSureScreen.SetActive(false);
    }

    public void declineClicked()
    {
        clickedBrand = null;
        uSureScreen.SetActive(false);
    }
}
