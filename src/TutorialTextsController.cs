/*
 * Handles one tutorial page. Its checkmark appears two seconds after it opens, and clicking either
 * chains to another tutorial or closes the sequence and hands control back to the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TutorialTextsController : MonoBehaviour
{
    [Header("For tutorials")] 
    public int tutorialId;
    public bool hasConfirmAction;
    public TutorialsController baseController;
    public bool needToOpenAnother;
    public int otherTutorialId;

    [Header("For Highlight")] 
    public bool NeedToHighlight;
    public bool highlightedItem;

    public Button checkMark;

    public void clicked()
    {
        if (needToOpenAnother)
        {
            // triggerTutorial ignores ids that were already shown, so a chained page opens only
            // once.
            baseController.triggerTutorial(otherTutorialId);
        }
        else
        {
            RunManager.instance.tutorialsController.activatePostIt();
            //open post it again with cooldown on
            baseController.shade.SetActive(false);
            // Ends the tutorial run if this page is the last one, then re-enables the countdown
            // that opening the page paused.
            baseController.controlLastTutorial(tutorialId);
            RunManager.instance.canCountdown = true;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Started by TutorialsController as its own coroutine, so the two-second wait runs on that
    /// controller.
    /// </summary>
    public IEnumerator activateCheckmark()
    {
        yield return new WaitForSeconds(2f);
        checkMark.gameObject.SetActive(true);
    }
}
