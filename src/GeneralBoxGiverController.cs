/*
 * Syncs each giver's stock with PackingAreaController.boxAmounts by index, and activates giver i
 * (for i of 1 or more) once unlock i-1 equals 1; giver 0 is not activated here.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralBoxGiverController : MonoBehaviour
{
    public BoxGiver[] allBoxes;
    public bool tutorialBlock;

    public List<GameObject> CurrentBoxList = new List<GameObject>();

    public void updateBoxes()
    {
        for (int i = 0; i < allBoxes.Length; i++)
        {
            allBoxes[i].remainingAmount = PackingAreaController.instance.boxAmounts[i];

            if(i >= 1 && PackingAreaController.instance.Unlocks[i - 1] == 1)
            {
                allBoxes[i].gameObject.SetActive(true);
            }

            allBoxes[i].updateUI();
        }
    }
}
