/*
 * A truck that ships the boxes inside it. TruckInsides fills BoxesInside while the shutter is
 * open, and a double click on the shutter calls sendTruck. sendTruck pays out the boxes and
 * destroys the truck once its send sound ends. It then tells the area controller to count the send
 * and try to leave. playDoorSound tracks the shutter state and plays an open or close sound only
 * when that state changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TruckController : MonoBehaviour
{
    public bool isShutterOpen;
    public bool isSend;
    public TruckAreaController truckController;
    public List<GameObject> BoxesInside = new List<GameObject>();

    public GameObject truckText;

    public void sendTruck()
    {
        if (BoxesInside.Count > 0)
        {
            isSend = true;
            calculateBoxes();
            SoundManager.instance.PlaySound(SoundManager.instance.truckSfxs[3]);
            float liveTime = SoundManager.instance.truckSfxs[3].sfx.length + 0.2f;
            // The truck lives 0.2 s longer than the send clip so the sound can finish.
            Destroy(truckController.currentTruck, liveTime);

            truckController.truckSend();
            // Must come after calculateBoxes, which removes shipped boxes from the boxesReadyToGo
            // list that leaveArea checks.
            truckController.leaveArea();
            ChallengeManager.instance.singleAchievementControl(46);
        }
        else
        {
            Debug.Log("Truck is Empty!");
        }
    }

    public void playDoorSound(bool isOpen)
    {
        if (isShutterOpen == true && isOpen == false)
        {
            isShutterOpen = false;
            SoundManager.instance.PlaySound(SoundManager.instance.truckSfxs[2]);
        }
        else if (isShutterOpen == false && isOpen == true)
        {
            isShutterOpen = true;
            SoundManager.instance.PlaySound(SoundManager.instance.truckSfxs[1]);
        }
    }

    /// <summary>
    /// Scales each box's value by the difficulty multiplier and counts broken boxes as negative,
    /// also adding them to the summary's broken count and money cut. It then destroys the boxes and
    /// pays out the average per box.
    /// </summary>
    void calculateBoxes()
    {
        int itemValue = 0;
        int amount = BoxesInside.Count;
        // Runs backwards while removing from boxesReadyToGo; amount is saved first because
        // BoxesInside is cleared before the division, and sendTruck ensures it is above zero.
        for (int i = BoxesInside.Count - 1; i >= 0; i--)
        {
            int assistingValue = BoxesInside[i].GetComponent<BoxController>().value;
            assistingValue = (int)(assistingValue * RunManager.instance.moneyMultiplier[GameController.instance.difficulty]);
            if (BoxesInside[i].GetComponent<BoxController>().itemBroke)
            {
                RunManager.instance.summaryPanel.brokenBoxes++;
                RunManager.instance.summaryPanel.moneyCut += assistingValue;
                assistingValue = -assistingValue;
            }
            itemValue += assistingValue;
            truckController.boxesReadyToGo.Remove(BoxesInside[i]);
            Destroy(BoxesInside[i]);
        }
        BoxesInside.Clear();
        // Integer average: values 100 and 50 at multiplier 1.5 become 150 and 75; if the second is
        // broken, 150 - 75 = 75, and 75 / 2 = 37.
        itemValue = itemValue / amount;

        string assistingString = "";
        Color color = Color.green;
        if (itemValue < 0)
        {
            color = Color.red;
            assistingString += "-";
        }
        else
        {
            RunManager.instance.summaryPanel.moneyGain += itemValue;
        }
        RunManager.instance.summaryPanel.totalGain += itemValue;
        // The sign is added separately, so a loss shows as -$37 rather than $-37.
        assistingString += "$" + Mathf.Abs(itemValue).ToString();
        PrintManager.Instance.Print(assistingString, 3f, this.transform.position, color, 2f, 20, true);
        RunManager.instance.updateMoney(itemValue);
    }
}
