/*
 * Plays a click sound and passes this button's id to the belt, where 0 slows it and 1 speeds it
 * up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ConveyorBeltButton : MonoBehaviour, IPointerClickHandler
{
    public int buttonId;
    public ConveyorBelt belt;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        belt.buttonPressed(buttonId);
    }
}
