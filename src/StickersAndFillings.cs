/*
 * A supply box that spawns a new stamp or filling when the player drags from it, carries and
 * rotates that instance until the drop, then hands it to the stamp's own controlStamp coroutine.
 * FillingColorChangeButton forwards a palette click to changeFillingColor, which stores the chosen
 * colour on PackingAreaController and saves. canGiveStamp blocks a second spawn until OnEndDrag
 * reopens it for a nonzero stampId, or canGiveStampAgain is called. stickerSpent uses one unit of
 * free stock or, once stock is empty, charges the difficulty-scaled cost unless a coffee bonus
 * waives it; updateUI shows the count or the price.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using TMPro;

/// <summary>
/// Palette button that passes its colorId to the owning box.
/// </summary>
public class FillingColorChangeButton : MonoBehaviour, IPointerClickHandler
{
    public int colorId;
    public StickersAndFillings fillingBase;
    public void OnPointerClick(PointerEventData eventData)
    {
        fillingBase.changeFillingColor(colorId);
    }
}
public class StickersAndFillings : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Passed to the cursor controller on hover.
    /// </summary>
    public int toolId;

    [Header("For Different Stamps")]
    public int stampId;
    public int amountLeft;
    /// <summary>
    /// Prefab to instantiate; it needs Stamp and SpriteRenderer components, since both are fetched
    /// from it.
    /// </summary>
    public GameObject stampOrFilling;
    /// <summary>
    /// The spawned instance while held; null after the drop.
    /// </summary>
    public Stamp stampAtHand;
    public bool mouseDrag = false;
    /// <summary>
    /// True from spawn to drop; drag, movement, rotation and ResetRotation act only while it is
    /// set.
    /// </summary>
    bool isHoldingStamp = false;

    public float mouseScrollY;
    private bool mouseWheeling;
    Vector3 curPosition;
    Vector3 offset;

    private float moveSpeed = 500f;
    private float rotationSpeed = 300f;
    private float wheelRotationSpeed = 2000f;
    private float baseRotationSpeed = 300f;
    private bool isRotating = false;
    private bool isRotatingClockWise = false;
    bool canGiveStamp = true;
    private PlayerControls inputActions;

    /// <summary>
    /// remainingAmount is free stock; cost is charged per use once it reaches zero.
    /// </summary>
    public int remainingAmount;
    public int cost;
    public TextMeshPro textControl;

    [Header("For Filling Colors")]
    public int colorId;
    public Sprite[] fillingColors;
    public GameObject colorPalette;

    private void OnEnable()
    {
        inputActions = new PlayerControls();
        inputActions.Player.Enable();

        inputActions.Player.Rotate.started += _ => StartRotatingClockwise();
        inputActions.Player.Rotate.canceled += _ => StopRotating();

        inputActions.Player.ReverseRotate.started += _ => StartRotatingCounterClockwise();
        inputActions.Player.ReverseRotate.canceled += _ => StopRotating();

        inputActions.Player.ResetRotation.performed += _ => ResetRotation();
        inputActions.Player.MouseWheel.performed += (x) => { mouseScrollY = x.ReadValue<float>(); };
    }

    private void OnDisable()
    {
        inputActions.Player.Disable();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The cost is scaled once by the difficulty multiplier and truncated. Example: 10 * 1.5
        // gives 15, and 10 * 0.75 gives 7.
        cost = (int)(cost * GameController.instance.emergencySupplyCostMultiplier[GameController.instance.difficulty]);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canGiveStamp && !isHoldingStamp)
        {
            // No spawn while paused.
            if (Time.timeScale == 0)
            {
                return;
            }
            RunManager.instance.cursorController.holdingItem();
            // The instance starts parented under this box and is linked back through setStamp.
            var temp = Instantiate(stampOrFilling, transform);
            temp.GetComponent<Stamp>().setStamp(this, stampId);
            if (stampId == 7) //For Filling
            {
                temp.GetComponent<Stamp>().setFillingColor(colorId);
            }
            SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[9]);
            // Forces the spawned instance onto z = 0.
            var pos = new Vector3(temp.transform.position.x, temp.transform.position.y, 0);
            temp.transform.position = pos;
            // Kept on the SelectedItem layer while held; the drop puts it back on layer 0.
            temp.layer = LayerMask.NameToLayer("SelectedItem");

            stampAtHand = temp.GetComponent<Stamp>();
            RunManager.instance.shadow.SetActive(true);
            RunManager.instance.shadow.GetComponent<SpriteRenderer>().sprite = stampAtHand.GetComponent<SpriteRenderer>().sprite;
            RunManager.instance.shadow.GetComponent<SpriteRenderer>().sortingOrder = stampAtHand.GetComponent<SpriteRenderer>().sortingOrder;
            // Closes spawning until a drop or canGiveStampAgain reopens it.
            canGiveStamp = false;
            isHoldingStamp = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isHoldingStamp)
        {
            if (Time.timeScale == 0)
            {
                return;
            }

            var t = stampAtHand.transform.position;
            Vector3 vec3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, t.z);

            if (!mouseDrag)
            {
                // Captured on the first drag event only, so the grabbed point stays under the
                // cursor, e.g. instance at (2, 1) and pointer at (1.5, 1.2) give an offset of
                // (0.5, -0.2).
                offset = stampAtHand.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, t.z));
            }

            curPosition = Camera.main.ScreenToWorldPoint(vec3) + offset;
            curPosition.z = t.z;
            mouseDrag = true;

            // The layer is reapplied on every drag event.
            stampAtHand.gameObject.layer = LayerMask.NameToLayer("SelectedItem");
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isHoldingStamp)
        {
            if (Time.timeScale == 0)
            {
                // A drop while paused returns early, so isHoldingStamp stays set.
                return;
            }
            RunManager.instance.shadow.SetActive(false);
            // Items with stampId 0 don't reopen spawning here.
            if (stampId != 0)
            {
                canGiveStamp = true;
            }

            mouseDrag = false;
            isHoldingStamp = false;

            stampAtHand.gameObject.layer = 0;
            // Reparents the instance to this box's grandparent so it no longer follows the box.
            stampAtHand.gameObject.transform.SetParent(gameObject.transform.parent.parent);
            // The coroutine runs on this component, so it stops if this object is deactivated or
            // destroyed.
            StartCoroutine(stampAtHand.controlStamp());
            RunManager.instance.cursorController.baseStatus();
            stampAtHand = null;
        }
    }

    public void canGiveStampAgain()
    {
        // Reopens spawning; for stampId 0 this is the only way back.
        canGiveStamp = true;
    }

    private void ResetRotation()
    {
        if (isHoldingStamp)
        {
            stampAtHand.transform.rotation = Quaternion.Euler(0, 0, 0);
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
        isRotatingClockWise = true;
    }

    // Update is called once per frame
    void Update()
    {
        //Controllers
        Movement();


        // A positive wheel value rotates the held instance clockwise at wheel speed and a negative
        // one counterclockwise; the mouseWheeling check stops a zero value from cancelling key
        // rotation.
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

        // Movement and Rotate run every frame but do nothing unless something is held.
        Rotate();


        

    }

    void Movement()
    {
        if (isHoldingStamp)
        {
            // Moves at most deltaTime * 500 per frame; the shadow is offset 0.1 right, 0.1 down
            // and 0.1 along z.
            stampAtHand.transform.position = Vector3.MoveTowards(stampAtHand.transform.position, curPosition, Time.deltaTime * moveSpeed);
            RunManager.instance.shadow.transform.position = new Vector3(stampAtHand.transform.position.x + 0.1f, stampAtHand.transform.position.y - 0.1f, stampAtHand.transform.position.z + 0.1f);
            RunManager.instance.shadow.transform.rotation = stampAtHand.transform.rotation;
        }
    }

    void Rotate()
    {
        if (isHoldingStamp && isRotating)
        {
            // A negative z angle turns clockwise; at 300 deg/s and 60 fps that is 5 degrees per
            // frame.
            if (isRotatingClockWise) stampAtHand.transform.Rotate(new Vector3(0, 0, rotationSpeed * -1 * Time.deltaTime));
            else stampAtHand.transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
        }
    }

    public void updateUI()
    {
        // Shows the stock count while any is left, otherwise the price, such as "$15".
        if (remainingAmount > 0)
        {
            textControl.text = remainingAmount.ToString();
        }else
        {
            textControl.text = "$" + cost.ToString();
        }
    }

    public void stickerSpent()
    {
        // Bonus 4 waives the charge for non-filling items and bonus 5 for fillings (stampId 7);
        // when either applies, nothing changes.
        if (!(CoffeeBonuses.instance.bonusControls[4] == true && stampId != 7) && !(CoffeeBonuses.instance.bonusControls[5] == true && stampId == 7))
        {
            if (remainingAmount > 0)
            {
                remainingAmount -= 1;
                updateUI();
            }
            else
            {
                // With no stock, cost is taken from totalGain, added to expenses, shown as
                // floating red "-$cost" text and taken from the money.
                ChallengeManager.instance.singleAchievementControl(11);
                RunManager.instance.summaryPanel.totalGain -= cost;
                RunManager.instance.summaryPanel.expenses += cost;
                string word = "-$" + cost.ToString();
                PrintManager.Instance.Print(word, 3, transform.position, Color.red, 2, 20, true);
                RunManager.instance.updateMoney(-cost);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover shows the tool's cursor state; exit returns it to base.
        RunManager.instance.cursorController.hoveringItem(toolId, true, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        RunManager.instance.cursorController.baseStatus();
    }

    public void changeFillingColor(int index)
    {
        // Stored on PackingAreaController so saveCurrents keeps it; index must be within
        // fillingColors.
        colorId = index;
        PackingAreaController.instance.fillingColorId = colorId;
        GetComponent<SpriteRenderer>().sprite = fillingColors[colorId];
        RunManager.instance.saveCurrents();
    }

    public void controlPallette()
    {
        // Only an unlock value of exactly 1 shows the palette, and it reapplies the stored colour
        // to the sprite.
        if(PackingAreaController.instance.Unlocks[9] == 1)
        {
            colorPalette.SetActive(true);
            changeFillingColor(PackingAreaController.instance.fillingColorId);
        }
        else
        {
            colorPalette.SetActive(false);
        }
    }
}
