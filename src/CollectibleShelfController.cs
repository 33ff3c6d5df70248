/*
 * Runs the shelf where a found collectible figure is placed. openShelfs tints each area by whether
 * its figure was already collected. assignObj copies the found item's id and sprite onto the
 * draggable shelf item. A slot calls FinishControl to show the shine and remove the shelf two
 * seconds later.
 */
using UnityEngine;

public class CollectibleShelfController : MonoBehaviour
{
    public GameObject[] areas;
    public Color[] unlockControl;
    public GameObject Shine;
    public GameObject item;
    public GeneralItemController collectible;

    public void openShelfs()
    {
        for(int x = 0; x < areas.Length; x++)
        {
            if (RunManager.instance.collectibleFiguresCollected[x])
            {
                // unlockControl[0] marks collected areas and unlockControl[1] uncollected ones;
                // area x reads collectibleFiguresCollected[x].
                areas[x].GetComponent<SpriteRenderer>().color = unlockControl[0];
            }
            else
            {
                areas[x].GetComponent<SpriteRenderer>().color = unlockControl[1];
            }
        }
    }
    public void assignObj(GeneralItemController obj)
    {
        collectible = obj;
        // The draggable copy takes the id that the slots compare against their slotId.
        item.GetComponent<CollectibleShelfItem>().collectibleId = obj.collectibleId;
        item.GetComponent<SpriteRenderer>().sprite = collectible.gameObject.GetComponent<SpriteRenderer>().sprite;


    }
    public void FinishControl(Transform slot)
    {
        Shine.transform.position = slot.transform.position;
        Shine.SetActive(true);
        Invoke("Win", 2);
    }

    public void Win()
    {
        // Destroy on a component reference removes that component; the whole shelf object follows
        // on the next line.
        Destroy(collectible);
        Destroy(gameObject);
    }
}
