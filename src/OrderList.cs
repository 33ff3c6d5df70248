/*
 * Builds each day's batch of up to four customer orders and turns it into boxes of items on the
 * conveyor. firstOrderOfDay refills the address pool and calls makeOrders. makeOrders clears the
 * previous batch, seeds orderStatus and valueOfOrders, gives each order a unique address, and
 * fills order1 to order4 from a brand-filtered item pool or a fixed recipe. It then hands the
 * lists to the printer and starts the makeOrderBoxes coroutine. specialOrderControls holds one
 * code per order, read by assignOrders, makeOrderBoxes and OrderPage. controlOrderDone records
 * each result, controlAllOrdersDone reports to RunManager once all are complete, and
 * ClearSpawnedObjs removes the day's boxes and items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrderList : MonoBehaviour
{
    public ItemLibrary allItems;
    public SpecialOrdersLibrary specialOrderLibrary;
    public BrandsLibrary allBrands;
    public int orderAmount;
    public List<int> order1 = new List<int>();
    public List<int> order2 = new List<int>();
    public List<int> order3 = new List<int>();
    public List<int> order4 = new List<int>();
    /// <summary>
    /// Per-order state by order index: makeOrders seeds -1, and controlOrderDone writes 0 for a
    /// completed order and 2 for a failed one; controlAllOrdersDone counts only 0 as finished.
    /// </summary>
    public List<int> orderStatus = new List<int>();
    public List<int> valueOfOrders = new List<int>();
    public List<int> orderAdress = new List<int>();
    /// <summary>
    /// Remaining addresses to draw from; assignOrderAdresses removes each one it hands out, so an
    /// address cannot repeat until firstOrderOfDay refills the pool.
    /// </summary>
    private List<int> adressLib = new List<int>();
    public bool leftItemsCanUsed;
    public bool ordersDone;
    public PrinterController printer;
    public int totalItemCountinOrders;
    public bool canGiveExpress;
    public List<int> currentItemPool = new List<int>();

    public GameObject itemBox;
    public ConveyorBelt conveyorBelt;
    [Header("ForItemsInBoxes")]
    public List<int> orderedItemsMixed = new List<int>();
    public int itemsCountsInItemBoxes;
    public List<GameObject> SpawnedItemObjs = new List<GameObject>();

    [Header("Collectibles")]
    public GameObject[] collectibleItems;
    public float collectibleItemBaseChance;
    /// <summary>
    /// Limits collectible figures to one per day; makeOrderBoxes sets it and only ClearSpawnedObjs
    /// clears it.
    /// </summary>
    private bool collectibleSpawnedToday;

    public Transform itemBoxResetFromConveyor;
    public List<int> todaysShadyOrders = new List<int>();
    /// <summary>
    /// One code per order, by order index: -1 normal, -2 gift, -3 shady, or a value of 0 or more
    /// that is the index of a recipe in specialOrderLibrary.
    /// </summary>
    public List<int> specialOrderControls = new List<int>();
    /// <summary>
    /// Each guarantee flag makes its day-specific order type fire once; nothing in this class sets
    /// them back to false.
    /// </summary>
    private bool certainShady;
    private bool certainSpecial;
    private bool certainGift;

    public void firstOrderOfDay(int orderCount)
    {
        if (!RunManager.instance.tutorialsNeeded)
        {
            adressLib.Clear();
            // The loop end is exclusive, so the pool holds 100 through 998, 899 addresses in all.
            for (int i = 100; i < 999; i++)
            {
                adressLib.Add(i);
            }
            makeOrders(orderCount);
        }
        else
        {
            // In the tutorial only address 100 can be drawn.
            adressLib.Clear();
            adressLib.Add(100);
            makeOrders(orderCount);
        }
    }

    public void makeOrders(int orderCount)
    {
        orderAmount = orderCount;
        // Empties the previous batch so the Add calls below start from zero entries.
        clearOldOrders();

        List<List<int>> allOrders;

        // Seeds one pending status and one zero value per order; assignOrders later writes
        // valueOfOrders[j] by index, which needs these slots to exist.
        for (int i = 0; i < orderAmount; i++)
        {
            orderStatus.Add(-1);
            valueOfOrders.Add(0);
        }

        // Addresses and item lists must both be filled before the printer reads them, and the box
        // coroutine reads the filled lists and specialOrderControls.
        assignOrderAdresses();
        assignOrders();

        allOrders = new List<List<int>> { order1, order2, order3, order4 };

        printer.orderList = this;
        printer.readyOrders(orderAmount, allOrders, orderAdress);
        StartCoroutine(makeOrderBoxes());
    }

    /// <summary>
    /// orderId picks order1 to order4, so only 0 to 3 are valid.
    /// </summary>
    public List<int> returnWantedOrder(int orderId)
    {
        List<List<int>> allOrders = new List<List<int>> { order1, order2, order3, order4 };
        return allOrders[orderId];
    }

    public void controlAllOrdersDone()
    {
        ordersDone = true;

        // An empty orderStatus leaves ordersDone true, while any pending (-1) or failed (2) order
        // keeps it false.
        for (int i = 0; i < orderStatus.Count; i++)
        {
            if (orderStatus[i] != 0)
            {
                ordersDone = false;
            }
        }

        if (ordersDone)
        {
            RunManager.instance.allOrdersDoneControl();

            // Reads the flag RunManager updates in allOrdersDoneControl; the printer is reset only
            // while that flag is still false.
            if (!RunManager.instance.allOrdersDone)
            {
                printer.resetPrinter();
            }
        }


    }

    public void clearOldOrders()
    {
        totalItemCountinOrders = 0;
        ordersDone = false;
        orderAdress.Clear();
        printer.orderPageObjs.Clear();
        orderStatus.Clear();
        valueOfOrders.Clear();
        specialOrderControls.Clear();

        List<List<int>> allOrders = new List<List<int>> { order1, order2, order3, order4 };

        // Clearing in place keeps order1 to order4 as the same list objects that makeOrders later
        // passes to the printer.
        for (int j = 0; j < allOrders.Count; j++)
        {
            allOrders[j].Clear();
        }
    }

    public void controlOrderDone(int orderId ,bool orderComplete)
    {
        // Once an order is marked 0 it stays final, but a failed order (2) can still be completed
        // by a later call. For example, a fail then a completion gives 2, then 0, and counts one
        // completion.
        if (orderStatus[orderId] != 0)
        {
            if (orderComplete )
            {
                orderStatus[orderId] = 0;
                RunManager.instance.ordersCompleted++;
                RunManager.instance.updateUI();
            }
            else
            {
                orderStatus[orderId] = 2;
            }

            // The page's stamp mirrors the new status: 0 shows the done tick and 2 the wrong tick.
            printer.orderPageObjs[orderId].GetComponent<OrderPage>().controlOrderStampButton(orderStatus[orderId]);

            controlAllOrdersDone();
        }
    }

    /// <summary>
    /// These three lookups read flags that OrderPage.setOrder sets on the order's page, so the
    /// printer's page list must already hold a page at orderId.
    /// </summary>
    public bool controlOrderSpecialOrder(int orderId)
    {
        return printer.orderPageObjs[orderId].GetComponent<OrderPage>().isSpecial;
    }

    public bool controlOrderGiftOrder(int orderId)
    {
        return printer.orderPageObjs[orderId].GetComponent<OrderPage>().isGift;
    }

    public bool controlOrderIsQuickOrder(int orderId, bool orderComplete)
    {
        return printer.orderPageObjs[orderId].GetComponent<OrderPage>().hasCountdown;
    }

    public int returnItemValue(int itemId)
    {
        return allItems.items[itemId].Value;
    }

    void assignOrderAdresses()
    {
        for (int i = 0; i < orderAmount; i++)
        {
            // Int Random.Range excludes the upper bound, so any pool index can be drawn. Removing
            // the value keeps addresses unique: from {100, 101, 102}, drawing 101 leaves {100,
            // 102} for the next order.
            int wantedAdress = adressLib[Random.Range(0, adressLib.Count)];
            orderAdress.Add(wantedAdress);
            adressLib.Remove(wantedAdress);
        }
    }

    void assignOrders()
    {
        List<List<int>> allOrders = new List<List<int>> { order1, order2, order3, order4 };

        // At most four orders are filled, one per list, even when orderAmount is larger.
        for (int j = 0; j < orderAmount && j < allOrders.Count; j++)
        {
            // The pool is rebuilt for every order from the current brand levels.
            MakeItemPool();

            int neededItemCount = 0;

            // The first matching branch decides the order type. Day 4 gives a special, day 6 a
            // shady and day 7 a gift order, each only while its guarantee flag is unset. After
            // that, the 6% rolls can give a special from day 4 or a gift from day 7.
            if (RunManager.instance.tutorialsNeeded)
            {
                neededItemCount = 4;
                specialOrderControls.Add(-1);
            }
            else if(RunManager.instance.mapController.realDayCounter == 4 && !certainSpecial)
            {
                certainSpecial = true;
                // Special and shady orders leave neededItemCount at 0 and skip
                // getOrderedItemCounts, so they add nothing to totalItemCountinOrders.
                specialOrderControls.Add(selectSpecialOrder());
            }
            else if (RunManager.instance.mapController.realDayCounter == 6 && !certainShady)
            {
                certainShady = true;
                specialOrderControls.Add(-3);//-3 ==> shady order
            }
            else if (RunManager.instance.mapController.realDayCounter == 7 && !certainGift)
            {
                certainGift = true;
                neededItemCount = getOrderedItemCounts();
                specialOrderControls.Add(-2);//-2 ==> gift order
            }
            else if(RunManager.instance.mapController.realDayCounter >= 4 && chanceControl() && !hadSpecialToday())
            {
                specialOrderControls.Add(selectSpecialOrder());
            }
            else if (RunManager.instance.mapController.realDayCounter >= 7  && chanceControl())
            {
                neededItemCount = getOrderedItemCounts();
                specialOrderControls.Add(-2);//-2 ==> gift order
            }
            else
            {
                neededItemCount = getOrderedItemCounts();
                specialOrderControls.Add(-1);

            }

            int tempValue = 0;

            // Tutorial orders always hold the same four items, matching the four-item tutorial
            // pool.
            if (RunManager.instance.tutorialsNeeded)
            {
                allOrders[j].Add(166);
                tempValue += allItems.items[166].Value;
                allOrders[j].Add(170);
                tempValue += allItems.items[170].Value;
                allOrders[j].Add(51);
                tempValue += allItems.items[51].Value;
                allOrders[j].Add(58);
                tempValue += allItems.items[58].Value;
            }
            else if (specialOrderControls[j] == -1 || specialOrderControls[j] == -2)
            {
                bool hadLimitedItemToday = false;
                int firstLimitedItemIndex = 0;


                // firstLimitedItemIndex is the pool index of the first item with id 235 or above,
                // not the item id itself.
                for (int i = 0; i < currentItemPool.Count; i++)
                {
                    if(currentItemPool[i] >= 235)// limited items
                    {
                        hadLimitedItemToday = true;
                        firstLimitedItemIndex = i;
                        break;
                    }
                }

                // Only the first pick sets the mix. If it is limited, later picks come from
                // firstLimitedItemIndex to the end; if it is not, but the pool has a limited item,
                // they come from before that index; otherwise from the whole pool. Example: in a
                // pool of 10 with the first limited item at index 7, a first pick at 8 draws the
                // rest from 7 to 9, and a first pick at 3 draws them from 0 to 6.
                bool firstPickLimited = false;


                for (int i = 0; i < neededItemCount; i++)
                {
                    int selected;

                    if (i == 0)
                    {
                        selected = Random.Range(0, currentItemPool.Count);

                        if(currentItemPool[selected] >= 235)
                        {
                            firstPickLimited = true;
                        }
                    }
                    else
                    {
                        if (firstPickLimited)
                        {
                            selected = Random.Range(firstLimitedItemIndex, currentItemPool.Count);
                        }
                        else if (hadLimitedItemToday)
                        {
                            selected = Random.Range(0, firstLimitedItemIndex);
                        }
                        else
                        {
                            selected = Random.Range(0, currentItemPool.Count);
                        }
                        
                    }

                    // Picks are not removed from the pool, so an order can repeat an item; each
                    // pick adds its own value.
                    tempValue += allItems.items[currentItemPool[selected]].Value;
                    allOrders[j].Add(currentItemPool[selected]);
                }

                // Gift orders get item 233 appended after the random picks; its value is included,
                // but totalItemCountinOrders is not raised for it.
                if(specialOrderControls[j] == -2)
                {
                    neededItemCount++;
                    allOrders[j].Add(233);
                    tempValue += allItems.items[233].Value;
                }
            }
            else if (specialOrderControls[j] == -3)
            {
                // Shady orders are always the fixed pair 123 and 124.
                allOrders[j].Add(123);
                tempValue += allItems.items[123].Value;

                allOrders[j].Add(124);
                tempValue += allItems.items[124].Value;
            }
            else if (specialOrderControls[j] >= 0)
            {
                
                
                // The recipe's ItemIds are copied in order; specialOrderControls[j] also serves as
                // the recipe index.
                for (int i = 0; i < specialOrderLibrary.items[specialOrderControls[j]].ItemIds.Length; i++)
                {
                    int selected = specialOrderLibrary.items[specialOrderControls[j]].ItemIds[i];
                    allOrders[j].Add(selected);
                    tempValue += allItems.items[selected].Value;
                }
            }

            // Sum of the catalogue Value of every item placed in this order.
            valueOfOrders[j] = tempValue;
        }
    }

    bool chanceControl()
    {
        bool special = false;

        // Ints 0 to 99, of which 0 to 5 pass: a 6% chance.
        int selected = Random.Range(0, 100);

        if(selected < 6)
        {
            special = true;
        }

        return special;
    }

    bool hadSpecialToday()
    {
        bool had = false;

        for (int i = 0; i < specialOrderControls.Count; i++)
        {
            if(specialOrderControls[i] >= 0)
            {
                had = true;
            }
        }

        return had;
    }

    public int selectSpecialOrder()
    {
        return Random.Range(0, specialOrderLibrary.items.Count);
    }

    /// <summary>
    /// Sums the catalogue Value for each controller's ItemId, not any per-object value.
    /// </summary>
    public int returnItemsValues(List<GeneralItemController> items)
    {
        int tempValue = 0;

        for (int i = 0; i < items.Count; i++)
        {
            tempValue += allItems.items[items[i].ItemId].Value;
        }

        return tempValue;
    }

    int getOrderedItemCounts()
    {
        int itemCount = 0;

        int firstCont = 2;

        int endCount = 7;

        // The exclusive upper bound gives 2 to 6 items; each count is also added to
        // totalItemCountinOrders.
        itemCount = Random.Range(firstCont, endCount);

        totalItemCountinOrders += itemCount;

        return itemCount;
    }

    void MakeItemPool()
    {
        currentItemPool.Clear();

        if (RunManager.instance.tutorialsNeeded)
        {
            currentItemPool.Add(166);
            currentItemPool.Add(170);
            currentItemPool.Add(51);
            currentItemPool.Add(58);
        }
        else
        {
            // BrandsLevel[i] pairs with allBrands.allBrands[i]; a brand at level 0 adds nothing.
            for (int i = 0; i < BrandsManager.instance.BrandsLevel.Count; i++)
            {
                int tempLevel = BrandsManager.instance.BrandsLevel[i];

                if (tempLevel >= 1)
                {
                    string tempBrand = allBrands.allBrands[i].BrandName;

                    for (int j = 0; j < allItems.items.Count; j++)
                    {
                        string tempItemBrand = allItems.items[j].Brand;

                        // An item joins the pool when its brand matches, its BrandLevel is at or
                        // below that brand's level, a prefab exists at its ItemId in allItemsObjs,
                        // and its Value is positive. Example: a brand at level 2 adds its items
                        // with BrandLevel 1 or 2.
                        if (tempBrand == tempItemBrand && allItems.items[j].BrandLevel <= tempLevel && allItems.items[j].ItemId < allItems.allItemsObjs.Length &&
                       allItems.items[j].Value > 0)
                        {
                            currentItemPool.Add(allItems.items[j].ItemId);
                        }
                    }
                }
            }
        }
    }

    IEnumerator makeOrderBoxes()
    {
        // All orders' items are merged and shuffled, so one box can mix items from several orders.
        orderedItemsMixed = ShuffleLists(order1, order2, order3, order4);
        int itemCount = orderedItemsMixed.Count;

        // Ceiling division: 13 items at 4 per box gives 3 full boxes plus 1 left over, so 4 boxes.
        int neededBox = itemCount / itemsCountsInItemBoxes;

        if (itemCount % itemsCountsInItemBoxes > 0)
        {
            neededBox++;
        }

        int SpawnedItems = 0;

        for (int i = 0; i < neededBox; i++)
        {
            // Each box starts at pos1 and is given the belt's three waypoints and speed.
            GameObject newBox = Instantiate(itemBox, conveyorBelt.pos1.position, Quaternion.identity);
            conveyorBelt.boxes.Add(newBox);

            newBox.transform.SetParent(transform.parent);

            newBox.gameObject.transform.position = conveyorBelt.pos1.position;
            newBox.GetComponent<BoxController>().pos[0] = conveyorBelt.pos1;
            newBox.GetComponent<BoxController>().pos[1] = conveyorBelt.pos2;
            newBox.GetComponent<BoxController>().pos[2] = conveyorBelt.pos3;
            newBox.GetComponent<BoxController>().moveSpeed = conveyorBelt.movementSpeed;
            newBox.GetComponent<BoxController>().inConveyor = true;
            newBox.GetComponent<BoxController>().needRefund = true;

            newBox.GetComponent<BoxController>().refundBox();
            newBox.GetComponent<ObjectMovement>().ResetRotation();
            newBox.GetComponent<BoxController>().refundBox();

            // Box i takes the next slice of the shuffled list, and the last box stops early at
            // itemCount. Example: at 4 per box, the third box takes entries 8 to 11.
            for (int j = SpawnedItems; j < SpawnedItems + itemsCountsInItemBoxes; j++)
            {
                if (j >= itemCount)
                {
                    break;
                }
                
                GameObject newItem = Instantiate(allItems.allItemsObjs[orderedItemsMixed[j]], newBox.GetComponent<BoxController>().insidesCollider.transform);

                SpawnedItemObjs.Add(newItem);

                // As triggers on kinematic bodies, the items ride inside the box without being
                // pushed by physics.
                newItem.GetComponent<Collider2D>().isTrigger = true;
                newItem.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                newItem.GetComponent<GeneralItemController>().inBox = true;
                newItem.GetComponent<ObjectMovement>().canMove = false;
                newItem.GetComponent<GeneralItemController>().inCargoBox = false;
                newItem.GetComponent<GeneralItemController>().inTable = false;

                // itemsInside ties the item to this box; SpawnedItemObjs lets ClearSpawnedObjs
                // destroy it at day end.
                newBox.GetComponent<BoxController>().itemsInside.Add(newItem.GetComponent<GeneralItemController>());
       

                newItem.transform.SetParent(newBox.GetComponent<BoxController>().insidesCollider.transform);
            }

            SpawnedItems += itemsCountsInItemBoxes;

            if (!RunManager.instance.tutorialsNeeded)
            {
                // Adds an extra item outside any order. Day 2 forces it, and from day 3 it needs a
                // roll of 51 to 99, about 49%. It draws from currentItemPool as the last order in
                // assignOrders left it.
                float chance = Random.Range(0, 100);

                if(RunManager.instance.mapController.realDayCounter == 2)
                {
                    chance = 100;
                }

                if (chance > 50 && RunManager.instance.mapController.realDayCounter >= 2)
                {
                    int itemId = Random.Range(0, currentItemPool.Count);


                    GameObject randomObj = Instantiate(allItems.allItemsObjs[currentItemPool[itemId]], newBox.GetComponent<BoxController>().insidesCollider.transform);

                    SpawnedItemObjs.Add(randomObj);

                    randomObj.GetComponent<Collider2D>().isTrigger = true;
                    randomObj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    randomObj.GetComponent<GeneralItemController>().inBox = true;
                    randomObj.GetComponent<ObjectMovement>().canMove = false;
                    randomObj.GetComponent<GeneralItemController>().inCargoBox = false;
                    randomObj.GetComponent<GeneralItemController>().inTable = false;

                    newBox.GetComponent<BoxController>().itemsInside.Add(randomObj.GetComponent<GeneralItemController>());
                    

                    randomObj.transform.SetParent(newBox.GetComponent<BoxController>().insidesCollider.transform);
                }

                // Indexes into collectibleItems of figures whose collected flag is false.
                List<int> availableFigures = new List<int>();

                for (int k = 0; k < RunManager.instance.collectibleFiguresCollected.Count; k++)
                {
                    if (RunManager.instance.collectibleFiguresCollected[k] == false)
                    {
                        availableFigures.Add(k);
                    }
                }

                float chanceFigure = Random.Range(0, 100);

                if (CoffeeBonuses.instance.bonusControls[6])
                {
                    chanceFigure += 5;

                    if (chanceFigure > 100)
                    {
                        chanceFigure = 100;
                    }
                }
                // Day 9 fixes the roll at 1, so a figure appears whenever
                // collectibleItemBaseChance exceeds 1 and a figure is still uncollected.
                if (RunManager.instance.mapController.realDayCounter == 9)
                {
                    chanceFigure = 1;
                }

                // At most one figure per day, only from day 9, and only while some figure is
                // uncollected.
                if (chanceFigure < collectibleItemBaseChance && availableFigures.Count > 0 && !collectibleSpawnedToday
                    && RunManager.instance.mapController.realDayCounter >= 9)
                {
                    collectibleSpawnedToday = true;
                    int selected = Random.Range(0, availableFigures.Count);
                    GameObject newItem = Instantiate(collectibleItems[availableFigures[selected]],
                        newBox.GetComponent<BoxController>().insidesCollider.transform);

                    SpawnedItemObjs.Add(newItem);

                    newItem.GetComponent<Collider2D>().isTrigger = true;
                    newItem.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    newItem.GetComponent<GeneralItemController>().inBox = true;
                    newItem.GetComponent<ObjectMovement>().canMove = false;
                    newItem.GetComponent<GeneralItemController>().inCargoBox = false;
                    newItem.GetComponent<GeneralItemController>().inTable = false;

                    newBox.GetComponent<BoxController>().itemsInside.Add(newItem.GetComponent<GeneralItemController>());


                    newItem.transform.SetParent(newBox.GetComponent<BoxController>().insidesCollider.transform);
                } 

                // Customer notes go only into the first box: one item 234 per special order,
                // carrying the recipe index as customerNoteId.
                for (int j = 0; j < specialOrderControls.Count; j++)
                {
                    if (i == 0 && specialOrderControls[j] >= 0)
                    {
                        GameObject newItem = Instantiate(allItems.allItemsObjs[234], newBox.GetComponent<BoxController>().insidesCollider.transform);

                        SpawnedItemObjs.Add(newItem);

                        newItem.GetComponent<Collider2D>().isTrigger = true;
                        newItem.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                        newItem.GetComponent<GeneralItemController>().inBox = true;
                        newItem.GetComponent<ObjectMovement>().canMove = false;
                        newItem.GetComponent<GeneralItemController>().isCustomerNote = true;
                        newItem.GetComponent<GeneralItemController>().customerNoteId = specialOrderControls[j];
                        newItem.GetComponent<GeneralItemController>().inCargoBox = false;
                        newItem.GetComponent<GeneralItemController>().inTable = false;

                        newBox.GetComponent<BoxController>().itemsInside.Add(newItem.GetComponent<GeneralItemController>());


                        newItem.transform.SetParent(newBox.GetComponent<BoxController>().insidesCollider.transform);
                    }
                }
            }
            

            // The box collider turns solid only after rearrangeItemPos lays the items out. With
            // the second wait, boxes appear about 3 seconds apart.
            yield return new WaitForSeconds(1f);

            newBox.GetComponent<BoxController>().insidesCollider.rearrangeItemPos();

            newBox.GetComponent<BoxCollider2D>().isTrigger = false;

            yield return new WaitForSeconds(2f);
        }
    }

    public void ClearSpawnedObjs()
    {
        // Re-enables the express-order roll that OrderPage switches off on day 5.
        canGiveExpress = true;

        // Every BoxController in the scene gets controlEndDay, not only boxes made here; the found
        // array is copied to a list before the calls.
        BoxController[] alreadySpawnedbox = FindObjectsOfType<BoxController>();

        List<BoxController> boxesToDestroy = new List<BoxController>();

        foreach(var item in alreadySpawnedbox)
        {
            boxesToDestroy.Add(item);
        }

        for (int i = 0; i < boxesToDestroy.Count; i++)
        {
            boxesToDestroy[i].controlEndDay();
        }

        for (int i = SpawnedItemObjs.Count - 1; i >= 0; i--)
        {
            Destroy(SpawnedItemObjs[i]);
        }

        // Emptied so the next day starts with no tracked items.
        SpawnedItemObjs.Clear();

        collectibleSpawnedToday = false;
    }

    List<int> ShuffleLists(params List<int>[] lists)
    {
        // Empty lists are skipped and the rest are flattened in order1-to-order4 order, then
        // sorted by a random key per entry, which shuffles them.
        List<int> combined = lists.Where(list => list.Count > 0).SelectMany(list => list).ToList();

        System.Random random = new System.Random();
        return combined.OrderBy(x => random.Next()).ToList();
    }

    public void controlOnlyOneCompanyChallenge(List<int> list)
    {
        // Compares every item's Brand with the first item's, so the list must not be empty; when
        // all match, achievement 19 is checked.
        string compony = allItems.items[list[0]].Brand;

        bool only = true;

        for (int i = 0; i < list.Count; i++)
        {
            if(allItems.items[list[i]].Brand != compony)
            {
                only = false;
                break;
            }
        }

        if (only)
        {
            ChallengeManager.instance.singleAchievementControl(19);
        }
    }

    public string getLocalizedName(int id)
    {
        // Language index comes from player prefs and is 0 when unset; any value outside 1 to 11
        // falls to English.
        int language = Save.instance.PlayerPrefs.GetInt("Language", 0);
        string s = "";

        if (language == 1) // german
        {
            s = allItems.items[id].NameG;
        }
        else if (language == 2) // spanish
        {
            s = allItems.items[id].NameS;
        }
        else if (language == 3) // french
        {
            s = allItems.items[id].NameF;
        }
        else if (language == 4) // simplified chinese
        {
            s = allItems.items[id].NameSc;
        }
        else if (language == 5) // traditional chinese
        {
            s = allItems.items[id].NameTc;
        }
        else if (language == 6) // japonese
        {
            s = allItems.items[id].NameJ;
        }
        else if (language == 7) // koreanisch
        {
            s = allItems.items[id].NameK;
        }
        else if (language == 8) // turkish
        {
            s = allItems.items[id].NameTr;
        }
        else if (language == 9) // portugese
        {
            s = allItems.items[id].NameP;
        }
        else if (language == 10) // russian
        {
            s = allItems.items[id].NameR;
        }
        else if (language == 11) // polish
        {
            s = allItems.items[id].NamePl;
        }
        else //defaults to english
        {
            s = allItems.items[id].NameEn;
        }

        // Full-width colon, exclamation mark, question mark and parentheses become ASCII, and both
        // full-width and ASCII semicolons become commas.
        s = s.Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ",").Replace(";", ",");

        return s;
    }
}
