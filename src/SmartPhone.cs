/*
 * Runs the in-game phone. Keys from SmartPhoneButton feed Write, which builds a number on the Text
 * display and dials once six characters are reached or "call" is pressed. Call passes the number
 * to GameManager, shows "Calling" for one second, then clears the display. A repeating Animate
 * poll sets the animator to its hover state while the pointer is over the phone or any key.
 */
using System;
using TMPro;
using UnityEngine;

public class SmartPhone : MonoBehaviour
{
    public static SmartPhone Instance;

    public bool Tutorial;
    public TextMeshPro Text;

    [NonSerialized] public bool MouseOnButton;
    [NonSerialized] public bool MouseOnPhone;
    private Animator animator;

    private int state;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        animator = GetComponent<Animator>();
        InvokeRepeating("Animate", 0, 0.1f);
    }

    private void OnMouseEnter()
    {
        MouseOnPhone = true;
    }

    private void OnMouseExit()
    {
        MouseOnPhone = false;
    }

    private void Animate()
    {
        if (MouseOnButton || MouseOnPhone)
        {
            state = 1;
        }
        else
        {
            state = 0;
        }

        animator.SetInteger("State", state);
    }

    /// <summary>
    /// Example: keys 5, 5, 0, 1, 7 give "55", then "55-0" with the dash inserted, then "55-01",
    /// then "55-017", which dials at once.
    /// </summary>
    public void Write(string text)
    {
        if (text == "call")
        {
            Call();
        }
        else if (text == "cancel")
        {
            Text.text = "";
        }
        else if (Text.text.Length == 2)
        {
            Text.text += "-";
            Text.text += text;
        }
        else if (Text.text.Length == 5)
        {
            Text.text += text;
            Call();
        }
        else if (Text.text.Length >= 6)
        {
            // Longer text, including the seven-character "Calling" message, ignores digit keys
            // until DeleteText clears it.
            return;
        }
        else
        {
            Text.text += text;
        }
    }

    private void Call()
    {
        if (Tutorial && Text.text == "55-017")
        {
            TutorialManager.Instance.HumanCalled = true;
            TutorialManager.Instance.StepControl();
        }
        else if (Text.text == "91-1")
        {
            AchievementControl();
        }
        // The number must be passed here, before Text is overwritten below.
        GameManager.Instance.CallHuman(Text.text);
        Text.text = "Calling";
        Invoke("DeleteText", 1);
    }

    private void DeleteText()
    {
        Text.text = "";
    }

    private void AchievementControl()
    {
        try
        {
            SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_24");
        }
        catch
        {
        }
    }
}
