/*
 * Sends held objects back when they collide with this barrier, with one inspector flag per kind of
 * object to block. Each enabled flag is checked on its own, so one collision can start more than
 * one TurnLastPos coroutine if an object carries several of these components. Only objects whose
 * Handed is true are returned.
 */
using NaughtyAttributes;
using UnityEngine;

public class Barrier : MonoBehaviour
{
    /// <summary>
    /// Grouped under one heading in the inspector by the NaughtyAttributes BoxGroup attribute.
    /// </summary>
    [BoxGroup("What should I prevent?")]
    public bool Item, Tool, Note, GeneralMovement,ShopItem;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (Item)
        {
            if (collision.gameObject.TryGetComponent<Item>(out var component))
            {
                if (component.Handed)
                {
                    // The coroutine is started on this barrier, so it stops if the barrier's
                    // object is disabled.
                    StartCoroutine(component.TurnLastPos());
                }
            }
        }

        if (Tool)
        {
            if (collision.gameObject.TryGetComponent<Tool>(out var component))
            {
                if (component.Handed)
                {
                    StartCoroutine(component.TurnLastPos());
                }
            }
        }

        if (ShopItem)
        {
            if (collision.gameObject.TryGetComponent<LBFShopItem>(out var component))
            {
                if (component.Handed)
                {
                    StartCoroutine(component.TurnLastPos());
                }
            }
        }

        // Note and GeneralMovement both look for a GeneralMovement component and split on IsNote:
        // notes fall under Note, all others under GeneralMovement.
        if (Note)
        {
            if (collision.gameObject.TryGetComponent<GeneralMovement>(out var component))
            {
                if (component.IsNote && component.Handed)
                {
                    StartCoroutine(component.TurnLastPos());
                }
            }
        }

        if (GeneralMovement)
        {
            if (collision.gameObject.TryGetComponent<GeneralMovement>(out var component))
            {
                if (!component.IsNote && component.Handed)
                {
                    StartCoroutine(component.TurnLastPos());
                }
            }
        }
    }
}
