/*
 * Shows the current coffee bonus as a drink on the desk that can be dragged and hovered.
 * DrinkOnDeskController shows it with the bonus's sprite and id when hasBonus is set. closeDrink
 * hides it, sets its id to -1 and returns it to the position recorded at Start. While dragged,
 * Update moves the drink toward the pointer at a capped speed. Hovering shows a tooltip whose name
 * and description come from the library row for drinkId, in the language saved under Language.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class DrinkOnDeskController : MonoBehaviour
{
	public DrinkOnDeskMovement drink;
    /// <summary>
    /// Recorded at Start, before any drag can move the drink, so closeDrink can put it back.
    /// </summary>
    private Vector3 basePos;
    public Sprite[] drinkSprites;

    private void Start()
    {
        basePos = drink.gameObject.transform.position;
    }

    public void controlIfDrinkActive()
    {
        // Does nothing when no bonus is held, so a drink already showing is not hidden here.
        if (CoffeeBonuses.instance.hasBonus == true)
        {
            drink.gameObject.SetActive(true);
            drink.gameObject.GetComponent<SpriteRenderer>().sprite = drinkSprites[CoffeeBonuses.instance.currentBonus];
            drink.drinkId = CoffeeBonuses.instance.currentBonus;
        }
    }

    public void closeDrink()
    {
        drink.drinkId = -1;
        drink.gameObject.transform.position = basePos;
        drink.gameObject.SetActive(false);
    }
}

public class DrinkOnDeskMovement : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler ,IPointerEnterHandler, IPointerExitHandler
{
    public int drinkId;
    public bool inHand;
    public bool mouseDrag, canMove;
    /// <summary>
    /// World units per second for MoveTowards; at 60 frames a second the drink moves at most about
    /// 8.3 units a frame.
    /// </summary>
    private float moveSpeed = 500;
    private Vector3 curPosition;
    private Vector3 offset;
    private Vector3 lastPos;
    public bool needToResetPos;
    public TextMeshProUGUI drinkBonus;
	private string fullText;
    private string drinkName;
    private string drinkDesc;

    private void Start()
    {
        lastPos = transform.position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            // Drags are ignored while the game is paused with timeScale 0.
            if (Time.timeScale == 0)
            {
                return;
            }
            RunManager.instance.cursorController.holdingItem();
            inHand = true;
			int rndpickSfx = Random.Range(0, SoundManager.instance.picknDropSfx.Length);
			SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[rndpickSfx]);
            lastPos = transform.position;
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
            Vector3 position = transform.position;
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z);
            // On the first drag frame the gap between drink and pointer is stored, so the drink
            // keeps its grab point instead of jumping to the cursor.
            if (mouseDrag == false)
            {
                offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z));
            }
            curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
            curPosition.z = position.z;
            mouseDrag = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            // Cleared before the pause check, so the next drag recomputes its offset even if this
            // one ended while paused.
            mouseDrag = false;
            if (Time.timeScale == 0)
            {
                return;
            }

            RunManager.instance.cursorController.puttingItem();
            // The cursor returns to the hover state using drinkName, the last value adjustNames
            // filled in.
            RunManager.instance.cursorController.hoveringDrink(drinkName);
            inHand = false;
			int rndpickSfx = Random.Range(0, SoundManager.instance.picknDropSfx.Length);
			SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[rndpickSfx]);
            if (needToResetPos)
            {
                resetPosition();
            }
        }
    }

    private void Update()
    {
        Movement();
    }

    private void Movement()
    {
        // Moves only while inHand; after release the drink stays put unless needToResetPos sends
        // it back.
        if (inHand == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * moveSpeed);
        }
    }

    /// <summary>
    /// lastPos holds the position from Start or from the latest drag start.
    /// </summary>
    public void resetPosition()
    {
        this.transform.position = lastPos;
        needToResetPos = false;
    }

    /// <summary>
    /// Names are rebuilt on every hover, so a new drinkId or language is picked up right away.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        adjustNames();
        drinkBonus.transform.parent.gameObject.SetActive(true);
        drinkBonus.text = drinkDesc;
        if (inHand == false)
        {
            RunManager.instance.cursorController.hoveringDrink(drinkName);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        drinkBonus.transform.parent.gameObject.SetActive(false);
        if (inHand == false)
        {
            RunManager.instance.cursorController.baseStatus();
        }
    }

    /// <summary>
    /// Finds the row whose EffectId equals drinkId. Language values 1 to 11 pick DescG, DescS,
    /// DescF, DescSc, DescTc, DescJ, DescK, DescTr, DescP, DescR and DescPl in that order, and any
    /// other value uses DescEn. With no matching row, the previous name and description stay.
    /// </summary>
    private void adjustNames()
    {
        int language = Save.instance.PlayerPrefs.GetInt("Language", 0);

        foreach (var effect in LocalizeManager.Instance.coffeeBonuses.bonuses)
        {
            if (effect.EffectId == drinkId)
            {
				if (language == 1)
				{
					fullText = effect.DescG;
				}
				else if (language == 2)
				{
					fullText = effect.DescS;
				}
				else if (language == 3)
				{
					fullText = effect.DescF;
				}
				else if (language == 4)
				{
					fullText = effect.DescSc;
				}
				else if (language == 5)
				{
					fullText = effect.DescTc;
				}
				else if (language == 6)
				{
					fullText = effect.DescJ;
				}
				else if (language == 7)
				{
					fullText = effect.DescK;
				}
				else if (language == 8)
				{
					fullText = effect.DescTr;
				}
				else if (language == 9)
				{
					fullText = effect.DescP;
				}
				else if (language == 10)
				{
					fullText = effect.DescR;
				}
				else if (language == 11)
				{
					fullText = effect.DescPl;
				}
				else
				{
					fullText = effect.DescEn;
				}

				// Full-width punctuation becomes ASCII, and semicolons and /z become commas. The
				// text is then split at the first ': ' only, so 'Latte: Faster tape; more cash'
				// gives name 'Latte' and description 'Faster tape, more cash'.
				string newText = fullText.Replace("：", ": ").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ",").Replace(";", ",").Replace("/z", ",");
				string keyword = ": ";
				string[] splits = newText.Split(new string[] { keyword }, 2, System.StringSplitOptions.None);

				// Text without ': ' splits into one part, and the previous name and description
				// are kept.
				if (splits.Length == 2)
				{
					drinkName = splits[0];
					drinkDesc = splits[1];
				}
				break;
			}
        }
    }
}
