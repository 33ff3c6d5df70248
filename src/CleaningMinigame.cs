/*
 * Runs the wipe-clean minigame for a dirty item. assignObj copies the item's sprite into the
 * display, bounds and mask objects, then scatters the dirt children over the sprite bounds with a
 * minimum spacing. Each dirt the sponge removes calls FinishControl. Once no active dirt remains,
 * it plays the finish animation, pays a quarter of the item's value unless this round has no item,
 * and calls Win after the finish clip's length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CleaningMinigame : MonoBehaviour
{
    public GameObject controller, Sponge, Shine, item, boundObj;
    public GameObject[] dirts;
    public GeneralItemController cleaningObj;
    /// <summary>
    /// Smallest gap allowed between any two scattered dirt spots; maxAttempts caps the retries per
    /// spot.
    /// </summary>
    public float minDistance = 0.7f;
    public int maxAttempts = 100;
    public void assignObj(GeneralItemController obj)
    {
        cleaningObj = obj;
        item.GetComponent<SpriteRenderer>().sprite = cleaningObj.gameObject.GetComponent<SpriteRenderer>().sprite;
        boundObj.GetComponent<SpriteRenderer>().sprite = cleaningObj.gameObject.GetComponent<SpriteRenderer>().sprite;
        item.GetComponent<SpriteMask>().sprite = cleaningObj.gameObject.GetComponent<SpriteRenderer>().sprite;
        DistributeChildren();
    }

    public void FinishControl()
    {
        // FindObjectsByType skips inactive objects by default, and each dirt deactivates itself
        // before calling here, so the count reaches 0 with the last one.
        if (FindObjectsByType<CleaningMinigameDirt>(FindObjectsSortMode.None).Length == 0)
        {
            controller.GetComponent<Animator>().SetBool("isCleaned", true);
            Sponge.SetActive(false);
            Shine.SetActive(true);
            var clips = controller.GetComponent<Animator>().runtimeAnimatorController.animationClips;
            float maxTime = 0;
            foreach (var clip in clips)
            {
                if (clip.name == "Cleaning Finish")
                {
                    maxTime = clip.length;
                    break;
                }
            }

            // The counter game's round cleans no packing item: its own manager pays and closes it.
            if (cleaningObj == null)
            {
                MinigameManagerLBFold.Instance.CloseAllMinigames(true);
                return;
            }

            SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
            int value = RunManager.instance.orders.returnItemValue(cleaningObj.ItemId);
            // Integer division: an item worth 50 pays 12, or 24 once Unlocks[17] is at least 1.
            value /= 4;
            if (PackingAreaController.instance.Unlocks[17] >= 1)
                value *= 2;
            RunManager.instance.summaryPanel.moneyGain += value;
            RunManager.instance.summaryPanel.totalGain += value;
            RunManager.instance.updateMoney(value);
           
            string cashText = "";
            cashText += "$" + Math.Abs(value);
            PrintManager.Instance.Print(cashText, 3f, transform.position, Color.green, 1,25);
            // Invoked by name, so Win must keep that name.
            Invoke("Win", maxTime);
        }
    }

    public void Win()
    {
        cleaningObj.hasMiniGame = false;
        cleaningObj.stickerWarnings.stickers[6].SetActive(false);
        ChallengeManager.instance.ItemCleaned();
        Destroy(cleaningObj.dirtObj);
        Destroy(gameObject);
    }
    /// <summary>
    /// Each dirt spot tries random points inside the sprite bounds until one is at least
    /// minDistance from all earlier spots. After maxAttempts failures, 100 by default, it keeps the
    /// last point even if it is too close, so the loop always ends.
    /// </summary>
    void DistributeChildren()
    {
        Bounds bounds = boundObj.GetComponent<SpriteRenderer>().bounds;
        List<Vector2> usedPositions = new List<Vector2>();
        foreach (Transform child in item.gameObject.transform)
        {
            Vector2 pos;
            int attempts = 0;

            do
            {
                float x = UnityEngine.Random.Range(bounds.min.x, bounds.max.x);
                float y = UnityEngine.Random.Range(bounds.min.y, bounds.max.y);
                pos = new Vector2(x, y);
                attempts++;

                if (attempts > maxAttempts)
                {
                    Debug.LogWarning("Uygun pozisyon bulunamadý, mevcut pozisyonla devam.");
                    break;
                }
            } while (!IsFarEnough(pos, usedPositions));

            usedPositions.Add(pos);
            child.position = pos;
        }
    }

    /// <summary>
    /// An empty list passes at once, so the first spot takes its first random point.
    /// </summary>
    bool IsFarEnough(Vector2 position, List<Vector2> others)
    {
        foreach (Vector2 p in others)
        {
            if (Vector2.Distance(position, p) < minDistance)
                return false;
        }
        return true;
    }
}
