/*
 * Keeps a set of broken-item pieces that move as one unit. AddPiece gives each piece a
 * back-reference to this group, and moves, offsets and depth changes then apply to every listed
 * piece. TransferGroup merges groups by handing all pieces to another group and destroying this
 * one. Snapping walks a copy of the list, so the loop survives if a piece's snap check alters this
 * group's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrokenItemGroupControl : MonoBehaviour
{
    public List<BrokenItemPieces> pieces = new List<BrokenItemPieces>();


    public void AddPiece(BrokenItemPieces piece)
    {
        // Duplicates are ignored, leaving that piece's group fields untouched.
        if (!pieces.Contains(piece))
        {
            pieces.Add(piece);
            piece.currentGroup = this;
            piece.inGroup = true;
        }
    }

    public void MoveGroup(Vector3 delta)
    {
        foreach (var piece in pieces)
        {
            piece.itemShadow.SetActive(true);
            piece.transform.position += delta;
        }
    }

    /// <summary>
    /// Shifts only x and y, so each piece keeps its own depth.
    /// </summary>
    public void snapWithGroupPos(Vector2 distance)
    {
        foreach (var piece in pieces)
        {

            piece.transform.position = new Vector3(piece.transform.position.x + distance.x, piece.transform.position.y + distance.y, piece.transform.position.z);

        }
    }

    public void controlAllGroupObjsSnapping()
    {
        List<BrokenItemPieces> pieceslist = new List<BrokenItemPieces>();
        foreach (var piece in pieces)
        {
            piece.itemShadow.SetActive(false);
            pieceslist.Add(piece);
        }

        foreach (var piece in pieceslist)
        {
            piece.controlSnapAreas();
        }
    }

    public void TransferGroup(BrokenItemGroupControl newGroup)
    {
        // Merging into itself is skipped, since clearing and destroying would lose every piece.
        if (newGroup != this)
        {
            foreach (var piece in pieces)
            {
                newGroup.AddPiece(piece);
            }
            pieces.Clear();
            Destroy(this.gameObject);
        }
    }

    public void adjustZAxis(float axis)
    {
        foreach(var piece in pieces)
        {

            // Local rather than world z, so results depend on each piece's parent.
            piece.gameObject.transform.localPosition = new Vector3(piece.gameObject.transform.localPosition.x, piece.gameObject.transform.localPosition.y, axis);
        }
    }

}
