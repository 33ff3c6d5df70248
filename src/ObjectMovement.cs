/*
 * Lets the player drag 2D workspace objects with the pointer, rotate the held one with keys or the
 * mouse wheel, and snap it back when it is dropped in a place it may not go. OnBeginDrag records a
 * return pose and lifts the object in z. OnDrag only computes the target curPosition, and Movement
 * in Update eases the object, or its parent, toward it each frame while the shared shadow follows.
 * While the object is held, trigger callbacks set needToResetPos. OnEndDrag reads that flag and
 * may start cantPut, which restores the recorded pose after a short delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjectMovement : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    [FoldoutAttribute("Variables")] public float Speed;


    [FoldoutAttribute("ItemTypes")]public bool isOrderItem;
    [FoldoutAttribute("ItemTypes")]public bool isBox;
    [FoldoutAttribute("ItemTypes")]public bool isUtilityKnife;
    [FoldoutAttribute("ItemTypes")]public bool isDuctTapeMachine;
    [FoldoutAttribute("ItemTypes")]public bool isOrderPage;
    [FoldoutAttribute("ItemTypes")]public bool isBarcodeReader;

    public bool canGoInBox; //for order items
    public bool inHand;
    public bool mouseDrag, canMove, newlyGrabbed,needToResetPos;
    public bool needToMoveParent; //for tape machine
    public GameObject[] colliderControls; //for box

    public bool isLowerLayerItem; //for laying item like utility knife

    /// <summary>
    /// Last mouse wheel value from the input action; Update reads it every frame to drive wheel
    /// rotation.
    /// </summary>
    public float mouseScrollY;
    /// <summary>
    /// Marks a rotation started by the wheel, so that it is stopped once the scroll value is zero
    /// again without cancelling a rotation held on the keys.
    /// </summary>
    private bool mouseWheeling;
    /// <summary>
    /// Target world position set by OnDrag and approached by Movement.
    /// </summary>
    private Vector3 curPosition;
    /// <summary>
    /// Gap between the object and the pointer when the drag starts, so the object keeps its grip
    /// point instead of jumping under the cursor.
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// Return pose for resetPosition. When needToMoveParent is set this holds the parent's
    /// position, while lastRot always holds this object's own rotation.
    /// </summary>
    private Vector3 lastPos;
    private Quaternion lastRot;

    // For manual rotation
    private float moveSpeed = 500f;
    /// <summary>
    /// Degrees per second currently in use; wheel scrolling raises it to wheelRotationSpeed and it
    /// falls back to baseRotationSpeed when scrolling stops.
    /// </summary>
    private float rotationSpeed = 300f;
    private float wheelRotationSpeed = 2000f;
    private float baseRotationSpeed = 300f;

    private bool isRotating = false;
    public bool canRotate;
    private bool isRotatingClockWise = false;
    private PlayerControls inputActions;
    /// <summary>
    /// Index of the "Default" layer, cached in Start and restored when the object is dropped.
    /// </summary>
    private int layerIndex;
    /// <summary>
    /// True while a held box overlaps the ConveyorAreaBarrier; a box dropped there skips the
    /// snap-back.
    /// </summary>
    private bool boxInConveyor;
    /// <summary>
    /// Set by ResetRotation and cleared by HandleRotationReset once the object reaches zero
    /// rotation.
    /// </summary>
    bool isResettingRotation = false;



    private SpriteRenderer cachedSpriteRenderer;
    private GeneralItemController cachedGeneralItemController;
    private BoxController cachedBoxController;
    /// <summary>
    /// Box container that a dragged item was taken out of, kept so that resetPosition can put the
    /// item back into it.
    /// </summary>
    public BoxInsidesController forToBoxResetControl;
    private void OnEnable()
    {
        // A new PlayerControls is built on each enable and the handlers are attached to that
        // instance. Holding Rotate or ReverseRotate sets the direction, and releasing either stops
        // the rotation.
        inputActions = new PlayerControls();
        inputActions.Player.Enable();
        inputActions.Player.Rotate.started += _ => StartRotatingClockwise();
        inputActions.Player.Rotate.canceled += _ => StopRotating();
        inputActions.Player.ReverseRotate.started += _ => StartRotatingCounterClockwise();
        inputActions.Player.ReverseRotate.canceled += _ => StopRotating();
        inputActions.Player.ResetRotation.performed += _ => ResetRotation();
        inputActions.Player.MouseWheel.performed += x => mouseScrollY = x.ReadValue<float>();
    }

    private void OnDisable()
    {
        inputActions.Player.Disable();
    }

    private void Start()
    {
        // Sets an initial return pose, so an object that is reset before its first drag still has
        // somewhere to go.
        layerIndex = LayerMask.NameToLayer("Default");
        if (needToMoveParent)
        {
            lastPos = this.transform.parent.position;
        }
        else
        {
            lastPos = this.transform.position;
        }
        lastRot = this.transform.rotation;
    }



    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            // Drags that begin while the game is paused are ignored and leave inHand false, so
            // OnEndDrag returns early for them.
            if (Time.timeScale == 0) return;
            int choosingSfx = UnityEngine.Random.Range(0, SoundManager.instance.picknDropSfx.Length);
            SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[choosingSfx]);
            newlyGrabbed = true;
            gameObject.layer = LayerMask.NameToLayer("SelectedItem");
            // Boxes and order pages get no shadow; other objects copy their sprite, sorting order
            // and flip onto the shared shadow.
            if (!isBox&&!isOrderPage)
            {
                RunManager.instance.shadow.SetActive(true);
                RunManager.instance.shadow.GetComponent<SpriteRenderer>().sprite =
                    this.GetComponent<SpriteRenderer>().sprite;
                RunManager.instance.shadow.GetComponent<SpriteRenderer>().sortingOrder =
                    this.GetComponent<SpriteRenderer>().sortingOrder;
                RunManager.instance.shadow.GetComponent<SpriteRenderer>().flipX =
                    this.GetComponent<SpriteRenderer>().flipX;
            }

            if (isBox)
            {
                RunManager.instance.cursorController.holdingItem();
                if (this.GetComponent<BoxController>().hasCat)
                {
                    // Int Random.Range excludes its upper bound, so one of the cat sounds at
                    // indices 9, 10 or 11 plays.
                    int catSfx=UnityEngine.Random.Range(9, 12);
                   SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[catSfx]);
                }

                if (this.GetComponent<BoxController>().inTruckArea)
                {
                    // A box picked up in the truck area becomes a trigger while it is carried;
                    // newlyDroppedFunc makes it solid again after the drop.
                    this.GetComponent<Collider2D>().isTrigger = true;
                }
            }

            inHand = true;
            // An item box grabbed from the conveyor returns to a fixed reset point rather than to
            // its spot on the conveyor.
            if (isBox && this.GetComponent<BoxController>().inConveyor && this.GetComponent<BoxController>().isItemBox)
            {
                lastPos = RunManager.instance.orders.itemBoxResetFromConveyor.position;
                lastRot = RunManager.instance.orders.itemBoxResetFromConveyor.rotation;
            }
            else
            {
                if (needToMoveParent)
                {
                    lastPos = this.transform.parent.position;
                    lastRot = this.transform.rotation;
                }
                else
                {
                    lastPos = this.transform.position;
                    lastRot = this.transform.rotation;
                }   
            }

            // Stops any leftover physics motion so it does not fight the pointer-driven movement.
            GetComponent<Rigidbody2D>().angularVelocity = 0;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            // Items go back to the Default layer right away, overriding SelectedItem, and become
            // triggers so they can overlap box interiors while held.
            if(this.gameObject.tag=="Item")
            {
                this.gameObject.layer = layerIndex;
                this.GetComponent<Collider2D>().isTrigger = true;
                this.GetComponent<GeneralItemController>().inHandForBoxControl = true;
                // An item lifted out of a box remembers that box so a failed drop can return it
                // there.
                if (this.GetComponent<GeneralItemController>().inBox)
                {
                    forToBoxResetControl = transform.parent.GetComponent<BoxInsidesController>();
                    this.GetComponent<GeneralItemController>().canResetToBox = true;
                }

                CursorController cursorController= RunManager.instance.cursorController;
                // Each time a different item is grabbed, the shared delta drops by 0.00001, so the
                // z values run -1.00001, then -1.00002, and so on. The most recently picked item
                // always gets the lowest z. Grabbing the same item again keeps its z.
                if (cursorController.lastClickedItem == null || cursorController.lastClickedItem != this.gameObject)
                {
                    cursorController.lastClickedItem = this.gameObject;
                    cursorController.lastClickedDelta = cursorController.lastClickedDelta - 0.00001f;
                    float zPos = -1f + cursorController.lastClickedDelta;
                    transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,zPos);
                }
            } 
            // Lifts the object 1 unit in z while it is held; OnEndDrag adds the unit back.
            transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y, transform.localPosition.z-1);

        }
    }
    public void OnDrag(PointerEventData eventData)
    {

        if (canMove)
        {
            if (Time.timeScale == 0) return;

            // On every drag event a box moves its collider children to SelectedItem, closes off
            // its lids and turns off item interaction; OnEndDrag reverses all three.
            if (isBox)
            {
                BoxController controller=this.gameObject.GetComponent<BoxController>();
                for (int i = 0; i < colliderControls.Length; i++)
                {
                    colliderControls[i].layer = LayerMask.NameToLayer("SelectedItem");
                }  
                controller.disableLids();
                controller.ItemInteractionControl(false);
                // In the truck area, vertical speed is zeroed and gravity removed so the carried
                // box does not fall; OnEndDrag sets gravity back to 3.
                if (controller.inTruckArea)
                {
                    controller.rb.velocity = new Vector2(controller.rb.velocity.x, 0);
                    controller.rb.gravityScale = 0;
                }         
            }
            else if (isUtilityKnife)
            {
                this.gameObject.GetComponentInChildren<UtilityKnife>().enableCutables();
            }
            else if (isDuctTapeMachine)
            {
                this.gameObject.GetComponentInChildren<DuctTapeMachine>().enablePoints();
            }else if (isOrderPage)
            {
                this.gameObject.GetComponent<OrderPage>().PaperPin.SetActive(false);
            }


            // Objects with needToMoveParent move their parent, so the offset and target use the
            // parent's position.
            if (needToMoveParent)
            {
                Vector3 objectPos = transform.parent.position;
                Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                    objectPos.z);
                // The offset is taken only on the first drag event, while mouseDrag is still
                // false; later events reuse it.
                if (!mouseDrag)
                {
                    offset = transform.parent.position -
                             Camera.main
                                 .ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                     objectPos.z));
                }

                curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
                // The target keeps the object's current z, so dragging changes only x and y.
                curPosition.z = objectPos.z;

                mouseDrag = true;
            }
            else
            {
                Vector3 objectPos = transform.position;
                Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                    objectPos.z);
                if (!mouseDrag)
                {
                    offset = transform.position -
                             Camera.main
                                 .ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                     objectPos.z));
                }

                curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
                curPosition.z = objectPos.z;

                mouseDrag = true;
            }

        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            // Cleared before the check, so the next drag always recomputes the offset. A drop
            // during pause still undoes its drag, and a drag whose start was skipped while paused
            // has nothing to undo.
            mouseDrag = false;
            // Skips the rest if the drag never really started, for example because it began during
            // a pause.
            if (!inHand) return;
            RunManager.instance.shadow.SetActive(false);
            int choosingSfx = UnityEngine.Random.Range(0, SoundManager.instance.picknDropSfx.Length);
            SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[choosingSfx]);
            inHand = false;
            // newlyGrabbed stays true for 0.15 seconds after the drop.
            StartCoroutine(newlyDroppedFunc());



            if (isBox)
            {
                BoxController controller=this.gameObject.GetComponent<BoxController>();
                controller.enableLids();
                for (int i = 0; i < colliderControls.Length; i++)
                {
                    colliderControls[i].layer = LayerMask.NameToLayer("Default");
                }
                controller.ItemInteractionControl(true);
                RunManager.instance.cursorController.baseStatus();
                // A box on the conveyor is not snapped back, whatever the barriers reported.
                if (controller.inConveyor)
                {
                    needToResetPos = false;
                }

                if (controller.inTruckArea)
                {
                    controller.rb.gravityScale = 3;
                }
            }
            else if (isUtilityKnife)
            {
                this.gameObject.GetComponentInChildren<UtilityKnife>().disableCutables();
            }
            else if (isDuctTapeMachine)
            {
                this.gameObject.GetComponentInChildren<DuctTapeMachine>().disablePoints();
            } 
            else if(this.gameObject.tag=="Item")
            {
                StartCoroutine(this.GetComponent<GeneralItemController>().itemStatusControl());
            }else if (isOrderPage)
            {
                // needToOpenPin is set by HandleCorkBoardCollision while the page overlaps the
                // cork board.
                if (this.gameObject.GetComponentInChildren<OrderPage>().needToOpenPin)
                {
                    SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[3]);
                    this.gameObject.GetComponentInChildren<OrderPage>().PaperPin.SetActive(true);
                }
            } else if (isBarcodeReader)
            {
                // Dropping the barcode reader empties its list of order ids.
                this.GetComponentInChildren<BarcodeReaderController>().orderIds.Clear();
            }

            this.gameObject.layer = layerIndex;
            // Undoes the 1-unit lift from OnBeginDrag.
            transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z+1);
            // Non-box objects snap back whenever they are flagged. Boxes snap back only if they
            // are not over the conveyor area.
            if (needToResetPos)
            {
                if (!isBox)
                {
                    StartCoroutine(cantPut());
                }
                else
                {
                    if (!boxInConveyor)
                    {
                        StartCoroutine(cantPut());
                    }
                }
            }
        }
    }

    public IEnumerator cantPut()
    {
        // Waits slightly longer than newlyDroppedFunc's 0.15 seconds, so that coroutine has
        // already run when the pose is restored.
        yield return new WaitForSeconds(0.155f);
        resetPosition();
        if (RunManager.instance.cursorController.toolTip.activeSelf)
        {
            RunManager.instance.cursorController.toolTip.SetActive(false);
        }
    }

    public void ResetRotation()
    {
        // Only flags the reset; HandleRotationReset carries it out over several frames, and only
        // on objects with canRotate.
        if (inHand && Time.timeScale!=0)
        {
            isResettingRotation = true; 
        }
    }

    private void StartRotatingClockwise()
    {
        isRotating = true;
        isRotatingClockWise = true;
    }

    private void StartRotatingCounterClockwise()
    {
        isRotating = true;
        isRotatingClockWise = false;
    }

    private void StopRotating()
    {
        isRotating = false;
        // The direction goes back to clockwise, the default for the next start.
        isRotatingClockWise = true;
    }

    public IEnumerator newlyDroppedFunc()
    {
        yield return new WaitForSeconds(0.15f);
        newlyGrabbed = false;
        if (isBox)
        {
            if (this.GetComponent<BoxController>().inTruckArea)
            {
                this.GetComponent<Collider2D>().isTrigger = false;
            }
        }
    }

    void Update()
    {
        Movement();
        // Positive wheel values rotate clockwise and negative ones counter-clockwise, both at 2000
        // degrees per second. A zero value after wheel rotation restores the base speed and stops.
        if (canRotate)
        {
            if (mouseScrollY > 0)
            {
                // Scroll up: rotate clockwise
                rotationSpeed = wheelRotationSpeed;
                mouseWheeling = true;
                StartRotatingClockwise();
            }
            else if (mouseScrollY < 0)
            {
                // Scroll down: rotate counter-clockwise
                rotationSpeed = wheelRotationSpeed;
                mouseWheeling = true;
                StartRotatingCounterClockwise();
            }else if (mouseScrollY == 0 && mouseWheeling)
            {
                rotationSpeed = baseRotationSpeed;
                mouseWheeling = false;
                StopRotating();
            }

            Rotate();
            HandleRotationReset();
        }
    }

    void HandleRotationReset()
    {
        if (isResettingRotation)
        {
            Quaternion targetRotation = Quaternion.Euler(0, 0, 0);
            // Each frame covers a fraction of Time.deltaTime * 15 of the remaining rotation, about
            // a quarter at 60 fps. A 90 degree tilt therefore shrinks to roughly 67 degrees after
            // one frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 15f); 

            if (Quaternion.Angle(transform.rotation, targetRotation) < 0.5f)
            {
                transform.rotation = targetRotation; // Ensure exact alignment
                isResettingRotation = false; // Reset is complete
            }
        }
    }

    private void Movement()
    {
        if (inHand)
        {
            if (needToMoveParent)
            {
                // MoveTowards caps each step at 500 units per second, about 8.3 units per frame at
                // 60 fps, so the object follows the pointer almost at once.
                this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, curPosition,
                    Time.deltaTime * moveSpeed);
            }
            else
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, curPosition,
                    Time.deltaTime * moveSpeed);
            }

            // The shadow sits 0.1 to the right, 0.1 below and 0.1 behind this object's own
            // transform, even when it is the parent that moves.
            RunManager.instance.shadow.transform.position = new Vector3(this.transform.position.x + 0.1f,
                this.transform.position.y - 0.1f, this.transform.position.z+0.1f);
            RunManager.instance.shadow.transform.rotation = this.transform.rotation;

        }

    }

    private void Rotate()
    {
        if (inHand && isRotating)
        {
            if (isRotatingClockWise)
            {
                // A negative angle about z turns the object clockwise; the other branch uses a
                // positive one.
                transform.Rotate(new Vector3(0, 0, rotationSpeed * -1 * Time.deltaTime));
            }
            else
            {
                transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
            }
        }
    }

    public void resetPosition()
    {
        // An item taken out of a box is returned into that box. inHandForBoxControl stays true
        // during putItemInside and is cleared afterwards. This branch needs forToBoxResetControl,
        // which OnBeginDrag sets only for items that were in a box.
        if (this.gameObject.tag=="Item"&&this.GetComponent<GeneralItemController>().canResetToBox)
        {
            this.GetComponent<Collider2D>().isTrigger = true;
            this.GetComponent<GeneralItemController>().inHandForBoxControl = true;
            this.transform.position = lastPos;
            this.transform.rotation = lastRot;
            needToResetPos = false;
            forToBoxResetControl.putItemInside(this.gameObject);
            forToBoxResetControl = null;
            this.GetComponent<GeneralItemController>().inHandForBoxControl = false;
        }
        else
        {
            Debug.Log(this.gameObject.name);
            // Restores the parent's position but this object's rotation, matching how lastPos and
            // lastRot were recorded.
            if (needToMoveParent)
            {
                this.transform.parent.position = lastPos;
                this.transform.rotation = lastRot;
            }
            else
            {
                this.transform.position = lastPos;
                this.transform.rotation = lastRot;
            }
            needToResetPos = false;
        }
    }

    public void setOrigin()
    {
        // Records this object's own position even for objects that move their parent.
        lastPos = this.transform.position;
        lastRot = this.transform.rotation;
    }

    public void resetZAxis()
    {
        // Pushes the object 0.01 units back in z.
        transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z+0.01f);

    }


    private void OnTriggerStay2D(Collider2D collision)
    {
        // Drop zones are checked only while the object is held. The else-if chain handles one kind
        // of contact per callback, and the box interior check comes first for items.
        if (!inHand) return;

        GameObject obj = collision.gameObject;

        if (gameObject.CompareTag("Item") && obj.GetComponent<BoxInsidesController>() != null)
        {
            HandleItemInBoxLogic(obj);
        }
        else if (obj.CompareTag("OutofSceneCollider"))
        {
            HandleOutOfSceneCollision();
        }
        else if (obj.CompareTag("CorkBoard"))
        {
            HandleCorkBoardCollision();
        }
        else if (obj.CompareTag("OutOfDeskBarrier"))
        {
            HandleOutOfDeskBarrierCollision();
        }
        else if (obj.CompareTag("ConveyorAreaBarrier"))
        {
            HandleConveyorAreaBarrierCollision();
        }
    }

    private void HandleItemInBoxLogic(GameObject obj)
    {
        var boxInsideController = obj.GetComponent<BoxInsidesController>();
        var generalItemController = GetCachedGeneralItemController();

        // An item only partly inside a box is marked for reset and faded to 30 percent alpha. A
        // fully inside item is cleared and made opaque, unless its GeneralItemController has its
        // own reset flag set.
        if (!boxInsideController.IsFullyInside(GetComponent<Collider2D>()))
        {
            needToResetPos = true;
            SetItemAlpha(0.3f);
        }
        else if (!generalItemController.needToResetPos)
        {
            needToResetPos = false;
            SetItemAlpha(1f);
        }
    }

    private void HandleOutOfSceneCollision()
    {
        // Every object except a box that is on the conveyor is sent back.
        if (!isBox || !GetCachedBoxController().inConveyor)
        {
            needToResetPos = true;
        }
    }

    private void HandleCorkBoardCollision()
    {
        // Order pages may be dropped on the cork board and are pinned there on drop; anything else
        // is sent back.
        if (isOrderPage)
        {
            GetComponent<OrderPage>().needToOpenPin = true;
        }
        else
        {
            needToResetPos = true;
        }
    }

    private void HandleOutOfDeskBarrierCollision()
    {
        // Only boxes, order items and lower-layer items are held back by the desk edge.
        if (isBox || isOrderItem || isLowerLayerItem)
        {
            needToResetPos = true;
        }
    }

    private void HandleConveyorAreaBarrierCollision()
    {
        // Only boxes may enter the conveyor area; other objects are sent back.
        if (!isBox)
        {
            needToResetPos = true;
        }
        else
        {
            boxInConveyor = true;
        }
    }

    private void SetItemAlpha(float alpha)
    {
        if (cachedSpriteRenderer == null)
        {
            cachedSpriteRenderer = GetComponent<SpriteRenderer>();
        }

        var color = cachedSpriteRenderer.color;
        color.a = alpha;
        cachedSpriteRenderer.color = color;

        if (inHand)
        {
            // While the object is held, the shadow is shown at full alpha and hidden at 0.3.
            RunManager.instance.shadow.SetActive(alpha > 0.5f);
        }
    }

    // Caching for repeated component lookups
    private GeneralItemController GetCachedGeneralItemController()
    {
        if (cachedGeneralItemController == null)
        {
            cachedGeneralItemController = GetComponent<GeneralItemController>();
        }

        return cachedGeneralItemController;
    }

    private BoxController GetCachedBoxController()
    {
        if (cachedBoxController == null)
        {
            cachedBoxController = GetComponent<BoxController>();
        }

        return cachedBoxController;
    }
    /// <summary>
    /// Runs whether or not the object is held. Leaving a zone clears needToResetPos, and while the
    /// object is held OnTriggerStay2D sets it again on the next physics step for any zone it still
    /// overlaps.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject obj = collision.gameObject;
        if (gameObject.CompareTag("Item") && obj.GetComponent<BoxInsidesController>() != null)
        {
            needToResetPos = false;
            SetItemAlpha(1f);
        }

        if (obj.CompareTag("OutofSceneCollider"))
        {
            needToResetPos = false;
        }
        else if (obj.CompareTag("CorkBoard"))
        {
            needToResetPos = false;
            if (isOrderPage)
            {
                GetComponent<OrderPage>().needToOpenPin = false;
            }
        }
        else if (obj.CompareTag("OutOfDeskBarrier"))
        {
            needToResetPos = false;
        }
        else if (obj.CompareTag("ConveyorAreaBarrier"))
        {
            needToResetPos = false;
            if (isBox)
            {
                boxInConveyor = false;
            }
        }
    }
}
