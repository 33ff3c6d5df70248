/*
 * Drives the town map between days. It pans the camera across a row of map areas and sends clicks
 * on buildings to the shops, the black market, the start of the day or the end-of-day payment
 * screen. Ending a day counts the bills still unpaid, reports the result to ChallengeManager and
 * ends the run when more than three remain. Every 30 days makeNewEvents rebuilds the month in
 * paymentEvents, paymentEventCost and eventPaid, three parallel arrays indexed by day minus one.
 * moveLeft, moveRight, areaLocalize and adjustMapTexts keep the area index, its caption and the
 * arrow buttons in step.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    public BauhausGeneralController bauhaus;
    public StationaryGeneralController stationary;
    public BlackMarketArea blackMarketArea;
    public PackingAreaController packingArea;

    public GameObject mapUIObj;

    public Configurator notificationText;
    public Configurator areaText;
    /// <summary>
    /// Index into areas of the area the camera is over or heading to; the move methods keep it
    /// between 0 and areas.Length - 1.
    /// </summary>
    public int currentAreaId;

    public GameObject[] areas;
    public float targetPos;

    public TextMeshProUGUI dayCounter;
    public TextMeshProUGUI moneyCounter;

    public bool isGameOver;
    public bool isEndDayScreenOpen;
    public GameObject[] uiToClose;

    [Header("For Day Controls")]
    public int currentDay;
    public int realDayCounter;
    /// <summary>
    /// groceryDays and rentDay are 1-based day numbers; makeNewEvents compares them with slot index
    /// + 1.
    /// </summary>
    public int[] groceryDays;
    public int rentDay;
    public AllPayments allPayments;
    /// <summary>
    /// Per calendar slot: paymentEvents holds the payment id, paymentEventCost its rolled cost, and
    /// eventPaid whether the slot already counts as settled.
    /// </summary>
    public int[] paymentEvents;
    public int[] paymentEventCost;
    public bool[] eventPaid;
    public GeneralPaymentController paymentUI;
    public GameObject MoveLeftButtonObject;
    public GameObject MoveRightButtonObject;
    public SpriteRenderer[] backGrounds;
    public Color[] backGroundsColors;

    /// <summary>
    /// Set when a day ends with no unpaid bills; dayEnded and dayChangeForHouseBuy report it to
    /// ChallengeManager and then clear it.
    /// </summary>
    public bool todayPaid = false;

    private void Update()
    {
        // The area-stepping keys work only while the camera is in the map area; the Shift+U
        // shortcut below opens the black market regardless.
        if (Camera.main.GetComponent<CameraController>().InMapArea)
        {
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                moveLeft();
            }
            else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                moveRight();
            }
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.U))
        {
            blackMarketArea.openBlackMarket();
        }
    }

    /// <summary>
    /// Does nothing unless the camera has reached its target, so clicks made during a pan are
    /// dropped. Ids 2, 3 and 4 hide uiToClose before opening their shop. Id 0 acts only when NewDay
    /// is true and id 1 only when it is false, so a day can be started or ended but not both. Any
    /// other id does nothing after the short wait.
    /// </summary>
    public IEnumerator interactableObjClicked(int interactibleId)
    {
        if (RunManager.instance.cameraController.atTarget == true)
        {
            yield return new WaitForSeconds(0.001f);
            if (interactibleId == 2 || interactibleId == 3 || interactibleId == 4)
            {
                SomeUIs(false);
            }

            if (interactibleId == 2)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[5]);
                bauhaus.openBauhaus();
                ChallengeManager.instance.BuildingsControl(2);
            }
            else if (interactibleId == 3)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[5]);
                stationary.openStationary();
                ChallengeManager.instance.BuildingsControl(3);
            }
            else if (interactibleId == 4)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[13]);
                blackMarketArea.openBlackMarket();
            }
            else if (interactibleId == 0 && RunManager.instance.NewDay == true)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[5]);
                ChallengeManager.instance.BuildingsControl(0);
                mapUIObj.SetActive(false);
                StartCoroutine(RunManager.instance.moveCamera(0));
            }
            else if (interactibleId == 1 && RunManager.instance.NewDay == false)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[5]);
                ChallengeManager.instance.BuildingsControl(1);
                isEndDayScreenOpen = true;
                paymentUI.gameObject.SetActive(true);
                paymentUI.adjustPayments();
                if (RunManager.instance.tutorialsNeeded == true)
                {
                    RunManager.instance.tutorialsController.triggerTutorial(9);
                }
            }
        }
    }

    /// <summary>
    /// Ends the current day from the payment screen. A bill is unpaid when its day slot in
    /// eventPaid is false. No unpaid bills sets todayPaid, and four or more end the run: 3 unpaid
    /// continues, 4 sets isGameOver. Both paths reset and hide the payment screen, advance the day
    /// and save. Only the surviving path re-enables camera movement and calls dayAdded.
    /// </summary>
    public void dayEnded()
    {
        RunManager.instance.bankController.dayChanged();
        CoffeeBonuses.instance.dayEnded();

        SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[0]);
        StartCoroutine(RunManager.instance.dayFadeOut());
        // Read before resetPayments is called below, so the checks see the bills still left unpaid
        // on the payment screen.
        int paymentCount = paymentUI.payments.FindAll(bill => !eventPaid[bill.paymentDayId]).Count;

        if (paymentCount == 0)
        {
            todayPaid = true;
        }

        // paymentsDayControl gets false when todayPaid is set and true otherwise; the flag is
        // cleared after use so it does not carry into the next day.
        if (todayPaid == true)
        {
            ChallengeManager.instance.paymentsDayControl(false);
            todayPaid = false;
        }
        else
        {
            ChallengeManager.instance.paymentsDayControl(true);
        }
        

        if (paymentCount > 3)
        {
            isGameOver = true;
            RunManager.instance.cameraController.canMove = false;
        }
        else
        {
            isGameOver = false;
        }

        if (isGameOver == true)
        {
            paymentUI.resetPayments();
            paymentUI.gameObject.SetActive(false);

            changeDay();

            // Saving runs after changeDay, so the saved state already holds the new day.
            RunManager.instance.saveCurrents();
            changeActiveButtons(false);

            RunManager.instance.setGameOver();
        }
        else
        {
            RunManager.instance.cameraController.canMove = true;
            paymentUI.resetPayments();
            paymentUI.gameObject.SetActive(false);

            changeDay();
            ChallengeManager.instance.dayAdded();

            RunManager.instance.saveCurrents();
            changeActiveButtons(false);
        }
    }
    /// <summary>
    /// Advances the day without dayEnded's unpaid-bill check, so nothing here can end the run. It
    /// sets the backgrounds to the morning color and clears isEndDayScreenOpen. paymentsDayControl
    /// is called, with false, only when todayPaid was already set.
    /// </summary>
    public void dayChangeForHouseBuy()
    {
        RunManager.instance.bankController.dayChanged();
        CoffeeBonuses.instance.dayEnded();

        isEndDayScreenOpen = false;
        changeByToDay(true);

        if (todayPaid == true)
        {
            ChallengeManager.instance.paymentsDayControl(false);
            todayPaid = false;
        }

        RunManager.instance.cameraController.canMove = true;
        paymentUI.resetPayments();
        paymentUI.gameObject.SetActive(false);

        changeDay();
        ChallengeManager.instance.dayAdded();

        RunManager.instance.saveCurrents();
        changeActiveButtons(false);
    }

    /// <summary>
    /// Reopens the map overlay and refreshes the money counter. With a minus sign in front, -1234
    /// shows as "-$1,234" under a culture that groups digits with commas. When isHomeActive is
    /// true, it also switches the backgrounds to the evening color and shows notification 100; when
    /// false, it shows 101.
    /// </summary>
    public void changeActiveButtons(bool isHomeActive)
    {
        mapUIObj.SetActive(true);

        string s;

        if (RunManager.instance.currentMoney >= 0)
        {
            s = string.Format("${0:N0}", RunManager.instance.currentMoney);
        }
        else
        {
            s = string.Format("-${0:N0}", -RunManager.instance.currentMoney);
        }

        moneyCounter.text = s;
        if (isHomeActive == false)
        {
            notificationText.Id = 101;
            notificationText.Configurate(0);
        }
        else
        {
            changeByToDay(false);
            notificationText.Id = 100;
            notificationText.Configurate(0);
        }
    }

    /// <summary>
    /// Formats money the same way as changeActiveButtons and shows or hides every uiToClose object;
    /// interactableObjClicked passes false before opening a shop.
    /// </summary>
    public void SomeUIs(bool active)
    {
        string s;

        if (RunManager.instance.currentMoney >= 0)
        {
            s = string.Format("${0:N0}", RunManager.instance.currentMoney);
        }
        else
        {
            s = string.Format("-${0:N0}", -RunManager.instance.currentMoney);
        }

        moneyCounter.text = s;

        for (int i = 0; i < uiToClose.Length; i++)
        {
            uiToClose[i].SetActive(active);
        }
    }

    /// <summary>
    /// Advances both counters and runs RunManager's per-day hooks, with the hard-mode check only at
    /// difficulty 2. When day 30 rolls to 31, the calendar resets to day 1 and makeNewEvents
    /// rebuilds the month.
    /// </summary>
    void changeDay()
    {
        RunManager.instance.NewDay = true;
        currentDay += 1;
        realDayCounter += 1;
        if (GameController.instance.difficulty == 2)
        {
            RunManager.instance.controlHardModes(realDayCounter);
        }
        RunManager.instance.controlOrderBatches(realDayCounter);
        dayCounter.text = realDayCounter.ToString();
        if(currentDay >= 31)
        {
            currentDay = 1;
            makeNewEvents();
        }
        RunManager.instance.calendar.dayCounter.text = currentDay.ToString();
    }

    /// <summary>
    /// Clears all eventPaid flags, then gives grocery slots payment id 0 and the rent slot id 1.
    /// Every other slot draws, without replacement, a PayId from allPayments.payments starting at
    /// index 2, so no two such slots share an id. The pool needs at least as many ids as those
    /// slots, or indexing the emptied list throws.
    /// </summary>
    public void makeNewEvents()
    {
        currentDay = 1;
        dayCounter.text = realDayCounter.ToString();

        List<int> availablePayments = new List<int>();
        for (int i = 2; i < allPayments.payments.Count; i++)
        {
            availablePayments.Add(allPayments.payments[i].PayId);
        }

        for (int i = 0; i < eventPaid.Length; i++)
        {
            eventPaid[i] = false;
        }

        for (int i = 0; i < paymentEvents.Length; i++)
        {
            bool isGrocery = false;
            for (int j = 0; j < groceryDays.Length; j++)
            {
                // A grocery day of 7 fills slot 6; a grocery match takes priority over rentDay for
                // the same slot.
                if (i == groceryDays[j] - 1)
                {
                    isGrocery = true;
                    paymentEvents[i] = 0;
                    break;
                }
            }


            if (isGrocery == false)
            {
                if (i == rentDay - 1)
                {
                    /////Rent day is Id 1;
                    paymentEvents[i] = 1;
                }
                else
                {
                    int rand = UnityEngine.Random.Range(0, availablePayments.Count);
                    int usedPayment = availablePayments[rand];
                    availablePayments.RemoveAt(rand);

                    paymentEvents[i] = usedPayment;
                }
            }
        }

        // The payment id is used as an index into allPayments.payments, so each PayId must equal
        // its list position. The integer Random.Range excludes the maximum, so a range of 10 to 20
        // yields 10 through 19.
        for (int i = 0; i < paymentEventCost.Length; i++)
        {
            int minCost = allPayments.payments[paymentEvents[i]].CostMin;
            int maxCost = allPayments.payments[paymentEvents[i]].CostMax;
            paymentEventCost[i] = UnityEngine.Random.Range(minCost, maxCost);
        }
        // These run after eventPaid was cleared, so their paid marks last the whole month.
        controlPartnerPayments();
        ControlRentPayments();
    }

    /// <summary>
    /// At the last area nothing happens. Reaching it hides the right arrow, and any step right
    /// shows the left arrow again; moveLeft mirrors this at index 0.
    /// </summary>
    public void moveRight()
    {
        if (currentAreaId < areas.Length - 1)
        {
            SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
            currentAreaId += 1;
            areaLocalize();
            if (currentAreaId == areas.Length - 1)
            {
                MoveRightButtonObject.SetActive(false);
            }
            MoveLeftButtonObject.SetActive(true);
        }
    }

    public void moveLeft()
    {
        if (currentAreaId > 0)
        {
            SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
            currentAreaId -= 1;
            areaLocalize();
            if (currentAreaId == 0)
            {
                MoveLeftButtonObject.SetActive(false);
            }
            MoveRightButtonObject.SetActive(true);
        }
    }

    /// <summary>
    /// Captions exist only for indices 0 to 6, so a larger index keeps the previous caption while
    /// still retargeting the camera.
    /// </summary>
    public void areaLocalize()
    {
        targetPos = areas[currentAreaId].transform.position.x;

        if (currentAreaId == 0)
        {
            areaText.Id = 528;
            areaText.Configurate(0);
        }
        else if (currentAreaId == 1)
        {
            areaText.Id = 530;
            areaText.Configurate(0);
        }
        else if (currentAreaId == 2)
        {
            areaText.Id = 527;
            areaText.Configurate(0);
        }
        else if (currentAreaId == 3)
        {
            areaText.Id = 531;
            areaText.Configurate(0);
        }
        else if (currentAreaId == 4)
        {
            areaText.Id = 544;
            areaText.Configurate(0);
        }
        else if (currentAreaId == 5)
        {
            areaText.Id = 550;
            areaText.Configurate(0);
        }
        else if (currentAreaId == 6)
        {
            areaText.Id = 569;
            areaText.Configurate(0);
        }

        RunManager.instance.cameraController.targetX = targetPos;
    }

    /// <summary>
    /// Finds the area under a freely moved camera. Each boundary is the midpoint between
    /// neighbouring areas' x positions, and a point exactly on a boundary belongs to the left area:
    /// with areas at x 0 and 20, the boundary is 10, so 10 gives area 0 and 10.5 gives area 1. It
    /// needs at least seven areas ordered by x and does not change the camera target.
    /// </summary>
    public void adjustMapTexts(Transform camPos)
    {
        float firstBoundary = (areas[0].transform.position.x + areas[1].transform.position.x) / 2;
        float secondBoundary = (areas[1].transform.position.x + areas[2].transform.position.x) / 2;
        float thirdBoundary = (areas[2].transform.position.x + areas[3].transform.position.x) / 2;
        float fourthBoundary = (areas[3].transform.position.x + areas[4].transform.position.x) / 2;
        float fifthBoundary = (areas[4].transform.position.x + areas[5].transform.position.x) / 2;
        float sixthBoundary = (areas[5].transform.position.x + areas[6].transform.position.x) / 2;

        if (camPos.position.x <= firstBoundary)
        {
            currentAreaId = 0;
            areaText.Id = 528;
            areaText.Configurate(0);
            MoveLeftButtonObject.SetActive(false);
            MoveRightButtonObject.SetActive(true);
        }
        else if (camPos.position.x > firstBoundary && camPos.position.x <= secondBoundary)
        {
            currentAreaId = 1;
            areaText.Id = 530;
            areaText.Configurate(0);
            MoveLeftButtonObject.SetActive(true);
            MoveRightButtonObject.SetActive(true);
        }
        else if (camPos.position.x > secondBoundary && camPos.position.x <= thirdBoundary)
        {
            currentAreaId = 2;
            areaText.Id = 527;
            areaText.Configurate(0);
            MoveLeftButtonObject.SetActive(true);
            MoveRightButtonObject.SetActive(true);
        }
        else if (camPos.position.x > thirdBoundary && camPos.position.x <= fourthBoundary)
        {
            currentAreaId = 3;
            areaText.Id = 531;
            areaText.Configurate(0);
            MoveLeftButtonObject.SetActive(true);
            MoveRightButtonObject.SetActive(true);
        }
        else if (camPos.position.x > fourthBoundary && camPos.position.x <= fifthBoundary)
        {
            currentAreaId = 4;
            areaText.Id = 544;
            areaText.Configurate(0);
            MoveLeftButtonObject.SetActive(true);
            MoveRightButtonObject.SetActive(true);
        }
        else if (camPos.position.x > fifthBoundary && camPos.position.x <= sixthBoundary)
        {
            currentAreaId = 5;
            areaText.Id = 550;
            areaText.Configurate(0);
            MoveLeftButtonObject.SetActive(true);
            MoveRightButtonObject.SetActive(true);
        }
        else if (camPos.position.x > sixthBoundary)
        {
            currentAreaId = 6;
            areaText.Id = 569;
            areaText.Configurate(0);
            MoveLeftButtonObject.SetActive(true);
            MoveRightButtonObject.SetActive(false);
        }
    }

    public void changeByToDay(bool isMorning)
    {
        for (int i = 0; i < backGrounds.Length; i++)
        {
            if (isMorning == true)
            {
                backGrounds[i].color = backGroundsColors[0];
            }
            else
            {
                backGrounds[i].color = backGroundsColors[1];
            }
        }
    }

    /// <summary>
    /// Once Unlocks[25] is at least 1, every slot with payment id 4, 7, 20 or 25 is marked paid, so
    /// dayEnded no longer counts it.
    /// </summary>
    public void controlPartnerPayments()
    {
        if(packingArea.Unlocks[25] >= 1)
        {
            List<int> positionsList = new List<int>();
            for(int  i = 0; i < paymentEvents.Length; i++)
            {
                if (paymentEvents[i] == 4 || paymentEvents[i] == 7 || paymentEvents[i] == 20 || paymentEvents[i] == 25)
                {
                    positionsList.Add(i);
                }
            }
            if(positionsList.Count > 0)
            {
                for(int i = 0; i < positionsList.Count; i++)
                {
                    eventPaid[positionsList[i]] = true;
                }
            }
        }

    }

    /// <summary>
    /// Once the house is bought, every rent slot, payment id 1, is marked paid for the month.
    /// </summary>
    public void ControlRentPayments()
    {
        if (RunManager.instance.isHouseBought == true)
        {
            List<int> positionsList = new List<int>();
            for (int i = 0; i < paymentEvents.Length; i++)
            {
                if (paymentEvents[i] == 1)
                {
                    positionsList.Add(i);
                }
            }
            if (positionsList.Count > 0)
            {
                for (int i = 0; i < positionsList.Count; i++)
                {
                    eventPaid[positionsList[i]] = true;
                }
            }

        }
    }
}
