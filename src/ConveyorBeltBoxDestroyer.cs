/*
 * Sorts boxes reaching the belt's end by their flags. A box marked for refund is moved to
 * refundPos and refunded. One marked for destroy is dropped from the belt and the box giver's list
 * and destroyed. Any other box is released from the belt and handed to the truck area. Boxes not
 * marked inConveyor are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConveyorBeltBoxDestroyer : MonoBehaviour
{
    public Transform refundPos;
    public ConveyorBelt belt;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject other = collision.gameObject;

        if (other.GetComponent<BoxController>() != null && other.GetComponent<BoxController>().inConveyor == true)
        {
            // Refund wins when both flags are set, and a refunded box is not removed from
            // belt.boxes here.
            if (other.GetComponent<BoxController>().needRefund == true)
            {
                other.gameObject.transform.position = refundPos.position;
                other.GetComponent<BoxController>().refundBox();
                other.GetComponent<ObjectMovement>().ResetRotation();
            }
            else if (other.GetComponent<BoxController>().needDestroy == true)
            {
                belt.boxes.Remove(other);
                RunManager.instance.generalBoxGiver.CurrentBoxList.Remove(other.gameObject);
                Destroy(other.gameObject);
            }
            else
            {
                //send to truck area
                other.GetComponent<BoxController>().canGoConveyor = false;
                belt.boxes.Remove(other);
                other.GetComponent<ObjectMovement>().canMove = true;
                other.GetComponent<BoxController>().canDoAction = true;
                other.GetComponent<BoxController>().inTruckArea = true;
                other.GetComponent<ObjectMovement>().ResetRotation();
                RunManager.instance.truckAreaController.boxReady(other);
            }
            
        }
    }
}
