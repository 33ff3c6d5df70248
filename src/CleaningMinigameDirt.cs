/*
 * Removes one dirt spot: it spawns a bubble effect that lasts one second, hides itself, then asks
 * the cleaning minigame whether every spot is gone.
 */
using UnityEngine;

public class CleaningMinigameDirt : MonoBehaviour
{
    public GameObject Bubble;
    public void GetClean()
    {
        GameObject bubbleObj = Instantiate(Bubble, transform.position, Quaternion.identity);
        bubbleObj.transform.SetParent(transform.parent);
        Destroy(bubbleObj, 1);
        // Deactivation must come before FinishControl, which counts only active dirt.
        gameObject.SetActive(false);
        FindFirstObjectByType<CleaningMinigame>().FinishControl();
    }
}
