/*
 * Moves its object upward by Speed world units each second.
 */
using UnityEngine;

public class PrintedText : MonoBehaviour
{
    [System.NonSerialized]public float Speed;

    void Update()
    {
        transform.position += new Vector3(0, Speed * Time.deltaTime,0);
    }
}
