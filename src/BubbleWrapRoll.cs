/*
 * Drives a draggable bubble-wrap roll that wraps items by laying mask objects over them. Dragging
 * moves the roll with a grab offset and a follower shadow, while keys and the wheel rotate it.
 * While the roll is held over a wrappable, unprotected item and wrapCollider allows rolling, each
 * physics step lays a mask parented to the item and adds half its area to that item's revealed
 * total. Once the revealed area reaches 1.25 times the item's bounds area, the item is wrapped and
 * stock or money is spent. Release marks every unfinished item as not wrapped, clears the tracking
 * lists and may snap the roll back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using TMPro;

public class BubbleWrapRoll : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    public int toolId;
    public bool inHand;
    public bool mouseDrag;
    /// <summary>
    /// Gates all drag handlers; while it is false the roll ignores drags.
    /// </summary>
    public bool canMove;

    float moveSpeed = 500f;
    float rotationSpeed = 300f;
    float wheelRotationSpeed = 2000f;
    float baseRotationSpeed = 300f;
    public float mouseScrollY;
    bool mouseWheeling = false;

    private Vector3 curPosition;
    private Vector3 offset;

    Vector3 lastPos;
    Quaternion lastRot;

    /// <summary>
    /// Parallel to totalAreas and revealedAreas: index i in all three refers to the same item, so
    /// entries are added and removed together.
    /// </summary>
    public List<GameObject> wrappedObjs = new List<GameObject>();
    /// <summary>
    /// The item's collider bounds width times height, taken at first contact.
    /// </summary>
    List<float> totalAreas = new List<float>();
    List<float> revealedAreas = new List<float>();

    bool isRotating = false;
    bool isRotatingClockWise = true;

    /// <summary>
    /// Set while the roll overlaps an out-of-scene or cork-board collider; on release the roll then
    /// returns to its last pick-up pose.
    /// </summary>
    public bool needToResetPos;

    private PlayerControls inputActions;
    private void OnEnable()
    {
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

    /// <summary>
    /// Free uses left; one is spent per finished wrap, after which cost is charged instead.
    /// </summary>
    public int remainingAmount;
    public int cost;
    public TextMeshPro textControl;
    [Header("For Wrapping")]
    public GameObject maskObject;
    public BubbleWrapColliderController wrapCollider;
    public AudioSource sfxLoop;

    void Start()
    {
        // The pose at start is the fallback for resetPosition until the first pick-up overwrites
        // it.
        lastPos = transform.position;
        lastRot = transform.rotation;
        // Scaled once by the difficulty's multiplier and truncated, as in BoxGiver.
        cost = (int)(cost * GameController.instance.emergencySupplyCostMultiplier[GameController.instance.difficulty]);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            if (Time.timeScale == 0)
            {
                return;
            }
            RunManager.instance.cursorController.holdingItem();
            inHand = true;
            // The shared shadow copies the roll's sprite and sorting order; Movement keeps it
            // under the roll while held.
            RunManager.instance.shadow.SetActive(true);
            RunManager.instance.shadow.GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
            RunManager.instance.shadow.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;

            int randomInt = UnityEngine.Random.Range(0, SoundManager.instance.picknDropSfx.Length);
            SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[randomInt]);

            // The pick-up pose is where resetPosition sends the roll if it is dropped over a reset
            // area.
            lastPos = transform.position;
            lastRot = transform.rotation;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            if (Time.timeScale == 0)
            {
                return;
            }
            var rollPosition = transform.position;
            var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, rollPosition.z);

            if (!mouseDrag)
            {
                // Only the first drag event stores the offset, so the roll keeps its grab point
                // instead of jumping under the cursor.
                offset = transform.position - Camera.main.ScreenToWorldPoint(
                                new Vector3(Input.mousePosition.x, Input.mousePosition.y, rollPosition.z));
            }

            curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
            curPosition.z = rollPosition.z;
            mouseDrag = true;
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            // Cleared before the check, so the next drag always recomputes the grab offset. A drop
            // during pause still ends its drag; one whose start was skipped while paused is ignored.
            mouseDrag = false;
            if (!inHand)
            {
                return;
            }
            RunManager.instance.cursorController.baseStatus();
            RunManager.instance.shadow.SetActive(false);
            inHand = false;


            int randomInt = UnityEngine.Random.Range(0, SoundManager.instance.picknDropSfx.Length);
            SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[randomInt]);


            // Items not yet finished are told the wrap failed; finished ones have already been
            // removed from the list by maskingDone. Null entries are skipped.
            for (int i = 0; i < wrappedObjs.Count; i++)
            {
                if(wrappedObjs[i] != null)
                {
                    if (!wrappedObjs[i].GetComponent<GeneralItemController>().isProtected)
                    {
                        wrappedObjs[i].GetComponent<GeneralItemController>().WrapDone(false);
                    }
                }

            }
            totalAreas.Clear();
            revealedAreas.Clear();
            wrappedObjs.Clear();
            // canRoll is forced true because tracking starts over; OnTriggerStay2D on the collider
            // may set it false again.
            wrapCollider.canRoll = true;
            sfxLoop.enabled = false;

            if (needToResetPos)
            {
                resetPosition();
            }
        }
    }

    public void ResetRotation()
    {
        if (inHand)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    void StartRotatingClockwise()
    {
        isRotating = true;
        isRotatingClockWise = true;
    }

    void StartRotatingCounterClockwise()
    {
        isRotating = true;
        isRotatingClockWise = false;
    }

    void StopRotating()
    {
        isRotating = false;
        isRotatingClockWise = true;
    }

    private void Update()
    {
        Movement();

        if (mouseScrollY > 0)
        {
            rotationSpeed = wheelRotationSpeed;
            mouseWheeling = true;
            StartRotatingClockwise();
        }
        else if (mouseScrollY < 0)
        {
            rotationSpeed = wheelRotationSpeed;
            mouseWheeling = true;
            StartRotatingCounterClockwise();
        }
        else if(mouseScrollY == 0 && mouseWheeling)
        {
            rotationSpeed = baseRotationSpeed;
            mouseWheeling = false;
            StopRotating();
        }

        Rotate();
    }

    void Movement()
    {
        if (inHand)
        {
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * moveSpeed);

            // The shadow sits 0.1 down and right of the roll and 0.1 further along z, and turns
            // with it.
            RunManager.instance.shadow.transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y - 0.1f, transform.position.z + 0.1f);
            RunManager.instance.shadow.transform.rotation = transform.rotation;
        }
    }

    void Rotate()
    {
        if (inHand && isRotating)
        {
            if (isRotatingClockWise)
            {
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
        transform.position = lastPos;
        transform.rotation = lastRot;
        needToResetPos = false;
    }

    public void updateUI()
    {
        if (remainingAmount > 0)
        {
            textControl.text = remainingAmount.ToString();
        }
        else
        {
            textControl.text = "$" + cost.ToString();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;

        // Starts tracking a wrappable, unprotected item with zero revealed area; e.g. a 2 x 1.5
        // collider gives a total area of 3. The Contains check stops duplicates, since
        // OnTriggerStay2D calls this on every step.
        if(item.GetComponent<GeneralItemController>() != null && item.GetComponent<GeneralItemController>().canBubbleWrap && !item.GetComponent<GeneralItemController>().isProtected)
        {
            if (!wrappedObjs.Contains(item))
            {
                wrappedObjs.Add(item);
                revealedAreas.Add(0);
                totalAreas.Add(item.GetComponent<Collider2D>().bounds.size.x * item.GetComponent<Collider2D>().bounds.size.y);
            }
        }
        else if(item.tag == "OutofSceneCollider")
        {
            needToResetPos = true;
        }
        else if(item.tag == "CorkBoard")
        {
            needToResetPos = true;
        }

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;

        // Each physics step that passes these checks lays one mask at the roll's position.
        if (item.GetComponent<GeneralItemController>() != null && !item.GetComponent<GeneralItemController>().isProtected)
        {
            if (item.GetComponent<GeneralItemController>().canBubbleWrap)
            {
                if (inHand)
                {
                    if (wrapCollider.canRoll)
                    {
                        // A release clears the lists, so an item still under the roll when it is
                        // taken up again is tracked anew; enter does not fire again for it.
                        OnTriggerEnter2D(collision);
                        CreateMask(item, transform.position);
                    }

                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;

        // Leaving any item silences the loop sound; CreateMask turns it on again with the next
        // mask.
        if (item.GetComponent<GeneralItemController>() != null)
        {
            
            sfxLoop.enabled = false;

        }
        else if (item.tag == "OutofSceneCollider")
        {
            needToResetPos = false;
        }
        else if(item.tag == "CorkBoard")
        {
            needToResetPos = false;
        }
    }

    /// <summary>
    /// Each mask counts half its collider's bounds area. For example, an item of area 3 needs 3.75
    /// revealed, which with 1 x 1 masks at 0.5 each takes 8 masks.
    /// </summary>
    void CreateMask(GameObject item, Vector2 position)
    {
        sfxLoop.enabled = true;
        sfxLoop.volume = SoundManager.instance.volumeForSfx;

        GameObject newMask = Instantiate(maskObject, position, Quaternion.identity);

        // Parented to the item so the masks move with it.
        newMask.transform.parent = item.transform;

        float newX = newMask.GetComponent<Collider2D>().bounds.size.x;
        float newY = newMask.GetComponent<Collider2D>().bounds.size.y;

        // The item is in the list because OnTriggerStay2D calls OnTriggerEnter2D just before this.
        int index = wrappedObjs.IndexOf(item);
        revealedAreas[index] += (newX * newY) / 2;


        if (revealedAreas[index] >= totalAreas[index] * 1.25f)
        {
            maskingDone(item);
            sfxLoop.enabled = false;
        }
    }

    void maskingDone(GameObject item)
    {
        // While coffee bonus 5 is active, wrapping is free.
        if (!CoffeeBonuses.instance.bonusControls[5])
        {
            if (remainingAmount > 0)
            {
                remainingAmount--;
                updateUI();
            }
            else
            {
                ChallengeManager.instance.singleAchievementControl(11);
                RunManager.instance.summaryPanel.totalGain -= cost;
                RunManager.instance.summaryPanel.expenses += cost;
                string costT = "-$" + cost.ToString();
                PrintManager.Instance.Print(costT, 3f, transform.position, Color.red, 2f, 20, true);
                RunManager.instance.updateMoney(-cost);
            }
            
        }

        item.GetComponent<GeneralItemController>().WrapDone(true);
        int index = wrappedObjs.IndexOf(item);


        // Removing by one index keeps the three lists aligned. An item still under the roll that
        // passes the stay checks is tracked again from zero.
        wrappedObjs.RemoveAt(index);
        totalAreas.RemoveAt(index);

        revealedAreas.RemoveAt(index);
        wrapCollider.canRoll = true;
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering shows the cursor state for this tool's id.
        RunManager.instance.cursorController.hoveringItem(toolId, true, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        RunManager.instance.cursorController.baseStatus();
    }
}
