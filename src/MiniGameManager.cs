/*
 * Opens the mini-game that fits an order item. World mini-games are instantiated as children of
 * this object and handed the item. The bubble-pop game and the customer note are existing UI
 * objects that are switched on and off.
 */
using UnityEngine;
public class MiniGameManager : MonoBehaviour
{
    [Header("Mini Games")]
    public GameObject cleaningMiniGame;
    public GameObject collectibleShelfGame;
    public GameObject brokenMiniGame;

    [Header("UI Mini Games")]
    public BubblePopMiniGame bubblePopMiniGame;
    public CustomerNoteUI customerNote;

    /// <summary>
    /// Flags are checked in a fixed order (clean, broken, collectible, customer note), so an item
    /// with several flags gets only the first; an item with none opens nothing.
    /// </summary>
    public void setMiniGame(GeneralItemController item)
    {
        if (item.canCleanMiniGame == true)
        {
            openCleaningMiniGame(item);
        }
        else if (item.canBrokenMiniGame == true)
        {
            openBrokenItemMiniGame(item);
        }
        else if (item.isCollectible == true)
        {
            openCollectibleShelfGame(item);
        }
        else if (item.isCustomerNote == true)
        {
            openCustomerNote(item);
        }
    }

    public void openCleaningMiniGame(GeneralItemController item)
    {
        GameObject obj = Instantiate(cleaningMiniGame, this.transform);
        obj.transform.SetParent(this.transform);
        obj.GetComponent<CleaningMinigame>().assignObj(item);
    }

    public void openCollectibleShelfGame(GeneralItemController item)
    {
        GameObject obj = Instantiate(collectibleShelfGame, this.transform);
        obj.transform.SetParent(this.transform);
        // The shelves are opened before the item is assigned.
        obj.GetComponent<CollectibleShelfController>().openShelfs();
        obj.GetComponent<CollectibleShelfController>().assignObj(item);
    }

    public void openBrokenItemMiniGame(GeneralItemController item)
    {
        GameObject obj = Instantiate(brokenMiniGame, this.transform);
        obj.transform.SetParent(this.transform);
        obj.GetComponent<BrokentItemMiniGame>().assignObj(item);
    }

    /// <summary>
    /// Only id 0, the bubble-pop game, is handled; other ids do nothing.
    /// </summary>
    public void setUIMiniGame(int UIMiniGameId)
    {
        if (UIMiniGameId == 0)
        {
            bubblePopMiniGame.gameObject.SetActive(true);
            bubblePopMiniGame.openMiniGame();
        }
    }

    /// <summary>
    /// Hides and resets the bubble-pop game, then lets the camera move again.
    /// </summary>
    public void closeUIMiniGame()
    {
        bubblePopMiniGame.gameObject.SetActive(false);
        bubblePopMiniGame.resetMiniGame();
        RunManager.instance.cameraController.canMove = true;
    }

    public void openCustomerNote(GeneralItemController item)
    {
        customerNote.gameObject.SetActive(true);
        customerNote.openNote(item);
    }
}
