/*
 * Sets up the suitcase round from the suitcase trigger registered with the manager, and wins when
 * every sticker is placed. Start shows the suitcase for the trigger's Id with that trigger's
 * sprite. It hands sticker i of the trigger to child i of the matching sticker parent.
 */
using UnityEngine;

public class SuitcaseMinigame : MonoBehaviour
{
    public int Id;
    public GameObject Objects;
    public GameObject[] Suitcases;
    public GameObject[] StickerParents;
    private int count;

    void Start()
    {
        Id = MinigameManagerLBFold.Instance.SuitcaseItem.Id;       
        count = MinigameManagerLBFold.Instance.SuitcaseItem.Stickers.Length;
        Suitcases[Id].SetActive(true);
        Suitcases[Id].GetComponent<SpriteRenderer>().sprite = MinigameManagerLBFold.Instance.SuitcaseItem.GetComponent<SpriteRenderer>().sprite;
        // Each child reads Stickers[i], so the trigger needs at least as many stickers as the
        // parent has children.
        for (int i = 0; i < StickerParents[Id].transform.childCount; i++)
        {
            StickerParents[Id].transform.GetChild(i).GetComponent<SuitcaseMinigameSticker>().SetSticker(MinigameManagerLBFold.Instance.SuitcaseItem.Stickers[i]);
        }
    }

    public void FinishControl()
    {
        // Called once per placed sticker; with 3 stickers, the third call plays the finish and
        // closes the minigame.
        count -= 1;
        if(count <= 0)
        {
            Objects.GetComponent<Animator>().Play("Suitcase Finish");
            Win();
            StickerManager.Instance.ControlStickers();
        }
    }

    public void Win()
    {
        MinigameManagerLBFold.Instance.CloseAllMinigames(true);
    }
}
