/*
 * Sets up one item on the table or in a box and drives its mouse interaction. Start picks a random
 * sprite variant, rolls an optional mini game from the day counter, spawns the warning sticker
 * object, then copies value and hazard flags from the ItemLibrary row for ItemId. The pointer
 * handlers switch the cursor state on RunManager.instance.cursorController and show the mini game
 * tip. A right click, or two left clicks within 0.3 s, hands the item to the mini game manager.
 * After a drop, itemStatusControl restores physics, sends overlapping items back and lets their
 * source box re-check its contents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using NaughtyAttributes;

public class GeneralItemController : MonoBehaviour, IPointerEnterHandler,
    IPointerExitHandler, IPointerUpHandler, IPointerDownHandler, IPointerClickHandler
{
    // Item infos
    public int ItemId;
    public int Value;
    public int Rarity;
    public string Category;
    public string Brand;
    public int BrandLevel;
    public Sprite[] spriteVariants;
    public ItemLibrary allItems;

    [Foldout("Status")]
    public bool inTable;
    [Foldout("Status")]
    public bool inBox;
    [Foldout("Status")]
    public bool inCargoBox;
    [Foldout("Status")]
    public bool inHandForBoxControl;
    [Foldout("Status")]
    public bool canResetToBox;
    [Foldout("ItemType")]
    public bool isTool;
    public bool dontShowNameOnHover;

    [Header("GameplayControls")]
    public bool IsFragile;
    public bool IsFlammable;
    public bool IsRadioactive;
    public bool IsChemical;
    public bool IsHeavy;
    public bool IsWet;
    

    [Header("ForMiniGames")]
    public bool hasMiniGame;
    public bool canCleanMiniGame;
    public GameObject cleaningMiniGameWarning;
    public GameObject dirtObj;
    public bool canBrokenMiniGame;
    public GameObject breakObj;
    public int selectedSpriteVariant;
    public bool isCustomerNote;
    public int customerNoteId;
    public bool customerNoteOpened;

    /// <summary>
    /// Number of left clicks in the last 0.3 s. Each click adds one, and the clickController
    /// coroutine that click starts removes it again.
    /// </summary>
    private float clickAmount;

    // Other
    [Header("OtherControls")]
    public GameObject stickerWarningPrefab;
    public StickerWarningOnItem stickerWarnings;
    public bool isProtected;
    public GameObject bubbleWrap;
    public bool canBubbleWrap;
    public bool needToResetPos;
    public bool inBlackMarket;

    [Header("For Collectibles")]
    public bool isCollectible;
    public int collectibleId;
    public Sprite[] collectibleSprites;
    public ItemOverlapColliders overlapCollider;

    /// <summary>
    /// The order matters: controlMiniGames sets hasMiniGame before getItem uses it for sticker 6,
    /// the sticker object must exist before getItem calls it, and the mask copies the sprite only
    /// after the variant is chosen.
    /// </summary>
    void Start()
    {
        // Overlapping control
        overlapCollider = GetComponentInChildren<ItemOverlapColliders>(); 

        // Sprite Variant
        if (spriteVariants.Length != 0)
        {
            // The integer Random.Range excludes its upper bound, so three variants give 0, 1 or 2.
            int variant = Random.Range(0, spriteVariants.Length);
            selectedSpriteVariant = variant;
            GetComponent<SpriteRenderer>().sprite = spriteVariants[variant];
        }

        // Mini game control
        if(!inBlackMarket && !isCollectible)
        {
            controlMiniGames();
        }

        if (stickerWarningPrefab != null && !inBlackMarket)
        {
            // Warning sticker spawn
            GameObject stickerW = Instantiate(stickerWarningPrefab, this.transform);
            stickerW.transform.SetParent(this.transform);
            stickerWarnings = stickerW.GetComponent<StickerWarningOnItem>();
            stickerWarnings.setWarningPos(this);
        }

        if (!inBlackMarket)
        {
            getItem();
        }


        if (GetComponent<SpriteMask>() != null)
        {
            // Keeps the mask shaped like the variant chosen above, so masked children such as the
            // bubble wrap clip to the visible sprite.
            GetComponent<SpriteMask>().sprite = GetComponent<SpriteRenderer>().sprite;
        }
    }

    // Item value return
    public int returnValue()
    {
        return this.Value;
    }

    /// <summary>
    /// Non-tool items read row items[ItemId], so a row's list position must equal its id. Each
    /// hazard flag that is true switches its sticker on and places it. Tools use ids from 1000
    /// upward, so tool 1009 reads tools[9].
    /// </summary>
    void getItem()
    {
        // Reach item props
        if (!isTool)
        {
            Value = allItems.items[ItemId].Value;
            Rarity = allItems.items[ItemId].Rarity;
            Category = allItems.items[ItemId].Category;
            Brand = allItems.items[ItemId].Brand;
            BrandLevel = allItems.items[ItemId].BrandLevel;
            IsFragile = allItems.items[ItemId].IsFragile;
            stickerWarnings.warningPosAdjust(0, IsFragile);
            IsFlammable = allItems.items[ItemId].IsFlammable;
            stickerWarnings.warningPosAdjust(1, IsFlammable);
            IsRadioactive = allItems.items[ItemId].IsRadioactive;
            stickerWarnings.warningPosAdjust(2, IsRadioactive);
            IsChemical = allItems.items[ItemId].IsChemical;
            stickerWarnings.warningPosAdjust(3, IsChemical);
            IsHeavy = allItems.items[ItemId].IsHeavy;
            stickerWarnings.warningPosAdjust(4, IsHeavy);
            IsWet = allItems.items[ItemId].IsWet;
            stickerWarnings.warningPosAdjust(5, IsWet);

            // The flags are cleared only after the stickers were placed. openCollectible then
            // hides every sticker and shows only the collectible one.
            if (isCollectible)
            {
                IsFragile = false;
                IsFlammable = false;
                IsRadioactive = false;
                IsChemical = false;
                IsHeavy = false;
                IsWet = false;
                stickerWarnings.openCollectible();
            }

            // Sticker 6 mirrors hasMiniGame. For collectibles controlMiniGames was skipped, so the
            // value comes from the inspector.
            stickerWarnings.stickers[6].SetActive(hasMiniGame);
        }
        else
        {
            Category = allItems.tools[ItemId - 1000].Category;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Status curosr change
        if (GetComponent<ObjectMovement>() != null && !GetComponent<ObjectMovement>().inHand)
        {
            RunManager.instance.cursorController.hoveringItem(ItemId, !dontShowNameOnHover ,isTool);
        }

        // Mini game status
        if(hasMiniGame || isCollectible)
        {
            RunManager.instance.miniGameTip.transform.parent.gameObject.SetActive(true);
            RunManager.instance.miniGameTip.Configurate(0);
        }
        else if(isTool && ItemId == 1009)
        {
            RunManager.instance.miniGameTip.transform.parent.gameObject.SetActive(true);
            RunManager.instance.miniGameTip.Configurate(0);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Status cursor control
        if (GetComponent<ObjectMovement>() != null && !GetComponent<ObjectMovement>().inHand)
        {
            RunManager.instance.cursorController.baseStatus();
        }

        if(hasMiniGame || isCollectible)
        {
            RunManager.instance.miniGameTip.transform.parent.gameObject.SetActive(false);
        }

        else if(isTool && ItemId == 1009)
        {
            RunManager.instance.miniGameTip.transform.parent.gameObject.SetActive(false);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Status cursor control
        if(GetComponent<ObjectMovement>() != null && GetComponent<ObjectMovement>().canMove)
        {
            RunManager.instance.cursorController.puttingItem();
            RunManager.instance.cursorController.hoveringItem(ItemId, !dontShowNameOnHover, isTool);
        }
        else
        {
            RunManager.instance.cursorController.baseStatus();
        }
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Status cursor control
        if (GetComponent<ObjectMovement>() != null && GetComponent<ObjectMovement>().canMove)
        {
            RunManager.instance.cursorController.holdingItem();
        }
    }

    // Bubble wrap on item button
    public void WrapDone(bool isWrapDone)
    {
        // Destroy previous bubble wraps
        foreach (Transform child in this.transform)
        {
            SpriteRenderer childRenderer = child.GetComponent<SpriteRenderer>();
            if (childRenderer != null && childRenderer.maskInteraction == SpriteMaskInteraction.VisibleInsideMask)
            {
                Destroy(child.gameObject);
            }
        }

        if (isWrapDone)
        {
            // Disable fragile sticker
            if (IsFragile)
            {
                stickerWarnings.stickers[0].SetActive(false);
            }
            // Marks the item as protected while the wrap is on. Only the true or false branch
            // below sets it.
            isProtected = true;

            // Wrap new state
            GameObject wrapNew = Instantiate(bubbleWrap, this.transform);
            wrapNew.transform.SetParent(this.transform);
        }
        else
        {
            // With the wrap gone a fragile item shows its sticker again and is no longer
            // protected.
            if (IsFragile)
            {
                stickerWarnings.stickers[0].SetActive(true);
            }
            isProtected = false;
        }
    }


    /// <summary>
    /// Run after the item is dropped. The 0.15 s wait lets the overlap triggers report before
    /// needToGoBack is read. Items outside a box become solid dynamic bodies, and an overlapping
    /// item is sent back to its old position. The hand flags are cleared, and a box the item came
    /// from re-checks itself if it is an item box.
    /// </summary>
    public IEnumerator itemStatusControl()
    {
        yield return new WaitForSeconds(.15f);
        if (!inBox)
        {
            GetComponent<Collider2D>().isTrigger = false;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        if (overlapCollider != null)
        {
            if (overlapCollider.needToGoBack)
            {
                GetComponent<ObjectMovement>().resetPosition();
            }
        }
        inHandForBoxControl = false;

        canResetToBox = false;
        if (GetComponent<ObjectMovement>().forToBoxResetControl != null)
        {
            if (GetComponent<ObjectMovement>().forToBoxResetControl.baseBox.isItemBox)
            {
                GetComponent<ObjectMovement>().forToBoxResetControl.baseBox.controlItemBox();
            }
            // Clears the link so the next drop does not make the same box re-check.
            GetComponent<ObjectMovement>().forToBoxResetControl = null;
        }
    }

    /// <summary>
    /// Only one branch can run. Cleaning is tried from day 3 on, and breaking only when the
    /// cleaning condition fails. For example, a cleanable item on day 9 that loses its roll gets no
    /// broken mini game. A customer note always has a mini game unless an earlier condition
    /// matched.
    /// </summary>
    void controlMiniGames()
    {

        if (canCleanMiniGame && RunManager.instance.mapController.realDayCounter >= 3)
        {
            // The roll is 0 to 99 and the check is above 50, so 51 to 99 spawn, which is 49 in
            // 100. Day 3 forces 100, so every cleanable item gets dirt that day.
            int randomSpawn = Random.Range(0, 100);
            if (RunManager.instance.mapController.realDayCounter == 3)
            {
                randomSpawn = 100;
            }
            if (randomSpawn > 50)
            {
                hasMiniGame = true;
                GameObject cleaninMiniGame = Instantiate(cleaningMiniGameWarning, this.transform);
                cleaninMiniGame.transform.SetParent(this.transform);
                dirtObj = cleaninMiniGame;
            }
        }
        else if (canBrokenMiniGame && RunManager.instance.mapController.realDayCounter >= 8)
        {
            int randomSpawn = Random.Range(0, 100);
            // The same forcing applies on day 8, so every breakable item shows its break object on
            // that day.
            if (RunManager.instance.mapController.realDayCounter == 8)
            {
                randomSpawn = 100;
            }
            if (randomSpawn > 50)
            {
                hasMiniGame = true;
                breakObj.SetActive(true);
            }
        }
        else if (isCustomerNote)
        {
            hasMiniGame = true;
        }
    }

    // Mini game set
    public void OnPointerClick(PointerEventData eventData)
    {
        // A left click adds one to clickAmount. A second click within 0.3 s makes it 2 and opens
        // the mini game. A third quick click makes it 3 and does nothing until the counts expire.
        if (hasMiniGame && !GetComponent<ObjectMovement>().inHand)
        {

            if (eventData.button == PointerEventData.InputButton.Right)
            {
                RunManager.instance.miniGameManager.setMiniGame(this);
            }
            else if (eventData.button == PointerEventData.InputButton.Left)
            {
                clickAmount += 1;
                if (clickAmount == 2)
                {
                    RunManager.instance.miniGameManager.setMiniGame(this);
                }
                StartCoroutine(clickController());
            }
        }
        else if (isCollectible && !GetComponent<ObjectMovement>().inHand)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                RunManager.instance.miniGameManager.setMiniGame(this);
            }
            else if (eventData.button == PointerEventData.InputButton.Left)
            {
                clickAmount += 1;
                if (clickAmount == 2)
                {
                    RunManager.instance.miniGameManager.setMiniGame(this);
                }
                StartCoroutine(clickController());
            }
        }
        else if (isCustomerNote && !GetComponent<ObjectMovement>().inHand)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                RunManager.instance.miniGameManager.setMiniGame(this);
            }
            else if (eventData.button == PointerEventData.InputButton.Left)
            {
                clickAmount += 1;
                if (clickAmount == 2)
                {
                    RunManager.instance.miniGameManager.setMiniGame(this);
                }
                StartCoroutine(clickController());
            }
        }

    }

    /// <summary>
    /// Undoes one click after 0.3 s, which sets the double-click window.
    /// </summary>
    IEnumerator clickController()
    {
        yield return new WaitForSeconds(.3f);
        clickAmount -= 1;
    }
}
