/*
 * Turns a held reader's touch on an order barcode into a stamp: each distinct address id read from
 * the barcode's parent OrderPage spawns one stamp under spawnPos, set up with addressBox and that
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarcodeReaderController : MonoBehaviour
{
    public GameObject stampObj;

    public Transform spawnPos;

    public int orderId;

    public StickersAndFillings addressBox;

    public List<int> orderIds = new List<int>();


    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject barcode = collision.gameObject;

        if (barcode.tag == "OrderBarcode" && transform.parent.gameObject.GetComponent<ObjectMovement>().inHand) //if it is in hand
        {
            orderId = barcode.transform.parent.GetComponent<OrderPage>().adressId;

            // orderIds is not cleared in this class, so each id can produce a stamp only once per
            // component lifetime.
            if (!orderIds.Contains(orderId))
            {
                orderIds.Add(orderId);

                GameObject newstamp = Instantiate(stampObj, spawnPos);
                SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[5]);

                newstamp.GetComponent<Stamp>().setFromBarcodeReader(addressBox, orderId);
            }
        }
    }
}
