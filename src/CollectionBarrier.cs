/*
 * Tracks which Item objects touch a set of trigger colliders. A barrier with Main on keeps the
 * list itself. Any other barrier forwards its stay and exit events to the CollectionBarrier on its
 * parent, which must exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionBarrier : MonoBehaviour
{
    public bool Main;
    public List<Item> List;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (Main)
        {
            Item item;
            // Stay fires on every physics step while an item touches, and the Contains check keeps
            // each item listed once.
            if(collision.gameObject.TryGetComponent<Item>(out item))
                if(!List.Contains(item))
                    List.Add(item);
            
        }
        else
        {
            transform.parent.GetComponent<CollectionBarrier>().AddToList(collision);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (Main)
        {
            Item item;
            if (collision.gameObject.TryGetComponent<Item>(out item))
                List.Remove(item);
        }
        else
        {
            transform.parent.GetComponent<CollectionBarrier>().RemoveToList(collision);
        }
    }
    public void AddToList(Collider2D col)
    {
        Item item;
        if (col.gameObject.TryGetComponent<Item>(out item))
            if (!List.Contains(item))
                List.Add(item);
    }
    public void RemoveToList(Collider2D col)
    {
        Item item;
        if (col.gameObject.TryGetComponent<Item>(out item))
            List.Remove(item);
    }
}
