/*
 * Prints order pages and warning pages. readyOrders loads a batch of orders and their addresses
 * and prints the first page. Each later printPage call spawns a page that slides out beneath the
 * mask, and printItem binds the order at indexOfPage to it only when the slide ends, then advances
 * the index. When every order is printed, the printer stops glowing, its button turns red and
 * canPrint goes false, and resetPrinter clears the batch before the next readyOrders.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UIElements;

public class PrinterController : MonoBehaviour
{
   
    public GameObject orderPage;
    public GameObject printerButton;
    public Transform printPos;
    public Transform endPos;
    public List<GameObject> orderPageObjs = new List<GameObject>();
    public List<List<int>> ordersList = new List<List<int>>();
    public GameObject mask;
    public GameObject currentPrint;
    public OrderList orderList;
    public Color[] buttonColors;
    public bool canPrint;
    public int indexOfPage;
    int orderAmountControl;
    /// <summary>
    /// Counts pages started rather than finished, so quick repeated presses cannot start more pages
    /// than orderAmountControl while earlier ones are still sliding. For example, with 3 orders,
    /// three fast presses set it to 3 and a fourth press is refused although indexOfPage is still
    /// 0.
    /// </summary>
    int printedPages;
    private List<int> orderAdressControl = new List<int>();
    public Animator anim;




    public PaperShredder paperShredder;
    public WarningPaperController warningPaperController;
    

    int[] tempPenaltyList;

    private void Start()
    {
        anim.SetBool("needGlow", true);
        

    }
    public void readyOrders(int orderAmount, List<List<int>> orders, List<int> orderAdress)
    {
        

        canPrint = true;
        orderAmountControl = orderAmount;
        printedPages = 0;
        // ordersList and orderAdressControl keep the lists passed in, not copies, so
        // resetPrinter's Clear also empties the caller's lists.
        ordersList = orders;
        orderAdressControl = orderAdress;
        printPage();

    }

    public void printPage()
    {
        if (RunManager.instance.tutorialsNeeded)
        {
            RunManager.instance.tutorialsController.triggerTutorial(2);
        }


        if (indexOfPage < orderAmountControl && indexOfPage < ordersList.Count && canPrint && printedPages < orderAmountControl)
        {
            printedPages++;

            GameObject createdOrderPage = Instantiate(orderPage, printPos.position, Quaternion.identity);
            StartCoroutine(printItem(createdOrderPage));
        }
    }

    IEnumerator printItem(GameObject page)
    {
        page.transform.SetParent(mask.transform);
        page.transform.position = printPos.position;
        page.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;

        

        float duration = 0.5f; // Animasyon süresi
        float elapsed = 0f;
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[5]);
        // randomX shifts the start and the end by the same amount, so a page slides straight out;
        // randomY only lowers the end, by up to 0.3, so printed pages come to rest slightly
        // scattered.
        float randomX = Random.Range(-0.3f, 0.3f);
        float randomY = Random.Range(-0.3f, 0f);

        Vector3 NewPrintPos = new Vector3(printPos.transform.position.x + randomX,printPos.transform.position.y ,printPos.transform.position.z);
        Vector3 NewEndPos = new Vector3(endPos.transform.position.x + randomX, endPos.transform.position.y + randomY, endPos.transform.position.z);
        while (elapsed < duration)
        {

            if (page == null) break; // öğe yok edilmişse döngüyü sonlandır.
            elapsed += Time.deltaTime;
            float t = elapsed / duration; // Zaman oranı

            if (page != null)
            {
                page.transform.position = Vector3.Lerp(NewPrintPos, NewEndPos, t);
                
            }

            yield return null; // Bir sonraki frame'de devam et
        }

        // A page destroyed during its slide gets no order; its count is given back so the button
        // prints that order again.
        if (page == null)
        {
            printedPages--;
            yield break;
        }

        // Order data is bound only after the slide, so indexOfPage is read here rather than when
        // the page was created.
        page.GetComponent<OrderPage>().pageIndex = indexOfPage;
        page.GetComponent<OrderPage>().paperShredder = paperShredder;
        page.GetComponent<OrderPage>().adressId = orderAdressControl[indexOfPage];
        page.GetComponent<OrderPage>().order = ordersList[indexOfPage];
        orderPageObjs.Add(page);



        page.GetComponent<OrderPage>().setOrder(orderList);
        indexOfPage++;


        // After the last order of the batch, for example the third of 3, printing is shut off
        // until readyOrders starts a new batch.
        if (indexOfPage >= orderAmountControl)
        {

            anim.SetBool("needGlow", false);
            printerButton.GetComponent<SpriteRenderer>().color = Color.red;
            canPrint = false;
        }
        yield return new WaitForSeconds(0.3f);
        // After a short pause the page leaves the mask's hierarchy and is parented to printPos.
        page.transform.SetParent(printPos.transform);
    }



    public void printWarning(BoxController box)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[5]);
        // printWarningAnim takes this field when it starts, so a later warning does not change it.
        tempPenaltyList = box.penaltyValues;
        GameObject createdOrderPage = Instantiate(orderPage, printPos.position, Quaternion.identity);
        StartCoroutine(printWarningAnim(createdOrderPage));


    


    }

    IEnumerator printWarningAnim(GameObject page)
    {
        int[] penalties = tempPenaltyList;
        page.transform.SetParent(mask.transform);
        page.transform.position = printPos.position;
        page.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;

        float duration = 0.5f; // Animasyon süresi
        float elapsed = 0f;
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[5]);
        while (elapsed < duration)
        {

            if (page == null) break; // öğe yok edilmişse döngüyü sonlandır.
            elapsed += Time.deltaTime;
            float t = elapsed / duration; // Zaman oranı

            if (page != null)
            {
                page.transform.position = Vector3.Lerp(printPos.position, endPos.position, t);
            }

            yield return null; // Bir sonraki frame'de devam et
        }
        if (page == null) yield break;
        page.GetComponent<OrderPage>().paperShredder = paperShredder;
        page.GetComponent<OrderPage>().warningPaperController = warningPaperController;
        // Warning pages get pageIndex 5 and no order or address; setWarning fills them from the
        // penalty values captured when the coroutine started.
        page.GetComponent<OrderPage>().pageIndex = 5;
        page.GetComponent<OrderPage>().setWarning(penalties);
        yield return new WaitForSeconds(0.3f);
        page.transform.SetParent(printPos.transform);
    }




    /// <summary>
    /// Leaves canPrint and printedPages as they are; readyOrders resets those when the next batch
    /// arrives.
    /// </summary>
    public void resetPrinter()
    {
        printerButton.GetComponent<SpriteRenderer>().color = Color.white;
        indexOfPage = 0;
        orderAmountControl = 0;
        orderPageObjs.Clear();
        ordersList.Clear();
        orderAdressControl.Clear();
        anim.SetBool("needGlow", true);
    }



    /// <summary>
    /// Shows the printer as finished and blocks going to the truck area, without changing canPrint.
    /// </summary>
    public void deactivatePrinter()
    {
        RunManager.instance.canGoTruckArea = false;
        printerButton.GetComponent<SpriteRenderer>().color = Color.red;
        anim.SetBool("needGlow", false);
    }

}
