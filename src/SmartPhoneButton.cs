/*
 * Each phone key plays its AudioSource when pressed, passes its text to SmartPhone.Write and
 * reports hover for the phone's animation.
 */
using UnityEngine;

public class SmartPhoneButton : MonoBehaviour
{
    public string text;

    private void OnMouseDown()
    {
        GetComponent<AudioSource>().Play();
        SmartPhone.Instance.Write(text);
    }

    private void OnMouseEnter()
    {
        SmartPhone.Instance.MouseOnButton = true;
    }

    private void OnMouseExit()
    {
        SmartPhone.Instance.MouseOnButton = false;
    }
}
