/*
 * Copies Text into the TextMeshPro on the first child at start and whenever Print is called.
 */
using TMPro;
using UnityEngine;

public class Note : MonoBehaviour
{
    public string Text;
    public Sprite QrSprite;

    void Start()
    {
        Print();
    }

    public void Print()
    {
        transform.GetChild(0).GetComponent<TextMeshPro>().text = Text;
    }
}
