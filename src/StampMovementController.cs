/*
 * Lets a placed stamp (one with stamp.isFromBarcodeReader set) be picked up, dragged, rotated and
 * dropped again. OnBeginDrag marks it in hand and records its pose, OnDrag turns the pointer plus
 * a grab offset into a target curPosition, and Update moves and rotates toward it while keeping
 * the shared RunManager shadow under it. Trigger callbacks raise needToResetPos while it overlaps
 * out-of-scene or cork board colliders, so a drop there sends it back to its pickup pose. Once
 * dropped, resting on its source box returns it to stock, and resting on a closed, sealed box
 * applies it once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using TMPro;

public class StampMovementController : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public Stamp stamp;
    /// <summary>
    /// Set by OnBeginDrag and cleared by OnEndDrag; movement, rotation and ResetRotation act only
    /// while it is true, and the trigger actions only while it is false.
    /// </summary>
    public bool inHand;
    /// <summary>
    /// False until the first OnDrag of a drag, so the grab offset is captured once per drag.
    /// </summary>
    public bool mouseDrag = false;
    public bool canMove = false;

    /// <summary>
    /// Last wheel value written by the MouseWheel callback; Update reads it every frame to drive
    /// rotation.
    /// </summary>
    public float mouseScrollY;
    private bool mouseWheeling;
    Vector3 curPosition;
    Vector3 offset;
    /// <summary>
    /// Pose at Start and at each drag start; resetPosition restores it.
    /// </summary>
    Vector3 lastPos;
    Quaternion lastRot;

    /// <summary>
    /// moveSpeed is world units per second for MoveTowards; rotation speeds are degrees per second,
    /// and rotationSpeed switches between the wheel and base values.
    /// </summary>
    private float moveSpeed = 500f;
    private float rotationSpeed = 300f;
    private float wheelRotationSpeed = 2000f;
    private float baseRotationSpeed = 300f;
    private bool isRotating = false;
    private bool isRotatingClockWise = false;
    /// <summary>
    /// True while overlapping a collider tagged OutofSceneCollider or CorkBoard.
    /// </summary>
    public bool needToResetPos = false;
    private PlayerControls inputActions;
    /// <summary>
    /// Makes the return to the box count once, since OnTriggerStay2D can fire again before Destroy
    /// takes effect at the end of the frame.
    /// </summary>
    bool giveStampBack = false;

    private void OnEnable()
    {
        inputActions = new PlayerControls();
        inputActions.Player.Enable();

        // Key rotation sets the direction on press and stops on release; ResetRotation fires once
        // per press.
        inputActions.Player.Rotate.started += _ => StartRotatingClockwise();
        inputActions.Player.Rotate.canceled += _ => StopRotating();

        inputActions.Player.ReverseRotate.started += _ => StartRotatingCounterClockwise();
        inputActions.Player.ReverseRotate.canceled += _ => StopRotating();

        inputActions.Player.ResetRotation.performed += _ => ResetRotation();
        // The wheel value is only stored here; Update turns it into rotation.
        inputActions.Player.MouseWheel.performed += (x) => { mouseScrollY = x.ReadValue<float>(); };
    }

    private void OnDisable()
    {
        inputActions.Player.Disable();
    }

    // Start is called before the first frame update
    void Start()
    {
        lastPos = transform.position;
        lastRot = transform.rotation;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (stamp.isFromBarcodeReader)
        {
            // A drag started while paused is ignored, leaving inHand false so the matching
            // OnEndDrag returns early.
            if (Time.timeScale == 0)
            {
                return;
            }

            RunManager.instance.cursorController.holdingItem();
            inHand = true;
            RunManager.instance.shadow.SetActive(true);
            // The shadow copies this sprite and sorting order; Movement keeps it positioned.
            RunManager.instance.shadow.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
            RunManager.instance.shadow.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;

            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Length - 1.
            var no = Random.Range(0, SoundManager.instance.picknDropSfx.Length);
            SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[no]);

            // Pickup pose, restored if the drop lands on a reset area.
            lastPos = transform.position;
            lastRot = transform.rotation;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (stamp.isFromBarcodeReader)
        {
            if (Time.timeScale == 0)
            {
                return;
            }

            var t = transform.position;
            Vector3 vec3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, t.z);

            if (!mouseDrag)
            {
                // Stamp position minus pointer world position keeps the grabbed point under the
                // cursor. Example: stamp at (2, 1), pointer at (1.5, 1.2) gives offset (0.5,
                // -0.2); moving the pointer to (3, 3) targets (3.5, 2.8).
                offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, t.z));
            }

            curPosition = Camera.main.ScreenToWorldPoint(vec3) + offset;
            // Keeps the stamp on its own z plane whatever depth the conversion returns.
            curPosition.z = t.z;
            mouseDrag = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (stamp.isFromBarcodeReader)
        {
            // Cleared before the check, so the next drag always recomputes the offset. A drop
            // during pause still ends its drag; one whose start was skipped while paused is ignored.
            mouseDrag = false;
            if (!inHand)
            {
                return;
            }
            RunManager.instance.cursorController.baseStatus();
            RunManager.instance.shadow.SetActive(false);
            inHand = false;

            var no = Random.Range(0, SoundManager.instance.picknDropSfx.Length);
            SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[no]);
            // Dropped over an out-of-scene or cork board collider: snap back to the pickup pose.
            if (needToResetPos)
            {
                resetPosition();
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        var hitObj = collision.gameObject;

        // Runs every physics step while overlapping, so both branches wait until the stamp is no
        // longer held.
        if (stamp.isFromBarcodeReader)
        {
            // Dropped on its own source box: one is added back to that box's stock, its label is
            // refreshed and this stamp is removed.
            if (hitObj == stamp.baseStickerBox.gameObject && stamp.isFromBarcodeReader && !inHand && !giveStampBack)
            {
                giveStampBack = true;
                stamp.baseStickerBox.remainingAmount += 1;
                stamp.baseStickerBox.updateUI();
                Destroy(gameObject);
            }
            else if (hitObj.GetComponent<BoxLidController>() != null && hitObj.GetComponent<BoxLidController>().baseBox.fullyClosed() && stamp.applyControl == 1 && hitObj.GetComponent<BoxLidController>().baseBox.canDoAction && hitObj.GetComponent<BoxLidController>().baseBox.isSealed && !inHand)
            {
                // applyControl 1 means not yet applied; setting it to 0 lets this branch run only
                // once, after which the box is recorded and setAddress is called.
                SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[0]);
                stamp.applyControl = 0;
                stamp.appliedBox = hitObj.GetComponent<BoxLidController>().baseBox;
                stamp.setAddress();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (stamp.isFromBarcodeReader)
        {
            var colObj = collision.gameObject;
            // Enter raises the reset flag for either tag; OnTriggerExit2D clears it.
            if (colObj.tag == "OutofSceneCollider")
            {
                needToResetPos = true;
            }
            else if (colObj.tag == "CorkBoard")
            {
                needToResetPos = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (stamp.isFromBarcodeReader)
        {
            var colObj = collision.gameObject;
            if (colObj.tag == "OutofSceneCollider")
            {
                needToResetPos = false;
            }
            else if (colObj.tag == "CorkBoard")
            {
                needToResetPos = false;
            }
        }
    }

    public void ResetRotation()
    {
        // Rotation can only be reset while the stamp is held.
        if (inHand && stamp.isFromBarcodeReader)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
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
        // Stopping also restores the default clockwise direction.
        isRotatingClockWise = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (stamp.isFromBarcodeReader)
        {
            Movement();


            // A positive wheel value rotates clockwise at wheel speed and a negative one
            // counterclockwise. The mouseWheeling check stops a zero value from cancelling a
            // rotation started by the keys.
            if (mouseScrollY > 0f)
            {
                rotationSpeed = wheelRotationSpeed;
                mouseWheeling = true;
                StartRotatingClockwise();
            }
            else if (mouseScrollY < 0f)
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
    }

    void Movement()
    {
        if (inHand)
        {
            // MoveTowards moves at most deltaTime * 500 per frame, so the stamp reaches the target
            // almost at once; the shadow sits 0.1 right, 0.1 down and 0.1 further along z.
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * moveSpeed);
            RunManager.instance.shadow.transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y - 0.1f, transform.position.z + 0.1f);
            RunManager.instance.shadow.transform.rotation = transform.rotation;
        }
    }

    void Rotate()
    {
        if (inHand && isRotating)
        {
            // A negative z angle turns clockwise. At 300 deg/s and 60 fps that is 5 degrees per
            // frame; at the wheel speed of 2000 it is about 33.3.
            if(isRotatingClockWise) transform.Rotate(new Vector3(0,0,rotationSpeed * -1 * Time.deltaTime));
            else transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
        }
    }

    /// <summary>
    /// Public way to restore the recorded pose; it also clears the reset flag.
    /// </summary>
    public void resetPosition()
    {
        if (stamp.isFromBarcodeReader)
        {
            transform.position = lastPos;
            transform.rotation = lastRot;
            needToResetPos = false;
        }
    }
}
