/*
 * Owns one broken-item puzzle: at Start it records every piece's solved offsets, then scatters the
 * pieces at random local positions. It creates groups when two loose pieces snap, and after each
 * drag it checks whether every piece is snapped into one shared group. If so it locks all pieces
 * and starts their return coroutines, and the piece marked isLastPiece later calls endScene to
 * tell the minigame it is finished.
 */
using System;
using UnityEngine;

public class BrokenItemPuzzleControl : MonoBehaviour
{
    public int puzzleId, spriteVariantId;
    public BrokentItemMiniGame miniGame;
    public GameObject puzzleGroupObj;
    public Transform groupPos;
    public BrokenItemPieces[] allPieces;
    public bool puzzleCompleted;
    /// <summary>
    /// Half-widths of the scatter area: each piece gets a local x in [-xTreshhold, xTreshhold] and
    /// a y in [-yTreshhold, yTreshhold].
    /// </summary>
    public float xTreshhold, yTreshhold;
    /// <summary>
    /// Shared depth counter that pieces lower by 0.0001 to stack newly picked or merged pieces in
    /// front.
    /// </summary>
    public float startValue;
    public BrokenItemPieces lastClickedItem;
    private void Start()
    {
        for (int i = 0; i < allPieces.Length; i++)
        {
            // Must run before shufflePieces so offsets and start positions describe the assembled
            // item.
            allPieces[i].calculateOffsets();
        }
        shufflePieces();
    }
    public void createGroup(BrokenItemPieces first, BrokenItemPieces second)
    {
        // New group objects are created under groupPos; the two pieces are added after it exists.
        GameObject newGroup = Instantiate(puzzleGroupObj, groupPos);
        newGroup.transform.SetParent(groupPos);
        newGroup.GetComponent<BrokenItemGroupControl>().AddPiece(first);
        newGroup.GetComponent<BrokenItemGroupControl>().AddPiece(second);
    }

    public void controlStatus()
    {
        puzzleCompleted = true;
        BrokenItemGroupControl group;
        // The group of piece 0 is the reference; when piece 0 has no group the reference is null,
        // and any piece that is not grouped fails the check.
        if (allPieces[0].currentGroup != null)
        {
            group = allPieces[0].currentGroup;
        }
        else
        {
            group = null;
        }
        
        for (int i = 0; i < allPieces.Length; i++)
        {
            // A single piece that is unsnapped, ungrouped or in another group keeps the puzzle
            // incomplete, so two separate finished clusters do not count.
            if (allPieces[i].isSnapped == false || allPieces[i].inGroup == false || allPieces[i].currentGroup != group)
            {
                puzzleCompleted = false;
            }
        }

        if (puzzleCompleted)
        {
            for (int i = 0; i < allPieces.Length; i++)
            {
                // Locks every piece before any return starts, so a drag cannot interrupt the
                // lerps.
                allPieces[i].canMove = false;
            }
            for (int i = 0; i < allPieces.Length; i++)
            {
                StartCoroutine(allPieces[i].ReturnToStartPosition());
            }
            
        }
    }
    
    public void endScene()
    {
        miniGame.Finished();
    }
    public void shufflePieces()
    {
        for (int i = 0; i < allPieces.Length; i++)
        {
            float randomX = UnityEngine.Random.Range(-xTreshhold, xTreshhold);
            float randomY = UnityEngine.Random.Range(-yTreshhold, yTreshhold);
            // z is reset to 0 on scatter; picking a piece later sets its depth.
            allPieces[i].gameObject.transform.localPosition = new Vector3(randomX, randomY, 0);
        }
    }
}
