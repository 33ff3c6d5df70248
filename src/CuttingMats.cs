/*
 * Shows the mat colour button only when unlock slot 11 is 1, then replays the saved colour by
 * clicking its button in code. A colour button copies its sprite to the palette button, stores its
 * id, applies the mat sprite and saves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CuttingMatController : MonoBehaviour
{
	public GameObject colorChangerButton;
	public CuttingMatColorButton[] buttons;

	public void controlPallette()
	{
		if (PackingAreaController.instance.Unlocks[11] == 1)
		{
			colorChangerButton.SetActive(true);
			// buttons is indexed by the saved matColorId, so its order must follow colour ids;
			// this replay also calls saveCurrents.
			buttons[PackingAreaController.instance.matColorId].clicked();
		}
		else
		{
			colorChangerButton.SetActive(false);
		}
	}
}

public class CuttingMatColorButton : MonoBehaviour, IPointerClickHandler
{
	public int colorId;
	public CuttingMatPaletteController cuttingMat;

	public void OnPointerClick(PointerEventData eventData)
	{
		clicked();
	}

	public void clicked()
	{
		cuttingMat.buttonInnerColor.sprite = this.GetComponent<SpriteRenderer>().sprite;
		PackingAreaController.instance.matColorId = colorId;
		cuttingMat.selectColor(colorId);
		RunManager.instance.saveCurrents();
	}
}
