/*
 * Places the hazard stickers near an item's top-right corner. setWarningPos puts every sticker at
 * one spot, two thirds of the way from the bounds center to the corner. warningPosAdjust is called
 * for ids 0 to 5 in order and switches on each sticker whose flag is true.
 */
using UnityEngine;

public class StickerWarningOnItem : MonoBehaviour
{

    public GameObject[] stickers; //0 for frag - 1 for fla - 2 for rad - 3 for che - 4 for heavy - 5 for wet - 6 for minigame
    public GeneralItemController parentItem;
    public bool stickerAdjusted;

    public void setWarningPos(GeneralItemController parent)
    {
        parentItem = parent;


        Collider2D collider = parentItem.gameObject.GetComponent<Collider2D>();

        // corner is the bounds center plus half size. With size 3x3 at the origin the corner is
        // (1.5,1.5), and a 2/3 lerp gives (1,1).
        Vector3 center = collider.bounds.center;
        Vector3 size = collider.bounds.size;
        Vector3 corner = center + new Vector3(size.x/2, size.y/2, 0);

        Vector3 position = Vector3.Lerp(center, corner, 0.6666667f);

        for (int i = 0; i < stickers.Length; i++)
        {
            stickers[i].transform.localPosition = parentItem.gameObject.transform.InverseTransformPoint(position);
        }

    }

    public void warningPosAdjust(int warningId, bool needToMove)
    {

        if (needToMove)
        {
            stickers[warningId].SetActive(true);
            Collider2D collider = parentItem.gameObject.GetComponent<Collider2D>();

            Vector3 center = collider.bounds.center;
            Vector3 size = collider.bounds.size;
            Vector3 corner = center + new Vector3(size.x / 2, size.y / 2, 0);

            // The first active sticker keeps the base spot. Later ones move the corner 1.1 units
            // left, which after the 2/3 lerp puts them about 0.73 units to the left, all at that
            // same shifted spot.
            if (!stickerAdjusted)
            {
                stickerAdjusted = true;
            }
            else
            {
                corner += new Vector3(-1.1f, 0, 0);
            }

            Vector3 position = Vector3.Lerp(center, corner, 0.6666667f);

            stickers[warningId].transform.localPosition = parentItem.gameObject.transform.InverseTransformPoint(position);
        }
    }

    /// <summary>
    /// Every sticker is hidden first, so only sticker 7 stays visible.
    /// </summary>
    public void openCollectible()
    {
        for(int i = 0; i < stickers.Length; i++)
        {
            stickers[i].SetActive(false);
        }

        stickers[7].SetActive(true);
    }

}
