/*
 * Runs a bubble-pop prize board. openMiniGame builds a shuffled pool of twelve prizes containing
 * two prize ids three times each and six single ids. Each bubble click pops one slot, shows its
 * prize and records the id. The third match of an id triggers the win: buttons lock, the winning
 * prizes animate, the reward is paid, and after three seconds the board animates closed.
 * resetMiniGame clears every list and restores the bubbles for the next round.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BubblePopMiniGame : MonoBehaviour
{
    public GameObject[] nonPopped;
    public GameObject[] popped;
    public GameObject[] Prizes;
    /// <summary>
    /// prizePool[i] is the prize id behind bubble i, so it needs at least as many entries as there
    /// are bubbles clicked.
    /// </summary>
    public List<int> prizePool = new List<int>();
    /// <summary>
    /// prizeControls and openedPrizes grow together in click order, so one index refers to the same
    /// popped prize in both.
    /// </summary>
    public List<int> prizeControls = new List<int>();
    private List<GameObject> openedPrizes = new List<GameObject>();
    private List<GameObject> winningPrizes = new List<GameObject>();
    private int winningPrizeId = -1;
    public void openMiniGame()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.bubblePopMiniGameSfxs[5]);
        GetComponent<Animator>().SetBool("activate", true);
        RunManager.instance.cameraController.canMove = false;
        assignPrizes();
    }

    public void closeMiniGame()
    {
        RunManager.instance.miniGameManager.closeUIMiniGame();
    }

    public void givePrize(int prizeId)
    {
        for (int i = 0; i < nonPopped.Length; i++)
        {
            nonPopped[i].GetComponent<Button>().interactable = false;
        }
        // winningPrizes is filled by controlPrizeStatus just before this call, with the three
        // matching popped prizes.
        for (int i = 0; i < winningPrizes.Count; i++)
        {
            winningPrizes[i].GetComponent<Animator>().SetBool("won",true);
        }
        winningPrizeId = prizeId;
        // The id is stored first because controlWonPrize reads the field, not the argument.
        controlWonPrize();
        StartCoroutine(waitforFocus());
    }

    private System.Collections.IEnumerator waitforFocus()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[0]);
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < winningPrizes.Count; i++)
        {
            winningPrizes[i].GetComponent<Animator>().SetBool("won",false);
        }

        GetComponent<Animator>().SetBool("activate", false);
    }
    public void bubbleClicked(int index)
    {
        // Picks one of the first five pop sounds; Range with int bounds excludes 5, and index 5 is
        // the opening sound.
        var randomSfx = UnityEngine.Random.Range(0, 5);
        SoundManager.instance.PlaySound(SoundManager.instance.bubblePopMiniGameSfxs[randomSfx]);
        nonPopped[index].SetActive(false);
        popped[index].SetActive(true);
        // The prize appears 5 units left of and 5 above the popped bubble and is parented to it.
        Vector3 offsetPos = new Vector3(popped[index].transform.position.x - 5, popped[index].transform.position.y + 5, popped[index].transform.position.z);
        GameObject openedPrize = Instantiate(Prizes[prizePool[index]], offsetPos, Quaternion.identity);
        openedPrize.transform.SetParent(popped[index].transform);
        openedPrizes.Add(openedPrize);
        prizeControls.Add(prizePool[index]);
        controlPrizeStatus(prizePool[index]);
    }

    public void resetMiniGame()
    {
        // Destroys the spawned prizes backwards, then clears the lists so the next round begins
        // with no recorded clicks or winner.
        for (int i = openedPrizes.Count - 1; i >= 0; i--)
        {
            Destroy(openedPrizes[i]);
        }
        openedPrizes.Clear();
        for (int i = 0; i < popped.Length; i++)
        {
            popped[i].SetActive(false);
            nonPopped[i].SetActive(true);
        }
        prizePool.Clear();
        winningPrizes.Clear();
        winningPrizeId = -1;
        prizeControls.Clear();
    }

    public void activateButtons()
    {
        for (int i = 0; i < nonPopped.Length; i++)
        {
            nonPopped[i].GetComponent<Button>().interactable = true;
        }
    }
    
    public void deactivateButtons()
    {
        for (int i = 0; i < nonPopped.Length; i++)
        {
            nonPopped[i].GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// Candidates are 0 through Prizes.Length - 2, and at least eight distinct ids are needed for
    /// the two triples and six singles. Random.Range(0, 100) yields 0–99, so values 91–99, 9 in
    /// 100, replace candidate slot 0 with id 13.
    /// </summary>
    private void assignPrizes()
    {
        List<int> prizeIndexes = new List<int>();
        for (int i = 0; i < Prizes.Length-1; i++)
        {
            prizeIndexes.Add(i);
        }

        if (UnityEngine.Random.Range(0, 100) > 90)
        {
            prizeIndexes[0] = 13;
        }
        var index = UnityEngine.Random.Range(0, prizeIndexes.Count);
        var firstPrizeId = prizeIndexes[index];
        prizePool.Add(firstPrizeId);
        prizePool.Add(firstPrizeId);
        prizePool.Add(firstPrizeId);
        // Removing the chosen id keeps the second triple and the singles from repeating it, so at
        // most two ids can ever reach three matches.
        prizeIndexes.Remove(firstPrizeId);
        var index2 = UnityEngine.Random.Range(0, prizeIndexes.Count);
        var secondPrizeId = prizeIndexes[index2];
        prizePool.Add(secondPrizeId);
        prizePool.Add(secondPrizeId);
        prizePool.Add(secondPrizeId);
        prizeIndexes.Remove(secondPrizeId);
        for (int i = 0; i < 6; i++)
        {
            var index3 = UnityEngine.Random.Range(0, prizeIndexes.Count);
            var singlePrizeId = prizeIndexes[index3];
            prizePool.Add(singlePrizeId);
            prizeIndexes.Remove(singlePrizeId);
        }
        
        // Fisher–Yates shuffle: for n from 11 down to 1 it swaps slot n with a random slot 0..n,
        // so each ordering is equally likely.
        System.Random random = new System.Random();
        var n = prizePool.Count;
        while (n > 1)
        {
            n--;
            var k = random.Next(n + 1);
            var value = prizePool[k];
            prizePool[k] = prizePool[n];
            prizePool[n] = value;
        }
    }

    /// <summary>
    /// Counts the clicked copies of this id; reaching three makes it the winner. Only the two
    /// tripled ids can reach that count.
    /// </summary>
    void controlPrizeStatus(int prizeId)
    {
        if (prizeControls.Contains(prizeId))
        {
            int amount = 0;
            int winningId = -1;
            for (int i = 0; i < prizeControls.Count; i++)
            {
                if (prizeControls[i] == prizeId)
                {
                    amount += 1;
                    if (amount >= 3)
                    {
                        winningId = prizeId;
                        winningPrizeId = winningId;
                        break;
                    }
                }
            }
            if (winningId!=-1)
            {
                // Collects every popped object showing the winning id, using the shared index with
                // openedPrizes.
                for (int i = 0; i < prizeControls.Count; i++)
                {
                    if (prizeControls[i] == prizeId)
                    {
                        winningPrizes.Add(openedPrizes[i]);
                    }
                }
                givePrize(prizeId);
            }
        }
    }

    /// <summary>
    /// Ids 0, 1, 2 and 13 pay 10, 50, 100 and 5000; ids 3–12 each grant five of one consumable. The
    /// played-game challenge is recorded for every id.
    /// </summary>
    void controlWonPrize()
    {
        if (winningPrizeId == 0)
            RunManager.instance.updateMoney(10);
        if (winningPrizeId==1)
            RunManager.instance.updateMoney(50);
        if (winningPrizeId==2)
            RunManager.instance.updateMoney(100);
        if (winningPrizeId == 3)
            PackingAreaController.instance.getConsumable(112,5);
        if (winningPrizeId == 4)
            PackingAreaController.instance.getConsumable(113,5);
        if (winningPrizeId == 5)
            PackingAreaController.instance.getConsumable(114,5);
        if (winningPrizeId == 6)
            PackingAreaController.instance.getConsumable(101,5);
        if (winningPrizeId == 7)
            PackingAreaController.instance.getConsumable(102,5);
        if (winningPrizeId == 8)
            PackingAreaController.instance.getConsumable(103,5);
        if (winningPrizeId == 9)
            PackingAreaController.instance.getConsumable(106,5);
        if (winningPrizeId == 10)
            PackingAreaController.instance.getConsumable(107,5);
        if (winningPrizeId == 11)
            PackingAreaController.instance.getConsumable(105,5);
        if (winningPrizeId == 12)
            PackingAreaController.instance.getConsumable(104,5);
        if (winningPrizeId == 13)
            RunManager.instance.updateMoney(5000);
        ChallengeManager.instance.bubblePopGamePlayed();
    }
    
}
