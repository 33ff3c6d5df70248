/*
 * Drives the conveyor. Its trigger takes in eligible dropped boxes, snaps them to belt height and
 * hands them the three waypoints and speed. The animation and looping sound run only while the
 * boxes list is non-empty. Lifting a box off removes it, and when all orders are done and the belt
 * is empty, this opens the truck area, starts the item box if items were spawned, and resets the
 * printer. The speed buttons change box speed and animator speed together, and boxAdded flashes a
 * result light for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConveyorBelt : MonoBehaviour
{
    public Transform boxYPos;
    public Transform pos1;
    public Transform pos2; 
    public Transform pos3;
    public float movementSpeed;
    public SpriteRenderer lightSprite;
    public Sprite[] lights;
    public AudioSource sfxLoop;
    public Animator conveyorAnimator;
    public float conveyorMovementSpeed;
    /// <summary>
    /// Boxes now on the belt; ConveyorBeltBoxDestroyer also removes entries, and Update and
    /// OnTriggerExit2D depend on the count.
    /// </summary>
    public List<GameObject> boxes = new List<GameObject>();
    private Coroutine lightsRoutine;

    private void Start()
    {
        // Captures the starting animator speed before Update can write 0 on an empty belt; Update
        // restores this value whenever boxes are present.
        conveyorMovementSpeed = conveyorAnimator.GetFloat("conveyorSpeed");
        // Plays the loop at a quarter of the shared sfx volume.
        sfxLoop.volume = SoundManager.instance.volumeForSfx / 4;
    }

    private void Update()
    {
        if (boxes.Count > 0)
        {
            // Runs every frame while any box is on the belt, so deactivatePrinter is called
            // repeatedly, not once.
            if (RunManager.instance.allOrdersDone == true)
            {
                RunManager.instance.orders.printer.deactivatePrinter();
            }
            sfxLoop.enabled = true;
            conveyorAnimator.SetFloat("conveyorSpeed", conveyorMovementSpeed);
        }
        else
        {
            sfxLoop.enabled = false;
            conveyorAnimator.SetFloat("conveyorSpeed", 0);
        }
    }
    
    /// <summary>
    /// Uses Stay rather than Enter so that a box already overlapping when released is picked up:
    /// the inHand check fails while it is held and passes on a later physics step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject other = collision.gameObject;
        if (boxes.Contains(other) == false)
        {
            // The Contains check above keeps a box from being added again on later stay calls; all
            // five conditions here must hold for it to board.
            if (other.GetComponent<BoxController>() != null && other.GetComponent<ObjectMovement>().inHand == false && other.GetComponent<ObjectMovement>().newlyGrabbed == true && other.GetComponent<BoxController>().isItemBox == false && other.GetComponent<BoxController>().canGoConveyor ==true)
            {
                boxes.Add(other);
                other.GetComponent<ObjectMovement>().canMove = false;
                Vector3 newPos = new Vector3(other.transform.position.x, boxYPos.position.y, other.transform.position.z);
                other.transform.position = newPos;
                other.GetComponent<BoxController>().canDoAction = false;
                other.GetComponent<BoxController>().putOnConveyor(this,pos1,pos2,pos3,movementSpeed);
                other.GetComponent<BoxController>().disableLids();
                other.GetComponent<BoxCollider2D>().isTrigger = false;
            }
            else if (other.GetComponent<BoxController>() != null && other.GetComponent<BoxController>().isItemBox == true)
            {
                other.GetComponent<ObjectMovement>().resetPosition();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject other = collision.gameObject;

        // Only a listed box that is held at the moment it leaves is removed here; one that leaves
        // unheld stays in the list.
        if (boxes.Contains(other) == true && other.GetComponent<BoxController>() != null && other.GetComponent<ObjectMovement>().inHand == true)
        {
            boxes.Remove(other);
            other.GetComponent<BoxController>().inConveyor = false;

            //send black market arrow --first order done and no boxes left on conveyor
            if (RunManager.instance.allOrdersDone == true && RunManager.instance.conveyorBelt.boxes.Count == 0)
            {
                RunManager.instance.canGoTruckArea = true;
                if (RunManager.instance.orders.SpawnedItemObjs.Count > 0)
                {
                    StartCoroutine(RunManager.instance.blackMarketItemBox.LerpToActivate());
                }
                RunManager.instance.orders.printer.resetPrinter();
            }
        }
    }

    /// <summary>
    /// Each press moves box speed by 4, lowering only while above 2 and raising only while below
    /// 22. For example, from 10 button 1 gives 14, 18, 22, and then nothing more.
    /// </summary>
    public void buttonPressed(int buttonId)
    {
        if (buttonId == 0) //button 1
        {
            if (movementSpeed > 2)
            {
                movementSpeed -= 4f;
                // The animator speed is stepped by 0.15 and clamped to 0.15..0.6. It is read back
                // from the animator only while it runs; an empty belt holds 0 there, so the kept
                // speed is stepped instead.
                if (conveyorAnimator.GetFloat("conveyorSpeed") > 0)
                {
                    conveyorMovementSpeed = conveyorAnimator.GetFloat("conveyorSpeed");
                }
                conveyorMovementSpeed -= 0.15f;
                if (conveyorMovementSpeed <= 0.15f)
                {
                    conveyorMovementSpeed = 0.15f;
                }
                conveyorAnimator.SetFloat("conveyorSpeed", conveyorMovementSpeed);
            }
        }
        else if (buttonId == 1) //button 2
        {
            if (movementSpeed < 22)
            {
                movementSpeed += 4f;
                if (conveyorAnimator.GetFloat("conveyorSpeed") > 0)
                {
                    conveyorMovementSpeed = conveyorAnimator.GetFloat("conveyorSpeed");
                }
                conveyorMovementSpeed += 0.15f;
                if (conveyorMovementSpeed >= 0.6f)
                {
                    conveyorMovementSpeed = 0.6f;
                }
                conveyorAnimator.SetFloat("conveyorSpeed", conveyorMovementSpeed);
            }
        }

        // Pushes the new speed to boxes already on the belt; boxes boarding later get
        // movementSpeed through putOnConveyor.
        for (int i = 0; i < boxes.Count; i++)
        {
            boxes[i].GetComponent<BoxController>().moveSpeed = movementSpeed;
        }
    }
    
    /// <summary>
    /// Stopping the running routine first restarts the two-second timer, so an earlier flash cannot
    /// reset the light too soon.
    /// </summary>
    public void boxAdded(bool orderTrue)
    {
        if (lightsRoutine != null)
        {
            StopCoroutine(lightsRoutine);
        }
        if (orderTrue == true)
        {
            lightSprite.sprite = lights[1];
        }
        else
		{
            lightSprite.sprite = lights[2];
        }
        lightsRoutine = StartCoroutine(controlLights());
    }

    /// <summary>
    /// Index 0 of lights is the resting sprite, so lights needs at least three entries for boxAdded
    /// and this routine.
    /// </summary>
    public IEnumerator controlLights()
    {
        yield return new WaitForSeconds(2);
        lightSprite.sprite = lights[0];
    }
}
