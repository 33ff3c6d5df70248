/*
 * Keeps a rolling list of up to ten item ids for the black market. When the market opens, it
 * spawns one object per id inside the spawn area, at a random position and tilt. Opening pins the
 * camera's shop bounds to the area's x and starts the area change. Closing destroys every spawned
 * object, changes back to the return transform and refreshes each black-market figure's count
 * label from the id list. The canSpawnItems flag makes a repeated open without a close spawn
 * nothing new.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

public class BlackMarketArea : MonoBehaviour
{
    /// <summary>
    /// Each id indexes the item library's allItemsObjs. addItem caps the list at ten, dropping the
    /// oldest id first.
    /// </summary>
    public List<int> marketItems=new List<int>();
    /// <summary>
    /// Live objects created by setBlackMarket, one per id at spawn time; closeBlackMarket destroys
    /// and empties them.
    /// </summary>
    public List<GeneralItemController> itemsInBlackMarket = new List<GeneralItemController>();
    public Transform returnTransform;
    public GameObject area;
    public GameObject itemsSpawnArea;
    private OrderList itemLibrary;
    /// <summary>
    /// setBlackMarket clears this and closeBlackMarket sets it again, so each open/close pair
    /// spawns items once.
    /// </summary>
    bool canSpawnItems=true;

    private void Start()
    {
        itemLibrary = RunManager.instance.orders;
    }

    public void openBlackMarket()
    {
       
        // Min and max both get the same x, so the camera cannot pan while the market is shown.
        RunManager.instance.cameraController.ShopMinX = area.transform.position.x; 
        RunManager.instance.cameraController.ShopMaxX = area.transform.position.x; 
        StartCoroutine(RunManager.instance.changeAreaInMap(transform,false));
        RunManager.instance.cameraController.shoptargetX = area.transform.position.x;
        setBlackMarket();
    }

    public void closeBlackMarket()
    {
        // Every spawned object is destroyed before the list is cleared, so the next open starts
        // from an empty list.
        for (int i = itemsInBlackMarket.Count-1; i >= 0; i--) 
        {
            Destroy(itemsInBlackMarket[i].gameObject);
        }
        itemsInBlackMarket.Clear();
        StartCoroutine(RunManager.instance.changeAreaInMap(returnTransform,true));
        for(int i=0; i < RunManager.instance.blackMarketGuys.Length; i++)
        {
            // Shows how many ids remain, e.g. "x3" after seven of ten items were sold.
            RunManager.instance.blackMarketGuys[i].GetComponent<MapInteractibles>().blackMarketItemAmount.text = "x" + RunManager.instance.mapController.blackMarketArea.marketItems.Count.ToString();
        }
        canSpawnItems = true;
    }

    public void getMoney(int amount)
    {
        RunManager.instance.updateMoney(amount);
        ChallengeManager.instance.BlackMarketSells();
    }

    public void setBlackMarket()
    {
        if (canSpawnItems) 
        { 
            canSpawnItems=false;
            for (int i = 0; i < marketItems.Count; i++)
            {
                // The id is used directly as an index into allItemsObjs, so it must lie within
                // that array.
                GameObject generalItem=Instantiate(itemLibrary.allItems.allItemsObjs[marketItems[i]], itemsSpawnArea.transform);
                itemsInBlackMarket.Add(generalItem.GetComponent<GeneralItemController>());
                // Trigger and kinematic settings stop spawned items from falling or pushing each
                // other; the inBlackMarket flag is what the suitcase checks before selling.
                generalItem.GetComponent<Collider2D>().isTrigger = true;
                generalItem.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                generalItem.GetComponent<GeneralItemController>().inBlackMarket = true;
                generalItem.GetComponent<GeneralItemController>().inBox = true;
                generalItem.GetComponent<GeneralItemController>().inCargoBox = false;
                generalItem.GetComponent<GeneralItemController>().inTable = false;
                generalItem.transform.SetParent(itemsSpawnArea.transform);
            }
            rearrangeItemPos();
        }
    }

    public void addItem(int itemId)
    {
        // With ten ids stored, the one at index 0 is dropped before appending, so adding an
        // eleventh id keeps ids two through eleven.
        if (marketItems.Count>=10) 
        {
            marketItems.RemoveAt(0);
        }
        marketItems.Add(itemId);
    }

    public void rearrangeItemPos()
    {
        GameObject currentItem = null;
        for (int i = 0; i < itemsInBlackMarket.Count; i++)
        {
            currentItem = itemsInBlackMarket[i].gameObject;
            Bounds bounds = itemsSpawnArea.GetComponent<BoxCollider2D>().bounds;
            float randomX = Random.Range(bounds.min.x, bounds.max.x);
            float randomY = Random.Range(bounds.min.y, bounds.max.y);
            // Each item gets a random z tilt between -45 and 45 degrees.
            float randomRot = Random.Range(-45f, 45f);
            Quaternion newRot= Quaternion.Euler(currentItem.transform.rotation.x, currentItem.transform.rotation.y, randomRot);  
            Vector3 newPos= new Vector3(randomX, randomY, currentItem.transform.position.z);
            currentItem.transform.rotation = newRot;
            currentItem.transform.position = newPos;

            // Only the item's center is drawn inside the area. An item whose collider sticks out
            // is moved to this component's own position instead of being drawn again.
            if (!IsFullyInside(currentItem.GetComponent<Collider2D>()))
            {
                Vector3 newPosForNotIn = new Vector3(transform.position.x, transform.position.y, currentItem.transform.position.z);
                 currentItem.transform.position = newPosForNotIn;
            }
        }
    }

    /// <summary>
    /// Returns true only when the item's x/y bounds lie within the spawn area's box collider;
    /// touching an edge counts as inside, and z is ignored.
    /// </summary>
    public bool IsFullyInside(Collider2D item)
    {
        Bounds areaBounds = itemsSpawnArea.GetComponent<BoxCollider2D>().bounds;
        Bounds itemBounds = item.bounds;

        Vector2 areaMin = new Vector2(areaBounds.min.x, areaBounds.min.y);
        Vector2 areaMax = new Vector2(areaBounds.max.x, areaBounds.max.y);
        Vector2 itemMin = new Vector2(itemBounds.min.x, itemBounds.min.y);
        Vector2 itemMax = new Vector2(itemBounds.max.x, itemBounds.max.y);
        if (areaMin.x <= itemMin.x && areaMax.x >= itemMax.x && areaMin.y <= itemMin.y && areaMax.y >= itemMax.y)
        {
            return true;
        }
        return false;
    }
}
