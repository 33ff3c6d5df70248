/*
 * Links a tape point to its box and to the paired point at the other end.
 */
using UnityEngine;

public class BoxTapePoints : MonoBehaviour
{
    public BoxController parentBox;
    public BoxTapePoints otherEnd;
}
