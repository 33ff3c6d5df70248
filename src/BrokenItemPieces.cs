/*
 * Runs one draggable fragment of a broken-item jigsaw. It records where each connected neighbour
 * sits in the solved layout, snaps the fragment to grid steps while it is dragged, and on release
 * checks whether it lies close enough to a neighbour to snap into place and join or merge a group.
 * BrokenItemPuzzleControl must call calculateOffsets before it shuffles the pieces, because the
 * recorded offsets and startPos come from the assembled layout. A shared startValue on the
 * controller gives each newly picked piece a slightly lower z. Update applies the drag position
 * each frame, either to the piece alone or to its whole group.
 */
using System.Security.Claims;
using NaughtyAttributes;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class BrokenItemPieces : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// Grid step used to round drag positions; it must be non-zero or the division yields NaN.
    /// </summary>
    [Foldout("Variables")]
    public float Speed;
    /// <summary>
    /// inHand is true between drag begin and end; mouseDrag is false until the first OnDrag of a
    /// drag, which is when the grab offset gets captured.
    /// </summary>
    public bool inHand, mouseDrag, canMove;
    public float RoundTo;
    Vector3 curPosition, camOffset, startPos;
    /// <summary>
    /// offsets[i] is the solved-layout offset to connectedPieces[i]; both lists share an index, so
    /// their order must match.
    /// </summary>
    public List<Vector2> offsets = new List<Vector2>();
    public BrokenItemPieces[] connectedPieces;
    /// <summary>
    /// Largest per-axis gap, in world units, between the current and the recorded offset that still
    /// counts as a snap.
    /// </summary>
    public float thresholdValue;
    public bool isSnapped, inGroup;
    public BrokenItemPuzzleControl puzzleController;
    public BrokenItemGroupControl currentGroup;
    public bool lerpingDone;
    public bool isLastPiece;
    public GameObject shadow, itemShadow;
    
    /// <summary>
    /// Builds a hidden black shadow copy of the sprite, shifted 0.4 right and 0.4 down, and records
    /// the assembled position and neighbour offsets. Calling it twice appends a second set of
    /// offsets behind the first.
    /// </summary>
    public void calculateOffsets()
    {
        var newPos = new Vector3(transform.position.x + 0.4f, transform.position.y - 0.4f, transform.position.z);
        itemShadow = Instantiate(shadow, newPos, Quaternion.identity);
        itemShadow.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
        itemShadow.GetComponent<SpriteRenderer>().color = Color.black;
        itemShadow.transform.parent = gameObject.transform;
        itemShadow.transform.localScale = Vector3.one;
        itemShadow.SetActive(false);
        // ReturnToStartPosition lerps back to this point once the puzzle is solved.
        startPos = transform.position;
        for (int i = 0; i < connectedPieces.Length; i++)
        {
            Vector2 offset = new Vector2(connectedPieces[i].transform.position.x - transform.position.x, connectedPieces[i].transform.position.y - transform.position.y);
            offsets.Add(offset);
        }
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canMove == false)
            return;
        if (Time.timeScale == 0) return;
        inHand = true;
        // Only a different piece from the last one picked gets moved forward, so clicking the same
        // piece again keeps its depth.
        if (puzzleController.lastClickedItem == null || puzzleController.lastClickedItem != this)
        {
            puzzleController.lastClickedItem = this;
            // Each new pick lowers startValue by 0.0001, so from 0 the first pick gets z -1.0001
            // and the next -1.0002; a grouped piece passes the same z to its group.
            puzzleController.startValue -= 0.0001f;
            var z = -1 + puzzleController.startValue;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
            if (inGroup)
            {
                currentGroup.adjustZAxis(z);
            }
        }
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        if (canMove == false)
            return;
        if (Time.timeScale == 0) return;
        GetComponent<Collider2D>().isTrigger = true;
        Vector3 piecePosition = transform.position;
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, piecePosition.z);
        // Captures where the pointer grabbed the piece on the first drag frame, so the piece keeps
        // that offset instead of jumping its pivot to the cursor.
        if (!mouseDrag)
        {
            camOffset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, piecePosition.z));
        }

        curPosition = Camera.main.ScreenToWorldPoint(mousePos) + camOffset;
        curPosition.z = piecePosition.z;
        // Snaps to the RoundTo grid: with RoundTo 0.25, x 1.37 gives round(5.48) = 5, so 1.25.
        curPosition.x = Mathf.Round(curPosition.x / RoundTo) * RoundTo;
        curPosition.y = Mathf.Round(curPosition.y / RoundTo) * RoundTo;
        // OnDrag only computes curPosition; Movement in Update applies it.
        mouseDrag = true;
    }
    
    
    public void OnEndDrag(PointerEventData eventData)
    {
        if (canMove == false)
            return;
        // Cleared before the pause check so the next drag captures a fresh grab offset even if
        // this release happens while paused.
        mouseDrag = false;
        if (Time.timeScale == 0) return;
        inHand = false;
        if (!inGroup)
        {
            // A loose piece tests its own neighbours; a grouped piece lets the group test all of
            // its members.
            controlSnapAreas();
            itemShadow.SetActive(false);
        }
        else
        {
            currentGroup.controlAllGroupObjsSnapping();
        }

        // Completion is checked after every release, whether or not anything snapped.
        puzzleController.controlStatus();
    }
    public void controlSnapAreas()
    {
        // Offsets are measured again now, in the same way and order as calculateOffsets, so index
        // i compares the same neighbour.
        List<Vector2> currentOffsets = new List<Vector2>();
        for (int i = 0; i < connectedPieces.Length; i++)
        {
            Vector2 offset = new Vector2(connectedPieces[i].transform.position.x - transform.position.x, connectedPieces[i].transform.position.y - transform.position.y);
            currentOffsets.Add(offset);
        }
        
        for (int i = 0; i < connectedPieces.Length; i++)
        {
            // Example with threshold 0.1: recorded (1, 0) and current (1.05, -0.02) differ by 0.05
            // and 0.02, so they snap; every matching neighbour in the loop is handled.
            if (Mathf.Abs(currentOffsets[i].x - offsets[i].x) < thresholdValue &&  Mathf.Abs(currentOffsets[i].y - offsets[i].y) < thresholdValue)
            {
                isSnapped = true;
                connectedPieces[i].isSnapped = true;
                if (!inGroup)
                {
                    // Places this piece so its offset to the neighbour is exactly the recorded
                    // one.
                    Vector2 newPos = new Vector2(connectedPieces[i].transform.position.x - offsets[i].x, connectedPieces[i].transform.position.y - offsets[i].y);
                    gameObject.transform.position = newPos;
                }
                else
                {
                    Vector2 newPos = new Vector2(connectedPieces[i].transform.position.x - offsets[i].x, connectedPieces[i].transform.position.y - offsets[i].y);
                    // A grouped piece cannot move alone, so the correction is passed as a delta
                    // for the group to move all members by.
                    Vector2 finalPos = new Vector2(newPos.x - transform.position.x, newPos.y - transform.position.y);
                    currentGroup.snapWithGroupPos(finalPos);
                }

                // Four cases: two loose pieces make a new group, a loose piece joins the
                // neighbour's group, a group takes in a loose neighbour, or two groups merge.
                if (!inGroup)
                {
                    if (!connectedPieces[i].inGroup)
                    {
                        puzzleController.createGroup(this, connectedPieces[i]);
                    }
                    else
                    {
                        connectedPieces[i].currentGroup.AddPiece(this);
                    }
                }
                else
                {
                    if (!connectedPieces[i].inGroup)
                    {
                        currentGroup.AddPiece(connectedPieces[i]);
                    }
                    else
                    {
                        currentGroup.TransferGroup(connectedPieces[i].currentGroup);
                    }
                }
                // The merged result is brought forward with the next lower z, as on a new pick.
                puzzleController.startValue -= 0.0001f;
                var z = -1+ puzzleController.startValue;
                currentGroup.adjustZAxis(z);
            }
        }
        
    }
    
    private void Update()
    {
        Movement();
    }
    
    /// <summary>
    /// A grouped piece works out its snapped target again each frame and moves the group by the
    /// difference, while a loose piece just takes curPosition from OnDrag and shows its shadow.
    /// </summary>
    private void Movement()
    {
        if (inHand)
        {
            if (inGroup)
            {
                Vector3 piecePosition = transform.position;
                Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, piecePosition.z);
                if (!mouseDrag)
                {
                    camOffset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, piecePosition.z));
                }

                curPosition = Camera.main.ScreenToWorldPoint(mousePos) + camOffset;
                curPosition.z = piecePosition.z;
                curPosition.x = Mathf.Round(curPosition.x / RoundTo) * RoundTo;
                curPosition.y = Mathf.Round(curPosition.y / RoundTo) * RoundTo;
                currentGroup.MoveGroup(curPosition - transform.position);
            }
            else
            {
                transform.position = curPosition;
                itemShadow.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Lerps from the current position to startPos over 0.5 seconds of scaled time, then sets
    /// startPos exactly, since the last frame's t need not land on 1. Only the piece flagged
    /// isLastPiece ends the scene when its lerp finishes.
    /// </summary>
    public IEnumerator ReturnToStartPosition()
    {
        Vector3 currentPos = this.transform.position;
        float elapsedTime = 0f;
        float lerpDuration = 0.5f;
        
        while (elapsedTime < lerpDuration) 
        { 
            elapsedTime += Time.deltaTime; 
            float t = Mathf.Clamp01(elapsedTime / lerpDuration);
            transform.position = Vector3.Lerp(currentPos, startPos, t);
            yield return null; }
        transform.position = startPos;
        lerpingDone = true;
        if (isLastPiece)
        {
            puzzleController.endScene();
        }
    }
}
