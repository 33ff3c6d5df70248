/*
 * Shows tutorial pages by id and tracks which have been seen, with tutorials and
 * tutorialsTriggered indexed by the same id. Opening a page pauses the run countdown, shows the
 * shade, stops the post-it animation and resets the cursor to its default icon with no tooltip.
 * The post-it can reopen the most recent page, and controlLastTutorial ends tutorials once the
 * page matching lastTutorial is closed.
 */
using UnityEngine;

public class TutorialsController : MonoBehaviour
{
    public GameObject shade;
    public GameObject[] tutorials;
    public bool[] tutorialsTriggered;
    public int lastTutorial;
    public GameObject postit;
    public int lastTriggeredTutorial;

    //trigger only once so use a bool
    public void triggerTutorial(int id)
    {
        if (!tutorialsTriggered[id])
        {
            postit.GetComponent<Animator>().SetBool("isMoving", false);
            postit.GetComponent<TutorialPostIt>().onCooldown = false;
            lastTriggeredTutorial = id;
            tutorialsTriggered[id] = true;
            RunManager.instance.canCountdown = false;
            shade.SetActive(true);
            tutorials[id].SetActive(true);
            // The checkmark coroutine runs on this controller rather than on the page.
            StartCoroutine(tutorials[id].GetComponent<TutorialTextsController>().activateCheckmark());
            RunManager.instance.cursorController.statusSprite.sprite = RunManager.instance.cursorController.statusSprites[0];
            RunManager.instance.cursorController.toolTip.SetActive(false);
        }
    }

    public void TriggerLastTriggeredTutorial()
    {
        // Reopens the page without checking the triggered flag and without restarting the
        // checkmark delay.
        postit.GetComponent<TutorialPostIt>().onCooldown = false;
        tutorialsTriggered[lastTriggeredTutorial] = true;
        RunManager.instance.canCountdown = false;
        shade.SetActive(true);
        tutorials[lastTriggeredTutorial].SetActive(true);
        RunManager.instance.cursorController.statusSprite.sprite = RunManager.instance.cursorController.statusSprites[0];
        RunManager.instance.cursorController.toolTip.SetActive(false);
    }

    public void activatePostIt()
    {
        postit.GetComponent<TutorialPostIt>().activateCooldown();
        postit.SetActive(true);
    }

    public void controlLastTutorial(int id)
    {
        if (lastTutorial == id)
        {
            postit.SetActive(false);
            postit.GetComponent<TutorialPostIt>().onCooldown = false;
            RunManager.instance.tutorialsNeeded = false;
            // Once tutorials end, both order amount bounds are set to 2, and TutorialToggle is
            // written as 0 and saved at once.
            RunManager.instance.minOrderAmount = 2;
            RunManager.instance.maxOrderAmount = 2;
            Save.instance.PlayerPrefs.SetInt("TutorialToggle", 0);
            Save.instance.PlayerPrefs.Save();
        }
    }
    
    
}
