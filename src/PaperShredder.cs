/*
 * Shreds paper dropped on the shredder. While an item overlaps the trigger, a completed order page
 * that was just let go of, or an opened customer note not in hand, is pulled in by shredItem.
 * shredItem slides it from startPos to endPos over one second and destroys it. An unfinished page
 * or an unopened note is sent back with resetPosition instead.
 */
using System.Collections;
using UnityEngine;

public class PaperShredder : MonoBehaviour
{
    public GameObject outline;
    public bool currentlyShredding;
    public Animator shredderAnimator;
    public Transform startPos;
    public Transform endPos;
    public GameObject mask;


    /// <summary>
    /// Runs on each physics step while a collider stays in the trigger, so these checks repeat
    /// until shredItem disables the item's collider.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
       GameObject droppedObj = collision.gameObject;
        //eğer sipariş sayfasıysa ve elden yeni bırakıldıysa 
        if (droppedObj.GetComponent<OrderPage>() != null && droppedObj.GetComponent<ObjectMovement>().newlyGrabbed == true)
        {
            //eğer sipariş tamamlanmışsa 
            if (droppedObj.GetComponent<OrderPage>().orderCompleted == true)
                {
                //animasyonu aktif et 
                shredderAnimator.SetBool("isShredding", true);
               
                StartCoroutine(shredItem(droppedObj));
            }
            else
            {
                droppedObj.GetComponent<ObjectMovement>().resetPosition();
            }
        }else if(droppedObj.GetComponent<GeneralItemController>() != null && droppedObj.GetComponent<GeneralItemController>().isCustomerNote && droppedObj.GetComponent<ObjectMovement>().inHand == false)
        {
            if (droppedObj.GetComponent<GeneralItemController>().customerNoteOpened == true){
                //animasyonu aktif et 
                shredderAnimator.SetBool("isShredding", true);
                // A shredded note is dropped from RunManager's orders.SpawnedItemObjs before it is
                // destroyed.
                if (RunManager.instance.orders.SpawnedItemObjs.Contains(droppedObj))
                {
                    RunManager.instance.orders.SpawnedItemObjs.Remove(droppedObj);
                }

                //paper shredder gir 
                StartCoroutine(shredItem(droppedObj));
            }
            else
            {
                droppedObj.GetComponent<ObjectMovement>().resetPosition();
            }
        }



    }


    IEnumerator shredItem(GameObject item)
    {
        item.transform.SetParent(mask.transform);
        item.transform.position = startPos.position;
        // Turning the collider off ends the overlap, so later trigger steps do not start a second
        // shred for the same item.
        item.GetComponent<Collider2D>().enabled = false;
        item.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
        if (item.GetComponent<OrderPage>() != null)
        {
            item.GetComponent<OrderPage>().orderText.text = "";
        }
        float duration = 1f; // Animasyon süresi
        float elapsed = 0f;
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[4]);

        while (elapsed < duration)
        {
            if (item == null) break; // öğe yok edilmişse döngüyü sonlandır.


            elapsed += Time.deltaTime;
            float t = elapsed / duration; // Zaman oranı

            if (item != null)
            {
                // Vector3.Lerp clamps t to 1, so when the last frame pushes elapsed past one
                // second (say 1.02, t = 1.02) the item still lands exactly on endPos and passes
                // the distance check below.
                item.transform.position = Vector3.Lerp(startPos.position, endPos.position, t);
            }

            yield return null; // Bir sonraki frame'de devam et
        }

        if (Vector3.Distance(item.transform.position, endPos.position) < 0.05f)
        {
            // Nesneyi ek kullanım yapmadan yok et
            Destroy(item);
            shredderAnimator.SetBool("isShredding", false);
        }

      
    }


}
