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
    /// Shows the icon of the saved InputDevice on every enable: 0 keyboard, 1 Xbox, 2 PlayStation,
    /// 3 Steam Deck, the order of the settings dropdown's options.
    /// </summary>
    public void OnEnable()
    {
        ControlImage.sprite = new[] { KeyboardControlIcon, XboxControlIcon, PlaystationControlIcon, SteamDeckControlIcon }[Save.instance.PlayerPrefs.GetInt("InputDevice", 0)];
    }
}
