/*
 * Hands out new boxes of one type by dragging from a dispenser, and takes empty matching boxes
 * back. A begin-drag spawns a box if Controller lists fewer than three, spends a unit of stock or
 * money, and marks it held. Drag events set a target that Update moves the held box toward, while
 * key input and the mouse wheel rotate it. End-drag releases the box, may send the cat into it and
 * restores its layers. An empty, released box of the same type resting on the dispenser is
 * destroyed and its stock returned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class BoxGiver : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// Cleared when a box spawns and set again on release, so a second begin-drag during a drag
    /// cannot spawn another box.
    /// </summary>
    bool canGiveBox = true;

    /// <summary>
    /// Percent threshold compared with Random.Range(0, 100) on release; a value of 30 gives roughly
    /// a 30% chance per release.
    /// </summary>
    public float catSpawnChance;

    public Cat cat;

    public GeneralBoxGiverController Controller;

    public GameObject boxToGive;
    /// <summary>
    /// Compared with BoxController.boxType, so this giver's triggers only take back or resize boxes
    /// of its own type.
    /// </summary>
    public int boxToGiveId;
    public BoxController boxAtHand;

    /// <summary>
    /// Free stock left; once it reaches zero, each new box costs cost money instead, and updateUI
    /// shows whichever applies.
    /// </summary>
    public int remainingAmount;
    public int cost;
    public TextMeshPro textControl;


    /// <summary>
    /// False until the first OnDrag of a drag, which then captures the grab offset; reset on
    /// release.
    /// </summary>
    public bool mouseDrag;
    bool isHoldingBox;


    /// <summary>
    /// Maximum units per second the held box moves toward curPosition; the rotation speeds below
    /// are degrees per second.
    /// </summary>
    float moveSpeed = 500f;
    float rotationSpeed = 300f;
    /// <summary>
    /// Used in place of baseRotationSpeed while the wheel is scrolling; baseRotationSpeed restores
    /// rotationSpeed when scrolling stops.
    /// </summary>
    float wheelRotationSpeed = 2000f;
    float baseRotationSpeed = 300f;
    public float mouseScrollY;
    bool mouseWheeling = false;

    private Vector3 curPosition;
    private Vector3 offset;

    Vector3 lastPos;
    Quaternion lastRot;

    bool isRotating = false;
    bool isRotatingClockWise = true;


    private PlayerControls inputActions;
    /// <summary>
    /// A new PlayerControls is built on each enable; the rotate keys toggle flags that Rotate
    /// reads, and the wheel value is stored for Update to turn into rotation.
    /// </summary>
    private void OnEnable()
    {
        inputActions = new PlayerControls();
        inputActions.Player.Enable();

        inputActions.Player.Rotate.started += _ => StartRotatingClockwise();
        inputActions.Player.Rotate.canceled += _ => StopRotating();

        inputActions.Player.ReverseRotate.started += _ => StartRotatingCounterClockwise();
        inputActions.Player.ReverseRotate.canceled += _ => StopRotating();

        inputActions.Player.ResetRotation.performed += _ => ResetRotation();

        // Stores the raw scroll value; Update treats any positive value as clockwise and any
        // negative value as counterclockwise.
        inputActions.Player.MouseWheel.performed += x => mouseScrollY = x.ReadValue<float>();

    }

    private void OnDisable()
    {
        inputActions.Player.Disable();
    }

    private void Start()
    {
        // Scales the price once by the difficulty's multiplier and truncates it, e.g. cost 10
        // gives 15 with a multiplier of 1.5 and 12 with 1.25.
        cost = (int)(cost * GameController.instance.emergencySupplyCostMultiplier[GameController.instance.difficulty]);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A box spawns only when none is held and none is awaiting release, and the tutorial is
        // not blocking.
        if(canGiveBox && !isHoldingBox && !Controller.tutorialBlock)
        {
            if (Time.timeScale == 0)
            {
                return;
            }

            // Counts the boxes listed in Controller; with three already listed, nothing spawns and
            // only a log line is written.
            if (Controller.CurrentBoxList.Count < 3)
            {
                // Parented to the giver's grandparent so the box sits beside the dispenser rather
                // than inside it.
                GameObject newBox = Instantiate(boxToGive, transform.parent.parent);
                boxAtHand = newBox.GetComponent<BoxController>();
                SoundManager.instance.PlaySound(SoundManager.instance.boxSfxs[5]);
                Controller.CurrentBoxList.Add(newBox);

                Vector3 boxSpawnPosition = new Vector3(transform.position.x, transform.position.y, 0);
                newBox.transform.position = boxSpawnPosition;

                // Start with zero scale
                newBox.transform.localScale = Vector3.zero;
                // Start the scale lerp coroutine
                StartCoroutine(LerpBoxScale(newBox));

                // Held boxes sit on SelectedItem; OnEndDrag puts the box back on layer 0 and its
                // colliders back on Default.
                newBox.layer = LayerMask.NameToLayer("SelectedItem");

                // While coffee bonus 3 is active, boxes are free and stock is left untouched.
                if (!CoffeeBonuses.instance.bonusControls[3])
                {
                    if (remainingAmount > 0)
                    {
                        remainingAmount--;
                        updateUI();
                    }
                    else
                    {
                        // Out of stock: the box is still given, but cost is taken from money and
                        // booked as an expense, with a red floating -$ label.
                        ChallengeManager.instance.singleAchievementControl(11);
                        RunManager.instance.summaryPanel.totalGain -= cost;
                        RunManager.instance.summaryPanel.expenses += cost;
                        string costT = "-$" + cost.ToString();
                        PrintManager.Instance.Print(costT, 3f, newBox.transform.position, Color.red, 2f, 20, true);
                        RunManager.instance.updateMoney(-cost);
                    }
                    
                }

                canGiveBox = false;
                isHoldingBox = true;

                lastPos = transform.position;
                lastRot = transform.rotation;

                // Clears any physics motion so the box moves only through Movement while held.
                newBox.GetComponent<Rigidbody2D>().angularVelocity = 0f;
                newBox.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
            }
            else
            {
                Debug.Log("Too many Boxes");
            }

        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(isHoldingBox && !Controller.tutorialBlock)
        {
            if (Time.timeScale == 0)
            {
                return;
            }

            // The screen point takes the box's z, so ScreenToWorldPoint returns a point at the
            // box's depth.
            var boxPosition = boxAtHand.transform.position;
            var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, boxPosition.z);

            // Only the first drag event stores the box-to-pointer offset, so the box keeps its
            // grab point instead of jumping to centre under the cursor.
            if (!mouseDrag)
            {
                offset = boxAtHand.transform.position - Camera.main.ScreenToWorldPoint(
                                new Vector3(Input.mousePosition.x, Input.mousePosition.y, boxPosition.z));
            }

            curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
            curPosition.z = boxPosition.z;
            mouseDrag = true;

            // Every drag event moves the held box's child colliders to SelectedItem.
            ObjectMovement objectMovement = boxAtHand.gameObject.GetComponent<ObjectMovement>();
            for(int i = 0; i < objectMovement.colliderControls.Length; i++)
            {
                objectMovement.colliderControls[i].layer = LayerMask.NameToLayer("SelectedItem");
            }
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isHoldingBox && !Controller.tutorialBlock)
        {
            // A release while paused still drops a box dragged before the pause.
            if (Time.timeScale == 0 && !mouseDrag)
            {
                return;
            }

            // Hold flags are reset first, so the next begin-drag can give another box.
            canGiveBox = true;
            mouseDrag = false;
            isHoldingBox = false;

            // The cat roll starts on day three; on day three exactly, randomNum is forced to 1, so
            // the cat comes if catSpawnChance exceeds 1, no cat has spawned yet and unlock 26 is
            // not 1.
            if (RunManager.instance.mapController.realDayCounter >= 3)
            {
                float randomNum = Random.Range(0f, 100f);

                if(RunManager.instance.mapController.realDayCounter == 3)
                {
                    randomNum = 1f;
                }

                if (randomNum < catSpawnChance && !RunManager.instance.hasCatSpawned && PackingAreaController.instance.Unlocks[26] != 1)
                {
                    RunManager.instance.hasCatSpawned = true;

                    StartCoroutine(cat.goToBox(boxAtHand.GetComponent<BoxController>()));
                }
            }

            boxAtHand.gameObject.layer = 0;
            boxAtHand.gameObject.transform.SetParent(transform.parent.parent);
            ObjectMovement objectMovement = boxAtHand.gameObject.GetComponent<ObjectMovement>();
            // Called after re-parenting, so the origin is taken at the drop position.
            objectMovement.setOrigin();

            if (RunManager.instance.tutorialsNeeded)
            {
                RunManager.instance.tutorialsController.triggerTutorial(4);
            }

            for (int i = 0; i < objectMovement.colliderControls.Length; i++)
            {
                objectMovement.colliderControls[i].layer = LayerMask.NameToLayer("Default");
            }

            // Nulling boxAtHand goes with isHoldingBox being false, which Movement and Rotate
            // check before touching it.
            boxAtHand = null;
        }
    }

    void ResetRotation()
    {
        // Only a held box is reset to zero rotation.
        if (isHoldingBox)
        {
            boxAtHand.transform.rotation = Quaternion.Euler(0, 0, 0);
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
        // The direction falls back to clockwise, so the next rotation must set its own direction.
        isRotatingClockWise = true;
    }

    /// <summary>
    /// A matching box gets canPutBack set on one stay, and on a later stay, once it is released,
    /// unoccupied, not an item box and empty, it is destroyed and its stock returned.
    /// OnTriggerExit2D clears the flag and scale again.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject other = collision.gameObject;
        
        if (other != null && other.GetComponent<BoxController>() != null && other.GetComponent<BoxController>() != boxAtHand && !other.GetComponent<BoxController>().hasCat && !other.GetComponent<BoxController>().isItemBox && other.GetComponent<BoxController>().boxType == boxToGiveId)
        {
            if (!other.GetComponent<ObjectMovement>().inHand && other.GetComponent<BoxController>().canPutBack && other.GetComponent<BoxController>().itemsInside.Count <= 0)
            {
                // Removing the box from CurrentBoxList frees a slot under the three-box limit.
                Controller.CurrentBoxList.Remove(other);
                Destroy(other);
                if (!CoffeeBonuses.instance.bonusControls[3])
                {
                    remainingAmount++;
                    updateUI();
                }
            }
            else
            {
                other.GetComponent<BoxController>().canPutBack = true;

                if (other.GetComponent<BoxController>().itemsInside.Count <= 0 && other.GetComponent<ObjectMovement>().inHand)
                {
                    // An empty box still held over the dispenser shrinks to 0.7 as a sign it can
                    // be put back.
                    other.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
            }

        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject other = collision.gameObject;

        // Leaving restores full scale and clears canPutBack, so the box must hover again before it
        // can be returned.
        if (other != null && other.GetComponent<BoxController>() != null && other.GetComponent<BoxController>().boxType == boxToGiveId)
        {
            other.GetComponent<BoxController>().canPutBack = false;

            other.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Wheel scroll drives rotation at the faster wheel speed; when scroll returns to zero after
    /// wheeling, the speed and rotation state reset. Key rotation is untouched while the wheel is
    /// idle, because mouseWheeling stays false.
    /// </summary>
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
        else if (mouseScrollY == 0 && mouseWheeling)
        {
            rotationSpeed = baseRotationSpeed;
            mouseWheeling = false;
            StopRotating();
        }

        Rotate();
    }

    void Movement()
    {
        if (isHoldingBox)
        {
            boxAtHand.transform.position = Vector3.MoveTowards(boxAtHand.transform.position, curPosition, Time.deltaTime * moveSpeed);
        }
    }

    void Rotate()
    {
        if (isHoldingBox && isRotating)
        {
            if (isRotatingClockWise)
            {
                // A negative z angle turns the box clockwise as seen by a camera looking down +z.
                boxAtHand.transform.Rotate(new Vector3(0, 0, rotationSpeed * -1 * Time.deltaTime));
            }
            else
            {
                boxAtHand.transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
            }
        }
    }

    /// <summary>
    /// Shows the stock count while any is left, otherwise the price, e.g. "$15".
    /// </summary>
    public void updateUI()
    {
        if(remainingAmount > 0)
        {
            textControl.text = remainingAmount.ToString();
        }
        else
        {
            textControl.text = "$" + cost.ToString();
        }
    }

    /// <summary>
    /// Grows the box from zero to full scale over 0.3 s; it stops early if the box has been
    /// destroyed, and otherwise ends at exactly one.
    /// </summary>
    IEnumerator LerpBoxScale(GameObject box)
    {
        float duration = 0.3f;
        float elapsed = 0f;
        Vector3 startScale = Vector3.zero;
        Vector3 targetScale = Vector3.one;

        while (elapsed < duration)
        {
            if (box == null) break;
            elapsed += Time.deltaTime;
            float t = elapsed / duration;
            box.transform.localScale = Vector3.Lerp(startScale, targetScale, t);
            yield return null;
        }

        if (box != null)
            box.transform.localScale = targetScale;
    }
}
