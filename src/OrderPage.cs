/*
 * Drives one printed order page. order, pageIndex and adressId must be set before setOrder runs.
 * setOrder reads the page's code from OrderList.specialOrderControls, marks the page gift or
 * special, writes the grouped item list, and may flag it shady or start an express countdown. It
 * also stacks the page in depth by pageIndex. Update runs the countdown, and
 * controlOrderStampButton, called from OrderList.controlOrderDone, shows the done or wrong tick
 * and locks the page once done. setWarning instead makes it a warning page, which opens its
 * penalties on a right click or a double left click.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OrderPage : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    private OrderList orderList;
    public int orderID;
    public GameObject doneTick;
    public GameObject wrongTick;
    public GameObject PaperPin;

    public TMPro.TextMeshPro orderText;
    public TMPro.TextMeshPro orderIndex;
    public int pageIndex;
    public List<int> order = new List<int>();

    public int adressId;

    public bool orderCompleted;
    public bool needToOpenPin;

    public GameObject[] pageZControls;

    public PaperShredder paperShredder;

    public GameObject warningPin;
    public bool isWarningPage;
    /// <summary>
    /// Penalty data stored by setWarning and passed to warningPaperController when the page is
    /// opened.
    /// </summary>
    private int[] tempPenalty;

    public WarningPaperController warningPaperController;

    /// <summary>
    /// Clicks within the last half second: each click adds 1, and clickController takes it off 0.5
    /// s later.
    /// </summary>
    float clickAmount;

    [Header("For Quick Orders")]
    public float quickOrderBaseChance;
    private float quickOrderChance;
    public GameObject quickOrderControl;
    public bool hasCountdown;
    public Slider quickOrderSlider;
    public float QuickOrderMaxTime;
    public float QuickOrderRemainingTime;

    [Header("For Special Orders")]
    public bool isShady;
    public bool isSpecial;
    public bool isGift;
    public GameObject shadyOrder;
    public GameObject specialOrder;
    public GameObject giftOrder;
    public int[] shadyItemList;

    private void Update()
    {
        if (hasCountdown)
        {
            // Counts down by frame time; at zero the timer stops and the express marker hides, and
            // the slider shows the remaining time every frame.
            QuickOrderRemainingTime -= Time.deltaTime;

            if (QuickOrderRemainingTime <= 0)
            {
                QuickOrderRemainingTime = 0;
                hasCountdown = false;
                quickOrderControl.SetActive(false);
            }

            quickOrderSlider.value = QuickOrderRemainingTime;
        }
    }

    public void setOrder(OrderList list)
    {
        orderList = list;

        // pageIndex indexes specialOrderControls, so it must be below that list's count. Code -3
        // sets no flag here; shady marking comes from controlIfOrderShady.
        if(list.specialOrderControls[pageIndex] == -2)
        {
            isGift = true;
            giftOrder.SetActive(true);
        }
        else if( list.specialOrderControls[pageIndex] >= 0)
        {
            isSpecial = true;
            specialOrder.SetActive(true);
        }

        // writeOrder clears ticks and any countdown through controlOrderStampButton(-1), so it
        // must run before the express roll below.
        writeOrder();

        // The shady check runs only on plain orders from day 6, once the item list is written.
        if (!isSpecial && !isGift && RunManager.instance.mapController.realDayCounter >= 6)
        {
            controlIfOrderShady();
        }

        if (RunManager.instance.mapController.realDayCounter >=5 && orderList.canGiveExpress && !isShady && !isGift && !isSpecial)
        {
            float chance = Random.Range(0f, 100f);

            // The chance grows by 1 per day after day 5 and doubles with unlock 14, capped at 100.
            // Example: base 10 on day 8 gives 13, or 26 with the unlock.
            quickOrderChance = quickOrderBaseChance + (RunManager.instance.mapController.realDayCounter - 5);

            if(PackingAreaController.instance.Unlocks[14] > 0)
            {
                quickOrderChance *= 2;
            }

            if (quickOrderChance >= 100)
            {
                quickOrderChance = 100;
            }

            // Day 5 forces the roll to 1, so it passes whenever the chance exceeds 1. It also
            // turns express off for later pages until OrderList.ClearSpawnedObjs turns it back on.
            if(RunManager.instance.mapController.realDayCounter == 5)
            {
                chance = 1;
                orderList.canGiveExpress = false;
            }

            if (chance < quickOrderChance)
            {
                quickOrderControl.SetActive(true);
                QuickOrderRemainingTime = QuickOrderMaxTime;

                // Difficulty 0 quadruples the time and day 5 doubles it. Example:
                // QuickOrderMaxTime 30 on difficulty 0 and day 5 gives 240 seconds.
                if (GameController.instance.difficulty == 0)
                {
                    QuickOrderRemainingTime *= 4;
                }

                if (RunManager.instance.mapController.realDayCounter == 5)
                {
                    QuickOrderRemainingTime *= 2;
                }

                quickOrderSlider.maxValue = QuickOrderRemainingTime;
                quickOrderSlider.value = QuickOrderRemainingTime;
                hasCountdown = true;
            }
        }

        // Sets z to -0.11 × (pageIndex + 1), for example -0.33 at index 2, so pages stack in depth
        // by index.
        Vector3 temp = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.11f * (pageIndex + 1));
        transform.localPosition = temp;

        // Each child's current z is multiplied, so a child at -0.01 on index 2 ends at -0.03.
        for (int i = 0; i < pageZControls.Length; i++)
        {
            Vector3 previus = pageZControls[i].transform.localPosition;
            Vector3 altered = new Vector3(previus.x, previus.y, pageZControls[i].transform.localPosition.z * (pageIndex + 1));
            pageZControls[i].transform.localPosition = altered;
        }
    }

    public void setWarning(int[] box)
    {
        isWarningPage = true;
        tempPenalty = box;
        warningPin.SetActive(true);
        orderIndex.gameObject.SetActive(false);

        Vector3 temp = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.11f * (pageIndex + 1));
        transform.localPosition = temp;

        for (int i = 0; i < pageZControls.Length; i++)
        {
            Vector3 previus = pageZControls[i].transform.localPosition;
            Vector3 altered = new Vector3(previus.x, previus.y, pageZControls[i].transform.localPosition.z * (pageIndex + 1));
            pageZControls[i].transform.localPosition = altered;
        }
    }

    public void writeOrder()
    {
        orderIndex.text = adressId.ToString();

        controlOrderStampButton(-1);

        writeOrderList();
    }

    public void writeOrderList()
    {
        List<int> displayOrder = new List<int>();
        List<int> displayCount = new List<int>();

        // Groups repeats while keeping first-seen order. Example: order [5, 7, 5] gives
        // displayOrder [5, 7] and counts [2, 1].
        for (int i = 0; i < order.Count; i++)
        {
            if (displayOrder.Contains(order[i]))
            {
                int indexItem = displayOrder.IndexOf(order[i]);
                displayCount[indexItem]++;
            }
            else
            {
                displayOrder.Add(order[i]);
                displayCount.Add(1);
            }
        }

        string t = "";
        // Page size follows the number of distinct ids, including 233 and 234, even though those
        // are never written.
        adjustPageSize(displayOrder);

        for (int i = 0; i < displayOrder.Count; i++)
        {
            // Each written line reads "-" plus the localized name, followed by "(xN)" when N is
            // above 1.
            if (displayOrder[i] != 233 && displayOrder[i] != 234)
            {
                t = t + "-" + orderList.getLocalizedName(displayOrder[i]);

                if (displayCount[i] > 1)
                {
                    t = t + "(x" + displayCount[i] + ")";
                }

                t = t + "\n";
            }
        }

        orderText.text = t;
    }

    public void controlOrderStampButton(int orderStatus)
    {
        // Once status 0 has been applied, later calls change nothing; any call on an open page
        // stops its countdown. Status -1 shows neither tick, and any value other than 0 or -1
        // shows the wrong tick.
        if (!orderCompleted)
        {
            hasCountdown = false;
            quickOrderControl.SetActive(false);

            if (orderStatus == 0)
            {
                doneTick.SetActive(true);
                wrongTick.SetActive(false);
                orderCompleted = true;
            }
            else if (orderStatus == -1)
            {
                doneTick.SetActive(false);
                wrongTick.SetActive(false);
            }
            else
            {
                doneTick.SetActive(false);
                wrongTick.SetActive(true);
            }
        }
    }

    private void adjustPageSize(List<int> orderAdjusted)
    {
        int orderCount = orderAdjusted.Count;

        // Pages with more than five distinct lines grow by 1.1 per extra line in text box height,
        // and in sprite height when the sprite is sliced. Example: 7 lines add 2.2.
        if (orderAdjusted.Count > 5)
        {
            if (GetComponent<SpriteRenderer>() != null && GetComponent<SpriteRenderer>().drawMode == SpriteDrawMode.Sliced)
            {
                GetComponent<SpriteRenderer>().size += new Vector2(0, (orderCount - 5) * 1.1f);
            }

            if (orderText != null)
            {
                orderText.GetComponent<RectTransform>().sizeDelta += new Vector2(0, (orderCount - 5) * 1.1f);
            }
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        if (orderCompleted)
        {
            paperShredder.outline.SetActive(true);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (orderCompleted)
        {
            paperShredder.outline.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Warning pages react only when not held in hand: a right click opens the penalties at
        // once, while a left click needs a second click within half a second.
        if(isWarningPage && !GetComponent<ObjectMovement>().inHand)
        {
            if(eventData.button == PointerEventData.InputButton.Right)
            {
                warningPaperController.gameObject.SetActive(true);
                warningPaperController.setPenalties(tempPenalty);
                warningPin.GetComponentInChildren<WarningIconControl>().stopAnimation();
                controlOrderStampButton(0);
            }
            else if(eventData.button == PointerEventData.InputButton.Left)
            {
                clickAmount++;

                // Only the count of exactly 2 opens the penalties; a third quick click reaches 3
                // and opens nothing.
                if(clickAmount == 2)
                {
                    warningPaperController.gameObject.SetActive(true);
                    warningPaperController.setPenalties(tempPenalty);
                    warningPin.GetComponentInChildren<WarningIconControl>().stopAnimation();
                    controlOrderStampButton(0);
                }

                StartCoroutine(clickController());
            }
        }
    }

    IEnumerator clickController()
    {
        yield return new WaitForSeconds(0.5f);
        clickAmount--;
    }

    void controlIfOrderShady()
    {
        int shadyItemCount = 0;

        // Every matching pair counts, so one listed item ordered twice already reaches the
        // threshold of 2; both loops stop once it is reached.
        for (int i = 0; i < shadyItemList.Length; i++)
        {
            for (int j = 0; j < order.Count; j++)
            {
                if(shadyItemList[i] == order[j])
                {
                    shadyItemCount++;

                    if(shadyItemCount >= 2)
                    {
                        isShady = true;
                        break;
                    }
                }
            }

            if (isShady)
            {
                break;
            }
        }

        if (isShady)
        {
            shadyOrder.SetActive(true);
            orderList.todaysShadyOrders.Add(adressId);
        }
    }
}
