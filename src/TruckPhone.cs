/*
 * Clickable phone that orders a truck. It works only when no truck exists, the phone is enabled
 * and the player can pay truckPrice; it then disables itself, charges the price, spawns a truck
 * and records the cost in the summary as an expense and a negative gain.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TruckPhone : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] public TruckAreaController truckAreaController;
    [SerializeField] public int truckPrice;
    [SerializeField] public bool canClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (truckAreaController.currentTruck == null && RunManager.instance.currentMoney >= truckPrice && canClick)
        {
            // canClick stays false until TruckAreaController.leaveArea finds boxes still waiting
            // and enables it again.
            canClick = false;
            SoundManager.instance.PlaySound(SoundManager.instance.truckSfxs[6]);
            GetComponent<Animator>().SetBool("needTruck", false);
            RunManager.instance.updateMoney(-truckPrice);
            this.truckAreaController.spawnNewTruck();
            string assistingString = "-";
            Color color = Color.red;
            assistingString += "$" + truckPrice.ToString();
            RunManager.instance.summaryPanel.totalGain -= truckPrice;
            RunManager.instance.summaryPanel.expenses += truckPrice;
            PrintManager.Instance.Print(assistingString, 3f, this.transform.position, color, 2f, 20, true);
        }
    }
}
