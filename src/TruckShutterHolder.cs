/*
 * Flips the shutter's goingUp flag each time a collider tagged TruckMovementCollider enters this
 * trigger.
 */
using UnityEngine;

public class TruckShutterHolder : MonoBehaviour
{
    public TruckShutterController shutter;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "TruckMovementCollider")
        {
            shutter.goingUp = !shutter.goingUp;
        }
    }
}
