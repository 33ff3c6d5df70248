/*
 * Holds one digit of the bomb code; each click plays a sound and, until the code is solved, flips
 * the digit between 0 and 1, shows it in the child text and asks the BombMinigame on its
 * grandparent to recheck the code.
 */
using TMPro;
using UnityEngine;

public class BombMinigameButton : MonoBehaviour
{
    public int Number;

    private void OnMouseDown()
    {
        GetComponent<AudioSource>().Play();

        if (transform.parent.parent.GetComponent<BombMinigame>().Phase1)
        {
            return;
        }

        if (Number == 0)
        {
            Number = 1;
        }
        else
        {
            Number = 0;
        }

        transform.GetChild(0).GetComponent<TextMeshPro>().text = Number.ToString();
        transform.parent.parent.GetComponent<BombMinigame>().PassControl();
    }
}
