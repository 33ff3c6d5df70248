/*
 * Opens the note with this Id through GameManager on a right click or a left double click, then
 * deletes the object through its GeneralMovement.
 */
using UnityEngine;

public class SpecialNote : MonoBehaviour
{
    public int Id;
    private float doubleClickThreshold = 0.3f;
    private float clickCount = 0;
    private float firstClickTime;

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(1))
        {
            OpenNote();
        }
        else if (Input.GetMouseButtonDown(0))
        {
            // Two left clicks count only within 0.3 s: clicks at 1.0 and 1.2 open the note, while
            // a second click at 1.5 starts a new count.
            if (Time.time > firstClickTime + doubleClickThreshold)
            {
                clickCount = 0;
            }
            clickCount++;
            if (clickCount == 1)
            {
                firstClickTime = Time.time;
            }
            else if (clickCount >= 2)
            {
                clickCount = 0;
                OpenNote();
            }
        }
    }

    private void OpenNote()
    {
        GameManager.Instance.OpenSpecialNote(Id);
        StartCoroutine(GetComponent<GeneralMovement>().Delete(transform.position));
    }
}
