/*
 * Hosts the broken-item repair minigame for one item. assignObj turns on the first puzzle whose id
 * and sprite variant match the item. When the puzzle reports completion, Finished shows a shine,
 * plays a sound, pays the reward, prints the amount, and schedules Win two seconds later, which
 * clears the item's minigame markers and destroys this object.
 */
using System;
using TMPro;
using UnityEngine;

public class BrokentItemMiniGame : MonoBehaviour
{
    public GeneralItemController brokenItem;
    public BrokenItemPuzzleControl[] puzzles;
    public GameObject Shine;
    public void assignObj(GeneralItemController obj)
    {
        brokenItem = obj;
        for (int i = 0; i < puzzles.Length; i++)
        {
            // Stops at the first match; when nothing matches, no puzzle is activated.
            if (puzzles[i].puzzleId == brokenItem.ItemId && puzzles[i].spriteVariantId == brokenItem.selectedSpriteVariant)
            {
                puzzles[i].gameObject.SetActive(true);
                break;
            }
        }
    }

    public void Finished()
    {
        Shine.SetActive(true);
        SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
        // Flat reward of 30, doubled to 60 when Unlocks[17] is at least 1.
        int value = 30;
        if (PackingAreaController.instance.Unlocks[17] >= 1)
            value *= 2;
        RunManager.instance.summaryPanel.moneyGain += value;
        RunManager.instance.summaryPanel.totalGain += value;
        RunManager.instance.updateMoney(value);
       
        string cashText = "";
        cashText += "$" + Math.Abs(value);
        PrintManager.Instance.Print(cashText, 3f, transform.position, Color.green, 1,25);
        // Win is called by name, so renaming that method breaks the delay.
        Invoke("Win", 2f);
    }
    public void Win()
    {
        brokenItem.hasMiniGame = false;
        brokenItem.stickerWarnings.stickers[6].SetActive(false);
        brokenItem.breakObj.SetActive(false);
        ChallengeManager.instance.singleAchievementControl(47);
        Destroy(gameObject);
    }
}
