/*
 * Trigger inside the truck that adds boxes to its BoxesInside while the shutter is open and pushes
 * them back with resetPosition while it is closed.
 */
using UnityEngine;

public class TruckInsides : MonoBehaviour
{
    public TruckController truck;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;
        if (item.GetComponent<BoxController>() != null && truck.isShutterOpen)
        {
            truck.BoxesInside.Add(item);
        }
        else if (item.GetComponent<BoxController>() != null && !truck.isShutterOpen)
        {
            item.GetComponent<ObjectMovement>().resetPosition();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;
        // Exits while the shutter is closed leave the list unchanged.
        if (item.GetComponent<BoxController>() != null && truck.isShutterOpen)
        {
            truck.BoxesInside.Remove(item);
        }
    }
}
