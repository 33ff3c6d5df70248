/*
 * Base for item receivers; GetItem does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class ItemCollecter : MonoBehaviour
{
    public virtual void GetItem(Item item){}
}
