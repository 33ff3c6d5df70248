/*
 * Handles the win screen's continue and main-menu buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinSceneController : MonoBehaviour
{
    public Menu menu;
   public void continuePressed()
    {
        // Clearing winTrigger lets the UI animator leave the win screen while the run goes on.
        RunManager.instance.UiAnimator.SetBool("winTrigger", false);
        
    }

    public void mainMenuPressed()
    {
        // Saves first, flags the menu for the win case and shows it, then loads MainMenu after 1.5
        // seconds.
        RunManager.instance.saveCurrents();
        menu.needForWin = true;
        menu.gameObject.SetActive(true);
        
        StartCoroutine(goToMainMenu());
    }

    IEnumerator goToMainMenu()
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("MainMenu");
    }

}
