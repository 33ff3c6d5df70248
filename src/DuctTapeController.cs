/*
 * Runs the taping tool. The machine arms when it overlaps a box, starts a tape at the first
 * unsealed tape point it touches, and finishes it at that point's otherEnd. In between, the tape
 * stretches and turns each frame toward the machine, with a sound at each quarter of length.
 * Finishing uses up a free use or charges cost, unless bonus flag 4 or 5 is set. It then fixes the
 * tape's length and attaches the tape to the box. Leaving the box destroys an unfinished tape. The
 * palette classes pick and save the colour for new tapes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class DuctTape : MonoBehaviour
{
    public DuctTapeMachine machine;
	public BoxController appliedBox;
	public GameObject cuttingObj;
	public Sprite[] tapeColors;
	public Sprite[] tapeCuttingColors;
	private bool[] soundsPlayed = new bool[4];

    // Update is called once per frame
    void Update()
    {
		// Stops following once appliedBox is set, so a finished tape keeps its length and angle.
		if (appliedBox == null && machine != null)
		{
			Vector3 point1 = machine.transform.position;
			Vector3 point2 = transform.position;
			float distance = Vector3.Distance(point1, point2);
			controlSound(distance);
			GetComponent<SpriteRenderer>().size = new Vector2(distance, GetComponent<SpriteRenderer>().size.y);

			Vector3 direction = point1 - point2;
			// Points the tape from its start toward the machine; with the machine 3 right and 3
			// up, the angle is 45 degrees.
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

			transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
		}
    }

	/// <summary>
	/// Gives the cutting piece the tape's rotation and a fixed width of 7.30 while keeping the
	/// tape's current height.
	/// </summary>
	public void finalSize()
	{
		cuttingObj.transform.rotation = transform.rotation;
		float factor = 7.30f;
		float currentSizeY = GetComponent<SpriteRenderer>().size.y;
		Vector2 realScale = new Vector2(factor, currentSizeY);
		cuttingObj.GetComponent<SpriteRenderer>().size = realScale; 
	}

	/// <summary>
	/// With factor 7 the thresholds are 1.75, 3.5 and 5.25. Each sound plays once when the length
	/// first reaches its threshold and is rearmed when the length falls below it. An early return
	/// below a lower threshold leaves the higher flags unchanged.
	/// </summary>
	private void controlSound(float scaleX)
	{
		float factor = 7f;
		if (scaleX < factor / 4)
		{
			soundsPlayed[0] = false;
			return;
		}
		else
		{
			if (soundsPlayed[0] == false)
			{
				soundsPlayed[0] = true;
				SoundManager.instance.PlaySound(SoundManager.instance.DuctTapeSfxs[0]);
			}
		}

		if (scaleX < factor / 2)
		{
			soundsPlayed[1] = false;
			return;
		}
		else
		{
			if (soundsPlayed[1] == false)
			{
				soundsPlayed[1] = true;
				SoundManager.instance.PlaySound(SoundManager.instance.DuctTapeSfxs[1]);
			}
		}

		if (scaleX < factor / 4 * 3)
		{
			soundsPlayed[2] = false;
		}
		else
		{
			if (soundsPlayed[2] == false)
			{
				soundsPlayed[2] = true;
				SoundManager.instance.PlaySound(SoundManager.instance.DuctTapeSfxs[2]);
			}
		}
	}

	/// <summary>
	/// Length is fixed to the distance from the tape's start to endPos. The box collider gets that
	/// width and an offset of half of it, so a length of 4 gives a collider centred at 2 covering 0
	/// to 4 along the tape.
	/// </summary>
	public void appliedToBox(BoxController box,GameObject endPos)
	{
		
		finalSize();
		SoundManager.instance.PlaySound(SoundManager.instance.DuctTapeSfxs[3]);
		appliedBox = box;
		appliedBox.currentTape = this;
		appliedBox.stickersApplied.Add(this.gameObject);
		appliedBox.TapesControl();
		machine.currentTape = null;
		GetComponent<Collider2D>().enabled = false;
		float tapeScaleX = Vector3.Distance(transform.position, endPos.transform.position);

		GetComponent<SpriteRenderer>().size = new Vector2(tapeScaleX, GetComponent<SpriteRenderer>().size.y);
		GetComponent<BoxCollider2D>().size = new Vector2(tapeScaleX, GetComponent<BoxCollider2D>().size.y);
		GetComponent<BoxCollider2D>().offset = new Vector2(tapeScaleX / 2, GetComponent<BoxCollider2D>().offset.y);
	}

	/// <summary>
	/// tapeColors and tapeCuttingColors are indexed in parallel, so colorId must be valid in both.
	/// </summary>
	public void setColor(int colorId)
	{
		GetComponent<SpriteRenderer>().sprite = tapeColors[colorId];
		cuttingObj.GetComponent<SpriteRenderer>().sprite = tapeCuttingColors[colorId];
	}
}

public class DuctTapeMachine : MonoBehaviour
{
    public GameObject tapePrefab;
    public Transform tapeSpawnPos;
    public GameObject currentTape;
    public bool canTape, isTaping;
    public BoxTapePoints startingPoint;
    /// <summary>
    /// Free uses left; at 0 each finished tape costs cost instead.
    /// </summary>
    public int remainingAmount;
    public int cost;
    public TextMeshPro textControl;
    public Animator tapeTool;


	public GameObject colorChangerButton;
	public int tapeColorId;
	public DuctTapeColorButton[] buttons;

	public void controlPallette()
	{
		if (PackingAreaController.instance.Unlocks[10] == 1)
		{
			colorChangerButton.SetActive(true);
			buttons[PackingAreaController.instance.tapeColorId].clicked();
		}
		else
		{
			colorChangerButton.SetActive(false);
		}
	}

	public void changeTapeColor(int color)
	{
		tapeColorId = color;
	}

    private void Start()
    {
        // Scales the price once by the difficulty multiplier and truncates it: cost 10 with 1.5
        // becomes 15, and with 1.25 it becomes 12.
        cost = (int)(cost * GameController.instance.emergencySupplyCostMultiplier[GameController.instance.difficulty]);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject other = collision.gameObject;

        // Touching a box arms the machine; tape points are checked only for objects that are not
        // boxes themselves.
        if (other.GetComponent<BoxController>() != null)
        {
            canTape = true;
        }
        else if (other.GetComponent<BoxTapePoints>() != null && other.GetComponent<BoxTapePoints>().parentBox.isSealed == false)
        {
            if (startingPoint != null) //apply tape
            {
                // Only the starting point's paired otherEnd finishes the tape; other points
                // touched in between are ignored.
                if (other == startingPoint.otherEnd.gameObject)
                {
                    // With bonus flag 4 or 5 set, the tape is free and neither the count nor the
                    // money changes.
                    if (CoffeeBonuses.instance.bonusControls[4] == false && CoffeeBonuses.instance.bonusControls[5] == false)
                    {
                        if (remainingAmount > 0)
                        {
                            remainingAmount -= 1;
                            updateUI();
                        }
                        else
                        {
                            // Out of free uses, the cost is added to the summary's expenses and
                            // taken from its gain, shown as floating red text, and deducted from
                            // money.
                            ChallengeManager.instance.singleAchievementControl(11);
                            RunManager.instance.summaryPanel.totalGain -= cost;
                            RunManager.instance.summaryPanel.expenses += cost;
                            string desc = "-$" + cost.ToString();
                            PrintManager.Instance.Print(desc, 3f, this.transform.position, Color.red, 2f, 20, true);
                            RunManager.instance.updateMoney(-cost);
                        }
                    }
					ChallengeManager.instance.TapesControl(tapeColorId);
					// startingPoint supplies the box here, so it is cleared only afterwards.
					currentTape.GetComponent<DuctTape>().appliedToBox(startingPoint.parentBox, other);
                    tapeTool.SetBool("tapeWorking", false);
                    //stop tape configure process
                    startingPoint = null;
                }
            }
            else //starting point
            {
                isTaping = true;
                startingPoint = other.GetComponent<BoxTapePoints>();
                tapeTool.SetBool("tapeWorking", true);
                // The tape is created at the start point and parented to that box's stickersArea,
                // so it moves with the box.
                currentTape = Instantiate(tapePrefab, startingPoint.transform.position, Quaternion.identity);
                currentTape.GetComponent<DuctTape>().machine = this;
				currentTape.GetComponent<DuctTape>().setColor(tapeColorId);
				currentTape.transform.SetParent(startingPoint.parentBox.stickersArea);
            }


        }

    }

    /// <summary>
    /// Leaving a box destroys any unfinished tape; a finished one is untouched because appliedToBox
    /// sets machine.currentTape to null.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<BoxController>() != null)
        {
            canTape = false;
            isTaping = false;
            startingPoint = null;
            if (currentTape != null)
            {
                tapeTool.SetBool("tapeWorking", false);
                Destroy(currentTape);
            }
            
        }

    }

    /// <summary>
    /// Shows tape points only on unsealed boxes with all lids closed, while disablePoints hides
    /// them on every box; both search the whole scene.
    /// </summary>
    public void enablePoints()
    {
        BoxController[] boxes = FindObjectsOfType<BoxController>();
        for (int i = 0; i < boxes.Length; i++)
        {
            if (boxes[i].isSealed == false && boxes[i].allLidsClosed())
            {
                for (int l = 0; l < boxes[i].tapePoints.Length; l++)
                {
                    boxes[i].tapePoints[l].SetActive(true);
                }
            }
        }
    }

    public void disablePoints()
    {
        BoxController[] boxes = FindObjectsOfType<BoxController>();
        for (int i = 0; i < boxes.Length; i++)
        {
            for (int l = 0; l < boxes[i].tapePoints.Length; l++)
            {
                boxes[i].tapePoints[l].SetActive(false);
            }
        }
    }

    public void updateUI()
    {
        // Shows the free count while any remain, otherwise the price, such as $15.
        if (remainingAmount > 0)
        {
            textControl.text = remainingAmount.ToString();
        }
        else
        {
            textControl.text = '$' + cost.ToString();
        }
    }
}

public class DuctTapePalleteController : MonoBehaviour, IPointerClickHandler
{
	public DuctTapeMachine machine;
	public GameObject colorSelectionPanel;
	public SpriteRenderer buttonInnerColor;

	public void OnPointerClick(PointerEventData eventData)
	{
		colorSelectionPanel.SetActive(true);
	}

	/// <summary>
	/// Sets the colour for tapes created from now on; a tape already in progress keeps its colour.
	/// </summary>
	public void selectColor(int colorId)
	{
		machine.tapeColorId = colorId;
		colorSelectionPanel.SetActive(false);
	}
}

public class DuctTapeColorButton : MonoBehaviour, IPointerClickHandler
{
	public int colorId;
	public DuctTapePalleteController controller;

	public void OnPointerClick(PointerEventData eventData)
    {
		clicked();
	}

	/// <summary>
	/// Also stores the id on PackingAreaController and saves, so controlPallette can replay it
	/// later.
	/// </summary>
	public void clicked()
	{
		controller.buttonInnerColor.sprite = this.GetComponent<SpriteRenderer>().sprite;
		PackingAreaController.instance.tapeColorId = colorId;
		controller.selectColor(colorId);
		RunManager.instance.saveCurrents();
	}
}
