/*
 * Holds a reference to the text that displays the day count.
 */
using UnityEngine;
using TMPro;

public class Calendar : MonoBehaviour
{
    public TextMeshPro dayCounter;
}
