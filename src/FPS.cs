using UnityEngine;
using System.Collections;

//attach this script to a Gameobject.       
public class FPS : MonoBehaviour
{
    float count = 0f;
    IEnumerator Start()
    {
        GUI.depth = 2;
        while (true)
        {
            // Uses unscaled time so the reading stays right when Time.timeScale is zero or slowed;
            // 50 ms frames show 20.
            count = 1 / Time.unscaledDeltaTime;
            // Samples ten times a second of real time, so the shown number changes at a readable
            // pace instead of every frame, and keeps changing while paused.
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    void OnGUI()
    {
        Rect card = new Rect(5, 5, 85, 25);
        string text = string.Format("FPS: {0}", Mathf.Round(count));
        Texture texture = Texture2D.linearGrayTexture;

        GUI.DrawTexture(card, texture, ScaleMode.StretchToFill);
        GUI.color = Color.black;
        GUI.skin.label.fontSize = 18;
        GUI.Label(card, text);

    }
}
