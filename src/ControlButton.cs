using UnityEngine;
using UnityEngine.UI;

public class ControlButton : MonoBehaviour
{
    public Image ControlImage;
    public Sprite KeyboardControlIcon;
    public Sprite XboxControlIcon;
    public Sprite PlaystationControlIcon;
    public Sprite SteamDeckControlIcon;

    /// <summary>
    /// Shows the keyboard icon on every enable. The other icon sprites are not read here.
    /// </summary>
    public void OnEnable()
    {
        ControlImage.sprite = KeyboardControlIcon;
    }
}
