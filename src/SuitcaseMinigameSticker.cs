/*
 * A sticker that is dragged onto a suitcase in the suitcase round. It follows the pointer while
 * dragged. On release it sticks to the nearest sticker area within 3 units, records the sticker
 * and tells the round; otherwise it springs back to where it started.
 */
using UnityEngine;

public class SuitcaseMinigameSticker : MonoBehaviour
{
    public int Id;
    public AudioClip Clip;
    private bool mouseDrag;
    private Vector3 startPos, offset;

    private void Start()
    {
        startPos = transform.position;
    }

    private void OnMouseDown()
    {
        GetComponent<AudioSource>().Play();
    }

    private void OnMouseDrag()
    {
        Vector3 position = transform.position;

        Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z);

        if (!mouseDrag)
        {
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z));
        }

        Vector3 curPosition = Camera.main.ScreenToWorldPoint(mousePosition) + offset;
        curPosition.z = position.z;

        transform.position = curPosition;

        mouseDrag = true;
    }

    void OnMouseExit()
    {
        mouseDrag = false;
    }

    private void OnMouseUp()
    {
        // Starts far above normal distances, so any area closer than 10000 units becomes the first
        // candidate.
        float dist = 10000;
        SuitcaseMinigameArea closest = null;
        SuitcaseMinigameArea[] areas = FindObjectsByType<SuitcaseMinigameArea>(FindObjectsSortMode.None);
        foreach (SuitcaseMinigameArea area in areas)
        {
            // Vector2.Distance ignores z. For example, areas 2.5 and 4 units away leave dist at
            // 2.5, which is under 3, so the sticker snaps to the nearer area.
            if (Vector2.Distance(transform.position, area.transform.position) < dist)
            {
                closest = area;
                dist = Vector2.Distance(transform.position, area.transform.position);
            }
        }

        if (dist < 3)
        {
            StickerManager.Instance.AddSticker(Id);
            transform.position = closest.transform.position;
            // Destroying the area stops a second sticker from using it.
            Destroy(closest.gameObject);
            FindAnyObjectByType<SuitcaseMinigame>().FinishControl();
            GetComponent<AudioSource>().clip = Clip;
            GetComponent<AudioSource>().Play();            
            // Removing this component ends dragging for the placed sticker, while its AudioSource
            // still plays the placement clip.
            Destroy(this);
        }
        else
        {
            transform.position = startPos;
        }
    }

    public void SetSticker(Sticker sticker)
    {
        Id = sticker.Id;
        GetComponent<SpriteRenderer>().sprite = sticker.GetComponent<SpriteRenderer>().sprite;
    }
}
