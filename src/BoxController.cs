/*
 * Tracks one packing box's contents, lids, stamps and tape. When the box is put on a conveyor, it
 * either grades the box against its order or flags it for refund or destruction. Grading in
 * controlOrder compares item ids with the wanted order and prices the result with difficulty,
 * order-type, time and coffee modifiers. Missing-stamp penalties are then subtracted, and the
 * outcome is reported to the conveyor, the order list, the summary panel and the money total.
 * Update moves a conveyor box toward pos[1] (refunded boxes only) and then pos[2]. boxInTruckArea
 * empties the box and hands it to physics for stacking.
 */
using System;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using UnityEngine.Events;
using System.Security.Cryptography;
using TMPro;
using Cinemachine;

public class BoxController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Rigidbody2D rb;
    public List<GeneralItemController> itemsInside= new List<GeneralItemController>();
    public BoxLidController[] lids;
    public List<GameObject> stickersApplied= new List<GameObject>();
    public BoxInsidesController insidesCollider;
    public Transform stickersArea;
    public float stickerPosLimitX;
    public float stickerPosLimitY;
    public int maxItemCapacity;
    public int boxType;
    public bool canPutBack;
    [Header("State")]
    public bool isItemBox;
    public bool isClosed;
    public bool isSealed;
    public bool canDoAction;
    public bool hasBreakableStamp;
    public bool hasFlammableStamp;
    public bool hasChemicalStamp;
    public bool hasRadioactiveStamp;
    public bool hasHeavyStamp;
    public bool hasWetStamp;
    public bool hasOrderStamp;
    public Stamp currentOrderStamp; 
    public DuctTape currentTape;
    public bool canGoConveyor;
    public bool hasCat;
    public bool canOpenItemBox;
    public GameObject[] tapePoints;

    [Header("For Fillings")]
    public bool hasFilling;
    public int fillingColorId;
    public GameObject[] fillings;

    public GameObject recycleIcon;

   

    /// <summary>
    /// Filled by putOnConveyor; Update moves toward pos[1] and pos[2] only.
    /// </summary>
    public Transform[] pos = new Transform[3];

    [Header("ForMovement")]
    public bool inConveyor;
    public bool isRefunded;
    public bool needRefund;
    public bool needDestroy;
    /// <summary>
    /// Latch flags for the conveyor path; refundBox clears them so a refunded box repeats the
    /// route.
    /// </summary>
    bool pos1Reached;
    bool pos2Reached;
    public float moveSpeed;

    [Header("ForOrders")]
    public int orderIndex;
    [Header("OrderControlTest")]
    public List<int> order= new List<int>();
    public List<int> items = new List<int>();
    public int value;
    /// <summary>
    /// Slots 0–5 are the breakable, flammable, chemical, radioactive, heavy and wet stamp
    /// penalties, slot 6 the missing filling and slot 7 any unprotected fragile item;
    /// controlPenalty fills them and sums them into totalPenalty.
    /// </summary>
    public int[] penaltyValues;
    public int totalPenalty;

    [Header("ForTruckControls")]
    public bool inTruckArea;
    public bool hasBreakableItem;
    public bool itemBroke;
    public GameObject itemBrokeObj;
    public GameObject stackController;
    public GameObject dropControl;

    ConveyorBelt conveyor;



    private void Update()
    {
        // A box that is not refunded fails the first test, so the else branch latches pos1Reached
        // and heads straight for pos[2]. A refunded box first travels to pos[1], then continues to
        // pos[2].
        if (inConveyor && !inTruckArea)
        {
            if (transform.position != pos[1].position && !pos1Reached && isRefunded)
            {
                transform.position = Vector3.MoveTowards(transform.position, pos[1].position, moveSpeed * Time.deltaTime);
            }
            else
            {
                pos1Reached = true;
                if (transform.position != pos[2].position && !pos2Reached)
                {
                    transform.position = Vector3.MoveTowards(transform.position, pos[2].position, moveSpeed * Time.deltaTime);
                }
            }
        }
    }

    public void enableLids()
    {
        for (int i = 0; i < lids.Length; i++)
        {
            lids[i].controlStatus();
        }
    }

    public void disableLids()
    {
        for (int i = 0; i < lids.Length; i++)
        {
            lids[i].canClick = false;
        }
    }

    /// <summary>
    /// Returns true when no lid is open, including when the box has no lids.
    /// </summary>
    public bool fullyClosed()
    {
        bool close = true;
        for (int i = 0; i < lids.Length; i++)
        {
            if (lids[i].isOpen)
            {
                close = false;
                break;
            }
        }
        return close;
    }

    public void ItemMovementControl(bool canDrag)
    {
        for (int i = 0; i < itemsInside.Count; i++)
        {
            itemsInside[i].gameObject.GetComponent<ObjectMovement>().canMove = canDrag;
        }
    }

    /// <summary>
    /// True moves every contained item to the "Default" layer, false to "SelectedItem".
    /// </summary>
    public void ItemInteractionControl(bool interactionControl)
    {
        if (interactionControl)
        {
            for (int i = 0; i < itemsInside.Count; i++)
            {
                itemsInside[i].gameObject.layer = LayerMask.NameToLayer("Default");
            }
        }
        else
        {
            for (int i = 0; i < itemsInside.Count; i++)
            {
                itemsInside[i].gameObject.layer = LayerMask.NameToLayer("SelectedItem");
            }
        }
    }

    public void TapesControl()
    {
        if (stickersApplied.Count > 0)
        {
            isSealed=true;
        }
        else
        {
            isSealed = false;
        }
    }

    /// <summary>
    /// Destroys every sticker and clears all stamp flags; orderIndex, hasFilling and
    /// currentOrderStamp are left unchanged.
    /// </summary>
    public void TapeRemoved()
    {
        for (int i = stickersApplied.Count - 1; i >= 0; i--)
        {
            Destroy(stickersApplied[i]);
        }
        stickersApplied.Clear();
        hasOrderStamp = false;
        hasBreakableStamp = false;
        hasFlammableStamp = false;
        hasHeavyStamp = false;
        hasWetStamp = false;
        hasChemicalStamp = false;
        hasRadioactiveStamp = false;
        isSealed = false;
    }

    public void putOnConveyor(ConveyorBelt belt,Transform pos1, Transform pos2,Transform pos3,float boxSpeed)
    {
        // Resets value so an earlier grading cannot carry into this one.
        value = 0;
        conveyor = belt;
        pos[0] = pos1;
        pos[1]= pos2;
        pos[2]= pos3;
        moveSpeed = boxSpeed;
        inConveyor = true;
        // Grading needs both an order index of zero or more and at least one item. An empty box
        // with no cat falls through to needDestroy.
        if (orderIndex >= 0 && itemsInside.Count>0) 
        { 
           controlOrder();
        }
        else
        {
            conveyor.boxAdded(false);
            if (itemsInside.Count > 0 || hasCat) 
            {
                needRefund = true;

                


                if (hasOrderStamp) 
                {
                    SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[1]); 
                    value = RunManager.instance.orders.returnItemsValues(itemsInside);
                    // Integer math truncates, e.g. items worth 55 give 1650 / 100 = 16, charged as
                    // -16.
                    value = (value * 30) / 100;
                    string text = "-$" + value.ToString();
                    value = -value;
                    PrintManager.Instance.Print(text, 3, transform.position, Color.red, 2f, 20, true);
                    RunManager.instance.summaryPanel.wrongOrdersSent++;
                    // moneyCut records the positive fine while totalGain takes the negative value.
                    RunManager.instance.summaryPanel.moneyCut += - value;
                    RunManager.instance.summaryPanel.totalGain += value;
                    RunManager.instance.updateMoney(value);
                }
            }
            else
            {
                needDestroy = true;
            }
        }
    }

    /// <summary>
    /// Each wanted id found in the box uses up that item, so order [3,3] needs two 3s. Matched ids
    /// are then removed from the order. The order passes only if both lists end up empty, so extra
    /// items fail too. Example: order [3,5] with box [5,3,7] leaves [7], which fails.
    /// </summary>
    void controlOrder()
    {
        bool passed = false; 
        List<int> itemIds= new List<int>();
        List<int> sames= new List<int>();
        items.Clear();
        order.Clear();
        for (int i=0;i< itemsInside.Count; i++) 
        { 
            int itemId = itemsInside[i].GetComponent<GeneralItemController>().ItemId;
            // Id 234 is left out of matching and experience, but its object still counts in
            // itemsSent and is removed from SpawnedItemObjs.
            if (itemId != 234)
            {
                items.Add(itemId);
                itemIds.Add(itemId);
            }
        }

        RunManager.instance.orders.controlOnlyOneCompanyChallenge(items);
        List<int> wantedOrder = RunManager.instance.orders.returnWantedOrder(orderIndex);

        for (int i=0;i< wantedOrder.Count; i++) 
        {
            int neededItemId = wantedOrder[i];
            order.Add(neededItemId);
        }

        // Compared with the count after matching to detect that no wanted item was found at all.
        int originalOrderCount = order.Count;

        // Greedy matching: each order entry consumes the first equal item still unmatched.
        for (int i = 0; i < order.Count; i++)
        {
            for (int j = 0; j < items.Count; j++)
            {
                if (order[i] == items[j])
                {
                    sames.Add(order[i]);
                    items.RemoveAt(j);
                    break;
                }
            }
        }

        for (int i = 0; i < sames.Count; i++)
        {
            // List.Remove drops one occurrence per matched slot, so order [3,3] against a single 3
            // leaves [3] and fails.
            order.Remove(sames[i]);
        }

        if (order.Count<=0 && items.Count<=0) 
        {
            ChallengeManager.instance.orderSentCorrect();
            passed = true;
            SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
            for (int i = 0; i < itemsInside.Count; i++)
            {
                RunManager.instance.orders.SpawnedItemObjs.Remove(itemsInside[i].gameObject);
            }
            for (int i = 0; i < itemIds.Count; i++)
            {
                BrandsManager.instance.controlItemForXp(itemIds[i]);
            }
            RunManager.instance.summaryPanel.ordersCompleted++;
            RunManager.instance.summaryPanel.itemsSent+=itemsInside.Count;
            RunManager.instance.generalBoxGiver.CurrentBoxList.Remove(gameObject);
        }

        if (passed)
        {
            // Base pay is the order's value scaled by the difficulty multiplier and truncated to
            // an int.
            value = RunManager.instance.orders.valueOfOrders[orderIndex];
            value = (int)(value*RunManager.instance.moneyMultiplier[GameController.instance.difficulty]);

            // Only one bonus applies. Quick is checked first, then special, then gift. Quick or
            // special pays ×2, or ×3 with unlock 16 or 22. Gift pays ×2 only with unlock 23.
            if (RunManager.instance.orders.controlOrderIsQuickOrder(orderIndex, passed))
            {
                if (PackingAreaController.instance.Unlocks[16] >= 1)
                {
                    value *= 3;
                }
                else
                {
                    value *= 2;
                }

            }
            else
            {
                if (RunManager.instance.orders.controlOrderSpecialOrder(orderIndex))
                {
                    if (PackingAreaController.instance.Unlocks[22] >= 1)
                    {
                        value *= 3;
                    }
                    else
                    {
                        value *= 2;

                    }
                }

                else
                {
                    if (RunManager.instance.orders.controlOrderGiftOrder(orderIndex))
                    {
                        if (PackingAreaController.instance.Unlocks[23] >= 1)
                        {
                            value *= 2;
                        }
                    }
                }
            }


            if (RunManager.instance.TimesUp) 
            {
                // Halving comes before unlock 18's extra fifth. Example: base 100, multiplier 1,
                // quick with unlock 16 gives 300; after time-up that is 150; +30 gives 180.
                value /= 2;
            }

            if (PackingAreaController.instance.Unlocks[18] >= 1)
            {
                value += value/5;
            }
        }
        else
        {
            SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[1]);

            // Achievement 18 fires only when not a single wanted item matched.
            if(order.Count == originalOrderCount) 
            {
                ChallengeManager.instance.singleAchievementControl(18);
            }

            value = RunManager.instance.orders.valueOfOrders[orderIndex];
            // A failure costs 30% of the order value, e.g. 100 gives 30.
            value = (value * 30) / 100;

            RunManager.instance.summaryPanel.wrongOrdersSent++;
            RunManager.instance.summaryPanel.moneyCut += value;
            RunManager.instance.summaryPanel.totalGain -= value ;
        }

        string symbol = "";
        Color color = Color.green;
        if (!passed)
        {

            // Unlock 21 waives the charge while ProtectionActTriggered is false and then sets it.
            // Otherwise coffee bonus 2, if active, waives the charge and is used up.
            if (!RunManager.instance.ProtectionActTriggered && PackingAreaController.instance.Unlocks[21] >= 1)
            {
                value = 0;
                RunManager.instance.ProtectionActTriggered = true;
            }
            else
            {
                if (CoffeeBonuses.instance.bonusControls[2] == true)
                {
                    value = 0;
                    CoffeeBonuses.instance.bonusControls[2] = false;
                    CoffeeBonuses.instance.drinkController.closeDrink();

                }
            }

            color = Color.red;
            symbol += "-";  
            // Negated so updateMoney subtracts the charge.
            value *= -1;
        }
        else
        {
            // Penalties are based on value after the order-type and time modifiers but before
            // coffee doubling.
            controlPenalty();
         
            // On success, coffee bonus 2 cancels all penalties and is used up.
            if (CoffeeBonuses.instance.bonusControls[2]) 
            {
                totalPenalty = 0;
                CoffeeBonuses.instance.bonusControls[2] = false;
                CoffeeBonuses.instance.drinkController.closeDrink();
            }

            // Doubling comes after penalties were computed, so penalties are not doubled with it.
            if (CoffeeBonuses.instance.bonusControls[1] == true)
            {
                value *= 2;
                CoffeeBonuses.instance.bonusControls[1] = false;
                CoffeeBonuses.instance.drinkController.closeDrink();

            }

            // moneyGain records the amount before penalties; totalGain gets the net.
            RunManager.instance.summaryPanel.moneyGain += value;
            value -= totalPenalty;
            RunManager.instance.summaryPanel.totalGain += value;
        }
        // The magnitude is printed; the sign comes from symbol.
        string text = symbol + "$" + Mathf.Abs((float)value).ToString();
        string penaltyValue = "-$" + totalPenalty.ToString();
        PrintManager.Instance.Print(text, 3, transform.position, color, 2f, 20,true);
        if (totalPenalty > 0) 
        {
            RunManager.instance.orders.printer.printWarning(this);
            PrintManager.Instance.PrintPenalty(penaltyValue, 3f, transform.position);
        }
        conveyor.boxAdded(passed);
        // Failed boxes are flagged for refund; passed ones are frozen by sealItemStickers.
        if (!passed) 
        { 
            needRefund = true;
        }
        else 
        { 
            needRefund = false;
            isRefunded = false;
            sealItemStickers();
        }
        RunManager.instance.orders.controlOrderDone(orderIndex, passed);
        RunManager.instance.updateMoney(value);
    }

    /// <summary>
    /// For each stamp category missing while at least one item needs it, the slot is set to value ×
    /// penaltyMultiplier / 100, charged once however many items match. Example: value 200 and
    /// multiplier 10 give 20 per slot. Slot 6 charges a box without filling that holds a fragile
    /// item.
    /// </summary>
    public void controlPenalty()
    {
      
            CalculatePenaltyIfStampMissing(hasBreakableStamp, x => x.IsFragile, 0);
            CalculatePenaltyIfStampMissing(hasFlammableStamp, x => x.IsFlammable, 1);
            CalculatePenaltyIfStampMissing(hasChemicalStamp, x => x.IsChemical, 2);
            CalculatePenaltyIfStampMissing(hasRadioactiveStamp, x => x.IsRadioactive, 3);
            CalculatePenaltyIfStampMissing(hasHeavyStamp, x => x.IsHeavy, 4);
            CalculatePenaltyIfStampMissing(hasWetStamp, x => x.IsWet, 5);
            CalculatePenaltyIfStampMissing(hasFilling, x => x.IsFragile, 6);

            // Slot 7 is charged once if any fragile item is unprotected, whatever stamps the box
            // has.
            foreach (GeneralItemController item in itemsInside)
            {
            if (!item.isProtected)
            {
                if (item.IsFragile)
                {
                    penaltyValues[7] = (int)((value * GameController.instance.penaltyMultipliers[GameController.instance.difficulty]) / 100);
                    break;
                }
            }
            }
        
        // All eight slots are summed, including slots not set in this call, and the sum is added
        // to totalPenalty, which is not reset here.
        for (int i = 0; i < penaltyValues.Length; i++)
        {
            totalPenalty += penaltyValues[i];
        }
        RunManager.instance.summaryPanel.updatePenalties(penaltyValues);
        RunManager.instance.summaryPanel.moneyCut += totalPenalty;
    }

    private void CalculatePenaltyIfStampMissing(bool hasStamp, System.Func<GeneralItemController, bool> predicate, int penaltyIndex)
    {
       
            if (!hasStamp)
            {
                foreach (GeneralItemController item in itemsInside)
                {
                    if (predicate.Invoke(item))
                    {
                        penaltyValues[penaltyIndex] = (int)((value * GameController.instance.penaltyMultipliers[GameController.instance.difficulty]) / 100);
                        break;
                    }
                }
            }
        
    }


    /// <summary>
    /// Makes the box draggable and its lids clickable again, and clears the path latches so Update
    /// routes it via pos[1].
    /// </summary>
    public void refundBox()
    {
        isRefunded = true;
        pos1Reached = false;
        pos2Reached = false;
        this.GetComponent<ObjectMovement>().canMove = true;
        canDoAction = true;
        enableLids();
    }

    /// <summary>
    /// Setting orderIndex to -1 makes a later putOnConveyor treat the box as having no order.
    /// </summary>
    public void removeOrderStamp()
    {
        for (int i = 0; i < stickersApplied.Count; i++)
        {
            if (stickersApplied[i] != null && stickersApplied[i].GetComponent<Stamp>() != null && stickersApplied[i].GetComponent<Stamp>().isOrderStamp)
            {
                GameObject stampForBin = stickersApplied[i];
                stickersApplied.Remove(stickersApplied[i]);
                Destroy(stampForBin);
                orderIndex = -1;
            }
        }
    }


    /// <summary>
    /// Removing each item's and sticker's Rigidbody2D and Collider2D, and making the box collider
    /// solid, freezes the contents in place; Destroy takes effect at the end of the frame.
    /// </summary>
    public void sealItemStickers()
    {
        GetComponent<BoxCollider2D>().isTrigger = false;
        for (int i = 0; i < itemsInside.Count; i++)
        {
            Destroy(itemsInside[i].gameObject.GetComponent<Rigidbody2D>());
            Destroy(itemsInside[i].gameObject.GetComponent<Collider2D>());
        }
        for (int i = 0; i < stickersApplied.Count; i++)
        {
            Destroy(stickersApplied[i].gameObject.GetComponent<Rigidbody2D>());
            Destroy(stickersApplied[i].gameObject.GetComponent<Collider2D>());
        }
    }

    public bool allLidsClosed()
    {
        bool allClosed = true;
        for (int i = 0; i < lids.Length; i++)
        {
            if (lids[i].isOpen)
            {
                allClosed = false;
                break;
            }
        }
        return allClosed;
    }

    /// <summary>
    /// Breakage risk is recorded before the items are destroyed, because it is read from the
    /// contents. Gravity and the stack and drop controllers then let the box settle in the truck.
    /// </summary>
    public void boxInTruckArea()
    {
        inConveyor = false;
        hasBreakableItem = false;
        itemBroke = false;  
        for (int i = 0; i < itemsInside.Count; i++)
        {
            if(itemsInside[i].IsFragile && !itemsInside[i].isProtected)
            {
                hasBreakableItem = true;
                break;
            }
        }
        for (int i = itemsInside.Count - 1; i >= 0; i--)
        {
            Destroy(itemsInside[i].gameObject);
        }
        itemsInside.Clear();
        dropControl.SetActive(true);
        stackController.SetActive(true);
        GetComponent<Rigidbody2D>().gravityScale = 3;
        GetComponent<ObjectMovement>().setOrigin();
    }

    /// <summary>
    /// An item box closes as soon as it holds nothing.
    /// </summary>
    public void controlItemBox()
    {
        if (itemsInside.Count <= 0 && isItemBox)
        {
            canDoAction = false;
            disableItemBox();
        }
    }

    /// <summary>
    /// Clears the list without destroying the item objects.
    /// </summary>
    public void controlEndDay()
    {
        itemsInside.Clear();

        if (isItemBox)
        {
            canDoAction = false;
            disableItemBox();
        }     
    }

    public void disableItemBox()
    {
        // On tutorial runs, closing an item box triggers tutorial 3 and lifts the giver's tutorial
        // block.
        if (isItemBox && RunManager.instance.tutorialsNeeded)
        { 
            RunManager.instance.tutorialsController.triggerTutorial(3);
            RunManager.instance.itemBoxTrigger= false;
            RunManager.instance.generalBoxGiverController.tutorialBlock = false;
        }
        for (int i = 0; i < lids.Length; i++)
        {
            // Lids get sorting orders 1, 2, 3… in array order, play their close animation and
            // become unclickable.
            lids[i].GetComponent<SpriteRenderer>().sortingOrder = i + 1;
            lids[i].anim.SetBool("closeLid", true);
            lids[i].GetComponent<SpriteRenderer>().color = Color.white;
        }

        for (int i = 0; i < lids.Length; i++)
        {
            lids[i].canClick = false;
        }
        canOpenItemBox = false;
        isSealed = false;
        canDoAction = true;
        isClosed = true;
        recycleIcon.SetActive(true);
    }

    public void deleteBox()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Only the chosen filling is shown; fillingColor must be a valid index into fillings.
    /// </summary>
    public void fillingAdded(int fillingColor)
    {
        hasFilling = true; 
        fillingColorId = fillingColor;
        ChallengeManager.instance.PeanutsControl(fillingColor);
        for (int i = 0; i < fillings.Length; i++)
        {
            fillings[i].gameObject.SetActive(false);
        }
        fillings[fillingColorId].gameObject.SetActive(true);
    }

    /// <summary>
    /// Achievement 12 fires only when all seven stamp flags, order stamp included, are set.
    /// </summary>
    public void controlAllStickersAchievement()
    {
        bool achievementDone = true;
        if(!this.hasBreakableStamp || !this.hasFlammableStamp || !this.hasRadioactiveStamp || !this.hasChemicalStamp || !this.hasHeavyStamp || !this.hasWetStamp || !this.hasOrderStamp)
        {
            achievementDone = false;
        }
        if (achievementDone)
        {
            ChallengeManager.instance.singleAchievementControl(12);
        }
    }

    public void OnPointerEnter(PointerEventData eventData) 
    {
        // The hover cursor changes only when the box holds the cat and the cat allows hovering.
        if (hasCat && RunManager.instance.cat.canHover)
        {
            RunManager.instance.cursorController.hoveringCat();
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (hasCat && RunManager.instance.cat.canHover)
        {
            RunManager.instance.cursorController.baseStatus();
        }
    }
}
