/*
 * A cuttable cable: the first click removes its collider so it cannot be cut again, shows the cut
 * sprite and reports its renderer color to BombMinigame.
 */
using UnityEngine;

public class BombMinigameCable : MonoBehaviour
{
    public int SpriteId;
    public Sprite[] Sprites;

    private void OnMouseDown()
    {
        GetComponent<AudioSource>().Play();
        Destroy(GetComponent<Collider2D>());
        GetComponent<SpriteRenderer>().sprite = Sprites[SpriteId];
        FindFirstObjectByType<BombMinigame>().CableControl(GetComponent<SpriteRenderer>().color);
    }
}
