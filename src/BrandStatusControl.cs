/*
 * Drives one brand tile on the tablet. updateStatus reads level and XP from BrandsManager and the
 * unlock cost from brandsLibrary, then shows either an unlock price coloured by affordability or
 * the level and XP progress. unlockBrand spends the cost, sets the level to 1, saves and calls
 * brandsArea.controlBrandStatuses. Brand ids 13, 14 and 15 show no price, are never affordable in
 * canAfford and show wipTip on hover.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BrandStatusControl : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
{
    public int brandId;
    public BrandsLibrary brandsLibrary;
    public TabletUIController brandsArea;
    public Image brandImage;
    public Sprite[] brandImages;
    public int brandPrice;
    public TMPro.TextMeshProUGUI brandPriceText;
    public float currentBrandXp;
    public int brandLevel;
    public TMPro.TextMeshProUGUI brandLevelText;
    public TMPro.TextMeshProUGUI brandXPText;
    public BrandUnlcokButton unlockButton;
    public TabletUIController tablet;
    public void updateStatus()
    {
        // The sprite is set before the early return, so ids 13, 14 and 15 still get an image and
        // only the price is blank.
        brandImage.sprite= brandImages[brandId];
        if (brandId==13 || brandId==14 || brandId==15)
        {
            brandPriceText.text = "";
            return;
        }
        brandPriceText.text = "$" + brandsLibrary.allBrands[brandId].UnlockCost.ToString();
        brandLevel = BrandsManager.instance.BrandsLevel[brandId];

        currentBrandXp = BrandsManager.instance.BrandsXP[brandId];
        if (brandLevel == 0)//Henüz açılmadı
        {
            brandPrice = brandsLibrary.allBrands[brandId].UnlockCost;
            // The button state and the red or white colour reflect the money held when
            // updateStatus last ran.
            if (brandPrice <= RunManager.instance.currentMoney)
            {
                unlockButton.canClick = true;
                brandPriceText.color = Color.white;
            }
            else
            {
                unlockButton.canClick = false;
                brandPriceText.color = Color.red;
            }
        }
        else
        {
            unlockButton.gameObject.SetActive(false);
            brandXPText.gameObject.SetActive(true);
            brandLevelText.gameObject.SetActive(true);
            brandLevelText.text = brandLevel.ToString();
            // At or above BrandMaxLevel the XP fraction is replaced; below it the text reads
            // current XP over calculateNeededBrandXP, e.g. "40 / 100".
            if (brandLevel >= brandsLibrary.allBrands[brandId].BrandMaxLevel)
            {
                brandXPText.text = "MAX LEVEL";
            }
            else
            {
                brandXPText.text = currentBrandXp.ToString() + " / " + BrandsManager.instance.calculateNeededBrandXP(brandId).ToString();
            }


        }
    }
    /// <summary>
    /// True only for a locked brand whose UnlockCost is above 1000 and within currentMoney: cost
    /// 1500 with 2000 money gives true, while cost 800 with 2000 money gives false. It overwrites
    /// brandLevel and brandPrice but leaves the UI alone.
    /// </summary>
    public bool canAfford()
    {
        bool canAfford = true;
        brandLevel = BrandsManager.instance.BrandsLevel[brandId];
        if (brandLevel==0)
        {
            brandPrice = brandsLibrary.allBrands[brandId].UnlockCost;
            if (brandPrice<=1000)
            {
                canAfford = false;
            }
            else if (brandPrice <= RunManager.instance.currentMoney)
            {
                canAfford= true;
            }
            else
            {
                canAfford = false;
            }
        }
        else
        {
            canAfford = false;//eğer markayı açtıysa  (goruntulu butondan geliyor zaten)
        }

        if (brandId == 13 || brandId == 14 || brandId == 15)
        {
            canAfford = false;
        }
        return canAfford;
    }
    /// <summary>
    /// There is no lock or money check here. The level is set before controlUnlockChallenges runs,
    /// and money is deducted before the display string is built from it.
    /// </summary>
    public void unlockBrand()
    {
        BrandsManager.instance.BrandsLevel[brandId] = 1;
        BrandsManager.instance.controlUnlockChallenges();
        RunManager.instance.summaryPanel.expenses += brandsLibrary.allBrands[brandId].UnlockCost;
        RunManager.instance.summaryPanel.totalGain -= brandsLibrary.allBrands[brandId].UnlockCost;
        RunManager.instance.updateMoney(-brandsLibrary.allBrands[brandId].UnlockCost);
        string displayStr = string.Format("${0:N0}", RunManager.instance.currentMoney);
        brandsArea.moneyText.text = displayStr;
        RunManager.instance.saveCurrents();
        brandsArea.controlBrandStatuses();

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (brandId == 13 || brandId == 14 || brandId == 15)
        {
            RunManager.instance.wipTip.transform.parent.gameObject.SetActive(true);
            RunManager.instance.wipTip.Configurate(0);
        }


    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (brandId == 13 || brandId == 14 || brandId == 15)
        {
            RunManager.instance.wipTip.transform.parent.gameObject.SetActive(false);
        }
    }
}
