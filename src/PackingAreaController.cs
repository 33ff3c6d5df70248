/*
 * Holds the packing station's saved counts of boxes, stickers, consumables, upgrades and unlocks,
 * and moves them to and from the scene objects. itemBought sends each shop purchase, by the range
 * of its id, to the unlocks, the capacity upgrades or getConsumable, which adds stock up to a
 * capacity limit and then checks the all-stocked achievement. updateItemsInPackingArea pushes the
 * counts into the scene and shows unlocked objects, while updateItemsRemaining copies the scene's
 * remaining amounts back.
 */
using System.Collections.Generic;
using Cinemachine;
using NaughtyAttributes;
using UnityEngine;

public class PackingAreaController : MonoBehaviour
{
    /// <summary>
    /// boxAmounts entries 0 to 3 are filled by ids 111, 110, 109 and 100 in that order.
    /// usableAmounts holds tape, bubble wrap and foam at 0, 1 and 2.
    /// </summary>
    [Header("SaveControls")] public int[] boxAmounts;
    public int[] stickersAmount;
    public int[] usableAmounts;
    public int[] upgradeControls;

    [Header("ConsumableCapacityControls")]
    public int[] consumableMaxCapacityControls;
    [Header("PackingAreaItems")]
    public GeneralBoxGiverController boxGiver;

    public StickersAndFillings[] stickers;

    public StickersAndFillings Foam;
    public CuttingMatController CuttingMat;

    public DuctTapeMachine ductTapeMachine;

    public BubbleWrapRoll bubbleWrap;
    public DuctTapeMachine duckTape;

    public BarcodeReaderController barcodeReaderController;

    public GameObject Radio;

    public GameObject CatPillow;

    public int matColorId, tapeColorId, fillingColorId;

    private static PackingAreaController _instance;
    public static PackingAreaController instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// The first instance is kept; any later one destroys its whole GameObject.
    /// </summary>
    void Awake()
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

    private void Start()
    {
        // Capacities are raised before the scene objects are filled.
        controlMaxCapacity();
        updateItemsInPackingArea();
    }

    public void itemBought(int ShopId, int amount)
    {
        // Ids below 100 count up an unlock and ignore amount. Ids of 1000 and above are upgrades:
        // 1003 raises upgradeControls[3] and adds amount to capacity 3 straight away. Ids from 100
        // to 999 are consumables.
        if (ShopId < 100)
        {
            Unlocks[ShopId] = Unlocks[ShopId] + 1;
        }
        else if (ShopId >= 1000)
        {
            upgradeControls[ShopId - 1000]++;
            ChallengeManager.instance.singleAchievementControl(10); //upgrade
            consumableMaxCapacityControls[ShopId - 1000]+=amount;
        }
        else
        {
            getConsumable(ShopId, amount);
        }

    }

    public void getConsumable(int Id, int amount)
    {
        if (Id == 111)
        {
            // Stock is added and then clamped: 30 in stock plus 10 with a limit of 35 gives 35.
            boxAmounts[0] = boxAmounts[0] + amount;
            if (boxAmounts[0] >= consumableMaxCapacityControls[0])
            {
                boxAmounts[0] = consumableMaxCapacityControls[0];
            }
        }
        else if (Id == 110)
        {
            boxAmounts[1] = boxAmounts[1] + amount;
            if (boxAmounts[1] >= consumableMaxCapacityControls[0])
            {
                boxAmounts[1] = consumableMaxCapacityControls[0];
            }
        }
        else if (Id == 109)
        {
            boxAmounts[2] = boxAmounts[2] + amount;
            if (boxAmounts[2] >= consumableMaxCapacityControls[0])
            {
                boxAmounts[2] = consumableMaxCapacityControls[0];
            }
        }
        else if (Id == 100)
        {
            boxAmounts[3] = boxAmounts[3] + amount;
            if (boxAmounts[3] >= consumableMaxCapacityControls[0])
            {
                boxAmounts[3] = consumableMaxCapacityControls[0];
            }
        }
        else if (Id == 101 || Id == 102 || Id == 103 || Id == 104 || Id == 105 || Id == 106 || Id == 107)
        {
          // For example, id 103 fills stickersAmount[2] and is limited by capacity index 3.
          stickersAmount[Id-101] =  stickersAmount[Id-101] + amount;
          if (stickersAmount[Id - 101] >= consumableMaxCapacityControls[Id - 100])
          {
              stickersAmount[Id - 101] = consumableMaxCapacityControls[Id - 100];
          }
        }

        else if (Id == 114)
        {
           usableAmounts[0] = usableAmounts[0] + amount;
           if (usableAmounts[0] >= consumableMaxCapacityControls[Id - 104])
           {
               usableAmounts[0] = consumableMaxCapacityControls[Id - 104];
           }
        }

        else if (Id == 112)
        {
            usableAmounts[1] = usableAmounts[1] + amount;
            if (usableAmounts[1] >= consumableMaxCapacityControls[Id - 104])
            {
                usableAmounts[1] = consumableMaxCapacityControls[Id - 104];
            }
        }

        else if (Id == 113)
        {
            usableAmounts[2] = usableAmounts[2] + amount;
            if (usableAmounts[2] >= consumableMaxCapacityControls[Id - 104])
            {
                usableAmounts[2] = consumableMaxCapacityControls[Id - 104];
            }
        }
        // Ids not matched above change nothing but still run this check.
        controlMaxAchievement();
    }

    /// <summary>
    /// Indexed by shop id below 100, and the values are purchase counts.
    /// </summary>
    public List<int> Unlocks = new List<int>();
    public void controlMaxCapacity()
    {
        for (int i = 0; i < consumableMaxCapacityControls.Length; i++)
        {
            // Adds 5 per upgrade level to the stored limit, so a limit of 20 with 2 upgrades
            // becomes 30. Each call adds again, and upgradeControls must be at least as long as
            // this array.
            consumableMaxCapacityControls[i] = consumableMaxCapacityControls[i]+upgradeControls[i] * 5;
        }
    }

    public void updateItemsInPackingArea()
    {
        boxGiver.updateBoxes();
        for (int i = 0; i < stickers.Length; i++)
        {
            // The first two stickers are never activated here. Sticker i from index 2 on is shown
            // only when Unlocks[i + 2] is exactly 1, so sticker 2 depends on Unlocks[4].
            if(i>=2&&Unlocks[i+2]==1)
            {
                stickers[i].gameObject.SetActive(true);
            }
            // Counts are copied even to stickers that stay hidden.
            stickers[i].remainingAmount = stickersAmount[i];
            stickers[i].updateUI();
        }
        Foam.remainingAmount = usableAmounts[2];
        Foam.updateUI();
        Foam.controlPallette();
        bubbleWrap.remainingAmount = usableAmounts[1];
        bubbleWrap.updateUI();
        duckTape.remainingAmount = usableAmounts[0];
        duckTape.updateUI();
        CuttingMat.controlPallette();
        ductTapeMachine.controlPallette();
        
        if (Unlocks[12] > 0) //radio
        {
            Radio.SetActive(true);
        }
        if (Unlocks[13] > 0) //barcode reader
        {
            barcodeReaderController.transform.parent.gameObject.SetActive(true);
        }
        if (Unlocks[26] > 0) //cat pillow
        {
            CatPillow.SetActive(true);
            RunManager.instance.cat.goPillow();
        }
    }

    public void updateItemsRemaining()
    {
        for (int i = 0; i < boxGiver.allBoxes.Length; i++)
        {
            // boxAmounts must have at least as many entries as the box giver has boxes.
            boxAmounts[i] = boxGiver.allBoxes[i].remainingAmount;
        }

        for (int i = 0; i < stickers.Length; i++)
        {
            stickersAmount[i] = stickers[i].remainingAmount;
        }

        usableAmounts[0] = duckTape.remainingAmount;
        usableAmounts[1] = bubbleWrap.remainingAmount;
        usableAmounts[2] = Foam.remainingAmount;
    }

    public void controlMaxAchievement()
    {
        bool maxAchievement=true;
        // The achievement needs all four box counts, all seven sticker counts and all three usable
        // counts at 35 or more.
        if (boxAmounts[0] < 35 || boxAmounts[1] < 35 ||boxAmounts[2] < 35 ||boxAmounts[3] < 35 || stickersAmount[0] < 35 || stickersAmount[1] < 35||
            stickersAmount[2] < 35||stickersAmount[3] < 35||stickersAmount[4] < 35||stickersAmount[5] < 35 || stickersAmount[6] < 35 ||
            usableAmounts[1] < 35||usableAmounts[2] < 35||usableAmounts[0] < 35)
        {
            maxAchievement = false;
        }

        if (maxAchievement)
        {
            ChallengeManager.instance.singleAchievementControl(32);//maximum in packing instructions
        }
    }
}
