/*
 * Collects trash and pays it out on click. addTrash raises the count and shows the counter panel.
 * A press released near where it began pays currentAmount times prizeAmount, then empties the bin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class RecycleBin : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public int currentAmount = 0;
    public int prizeAmount = 0;

    public TextMeshPro amountText;
    public GameObject panel;

    // Çizgiyi algılamak için başlangıç konumu ve eşik ayarı
    private Vector2 pointerDownPos;
    private float clickThreshold = 20f; // Çizgiyse bu mesafeyi aşar, tıklama değil


    public void addTrash()
    {
        panel.SetActive(true);
        currentAmount += 1;
        amountText.text = "x" + currentAmount.ToString();


    }


    public void OnPointerDown(PointerEventData eventData)
    {
        // Tıklama başlangıcını kaydet
        pointerDownPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releases within 20 pixels of the press point count as a click. For example, 4 items at a
        // prize of 5 show $20, add 20 money, reset the count to 0 and hide the panel. An empty bin
        // ignores clicks.
        if (Vector2.Distance(pointerDownPos, eventData.position) <= clickThreshold)
        {
            if(currentAmount > 0)
            {
                string s = "$" + (currentAmount * prizeAmount).ToString();
                PrintManager.Instance.Print(s, 3, transform.position, Color.green, 2, 20, true);
                SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[6]);
                RunManager.instance.cursorController.baseStatus();
                RunManager.instance.updateMoney(currentAmount * prizeAmount);
                currentAmount = 0;
                SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
                panel.SetActive(false);
                amountText.text = "x" + currentAmount.ToString();
            }

        



        }
      
        // Eşik aşıldıysa işlem yapılmaz (çizgi olarak algılanan hareket)
    }



}
