/*
 * Manages the loading area where finished boxes wait for a truck. boxReady parks each box at the
 * next of nine slots. Once every order is done and the conveyor is empty, it opens the truck area,
 * starts the black-market box when spawned items exist and resets the printer. After each truck is
 * sent, leaveArea either shows the day summary when no boxes remain or re-enables the phone so
 * another truck can be ordered. boxChallengeControl and truckSentAmount feed an achievement check
 * in controlChallenge.
 */
using System.Collections.Generic;
using UnityEngine;

public class TruckAreaController : MonoBehaviour
{
    [Header("ForBoxes")]
    public List<GameObject> boxesReadyToGo = new List<GameObject>();
    public Transform[] boxSpawnAreas;
    public Transform boxParent;
    /// <summary>
    /// Next slot in boxSpawnAreas; it wraps after 9, so nine slots are needed, and the tenth box
    /// lands on the first slot's position.
    /// </summary>
    int boxSpawnIndex = 0;

    [Header("ForTruck")]
    public GameObject truckObj;
    public Transform truckPos;
    public GameObject currentTruck;

    public SummaryPanelController summaryPanel;
    public TruckPhone phone;

    [Header("Mini Game Control")]
    public BubblePopStandController standController;
    public int boxChallengeControl = 0;
    public int truckSentAmount = 0;

    public void spawnNewTruck()
    {
        // Spawned under truckPos; the back-reference lets the truck report sends and remove
        // shipped boxes from boxesReadyToGo.
        GameObject go = Instantiate(truckObj, truckPos);
        currentTruck = go;
        go.GetComponent<TruckController>().truckController = this;
        go.transform.SetParent(truckPos);
        SoundManager.instance.PlaySound(SoundManager.instance.truckSfxs[7]);
    }

    public void DestroyTruck()
    {
        if (currentTruck != null)
        {
            Destroy(currentTruck);
        }
    }

    public void boxReady(GameObject box)
    {
        boxesReadyToGo.Add(box);
        box.transform.parent = boxParent.transform;
        box.transform.position = boxSpawnAreas[boxSpawnIndex].transform.position;
        boxSpawnIndex++;
        if (boxSpawnIndex >= 9)
        {
            boxSpawnIndex = 0;
        }
        box.GetComponent<BoxController>().boxInTruckArea();
        // Checked after every ready box, so the box that completes the last order while the belt
        // is empty is the one that opens the truck area.
        if (RunManager.instance.allOrdersDone && RunManager.instance.conveyorBelt.boxes.Count == 0)//conveyor belt bosmu?
        {
            RunManager.instance.canGoTruckArea = true;
            if (RunManager.instance.orders.SpawnedItemObjs.Count > 0)
            {
                StartCoroutine(RunManager.instance.blackMarketItemBox.LerpToActivate());
            }
            RunManager.instance.orders.printer.resetPrinter();
        }
    }

    public void leaveArea()
    {
        // Runs after each truck send; the day ends only when calculateBoxes has removed every
        // shipped box from boxesReadyToGo.
        if (boxesReadyToGo.Count <= 0)
        {
            this.controlChallenge();
            summaryPanel.gameObject.SetActive(true);
            summaryPanel.setPanel();
            standController.canPlay = true;
            boxSpawnIndex = 0;
        }
        else
        {
            phone.canClick = true;
            phone.gameObject.GetComponent<Animator>().SetBool("needTruck", true);
        }
    }

    private void controlChallenge()
    {
        // Fires when ChallengePrep counted at least 2 and exactly that many trucks were sent: 3
        // counted with 3 sent qualifies, 3 with 2 does not. Both counters reset either way.
        if (boxChallengeControl >= 2 && truckSentAmount == boxChallengeControl)
        {
            ChallengeManager.instance.singleAchievementControl(13);
        }
        boxChallengeControl = 0;
        truckSentAmount = 0;
    }

    public void ChallengePrep()
    {
        boxChallengeControl = boxesReadyToGo.Count;
    }

    public void truckSend()
    {
        truckSentAmount++;
    }
}
