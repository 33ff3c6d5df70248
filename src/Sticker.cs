/*
 * Shows Sprites[Id] on start and after each SetSticker call, so Id must be a valid index into
 * Sprites.
 */
using UnityEngine;

public class Sticker : MonoBehaviour
{
    public int Id;
    public Sprite[] Sprites;
    public Sprite[] ShadowSprites;

    [Range(0, 100)]
    public int[] Rarities;

    private void Start()
    {
        GetComponent<SpriteRenderer>().sprite = Sprites[Id];
    }

    public void SetSticker(int id)
    {
        Id = id;
        GetComponent<SpriteRenderer>().sprite = Sprites[Id];
    }
}
