/*
 * A click opens the colour panel; selectColor swaps the mat sprite to the chosen index and closes
 * it, so colorId must be a valid index into cuttingMatSprites.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CuttingMatPaletteController : MonoBehaviour, IPointerClickHandler
{
    public GameObject colorSelectionPanel;
    public SpriteRenderer buttonInnerColor;
    public SpriteRenderer cuttingMatSprite;
    public Sprite[] cuttingMatSprites;

    public void OnPointerClick(PointerEventData eventData)
    {
        colorSelectionPanel.SetActive(true);
    }

    public void selectColor(int colorId)
    {
        cuttingMatSprite.sprite = cuttingMatSprites[colorId];
        colorSelectionPanel.SetActive(false);
    }
}
