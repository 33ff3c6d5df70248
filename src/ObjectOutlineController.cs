/*
 * Copies the sprite of the nearest SpriteRenderer on this object or a parent onto each listed
 * SpriteMask at start, so that every mask takes the object's shape.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ObjectOutlineController : MonoBehaviour
{
    public SpriteMask[] masks;
    void Start()
    {
        Sprite sprite = GetComponentInParent<SpriteRenderer>().sprite;
        for (int i = 0; i < masks.Length; i++)
        {
            masks[i].sprite = sprite;
        }
    }

   
}
