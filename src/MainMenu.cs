/*
 * Main menu: Load is enabled only when save.dat exists in the persistent data folder, and both
 * Load and New Game open scene 1, with the LoadGame preference telling that scene how to start.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject SettingsMenuObj;
    public GameObject MainMenuObj;
    public GameObject LoadBtn;

    string filePath;

    void Start()
    {
        filePath = Application.persistentDataPath + "/save.dat";
        // Time scale is global and survives scene loads, so it is reset here.
        Time.timeScale = 1f;

        if (File.Exists(filePath))
        {
            LoadBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            LoadBtn.GetComponent<Button>().interactable = false;
        }
    }

    public void LoadGame()
    {
        // A stored value of 2 is kept as it is; any other value becomes 1.
        if (PlayerPrefs.GetInt("LoadGame") != 2)
        {
            PlayerPrefs.SetInt("LoadGame", 1);
        }
        SceneManager.LoadScene(1);
    }

    public void NewGame()
    {
        PlayerPrefs.SetInt("LoadGame", 0);
        SceneManager.LoadScene(1);
    }

    public void Settings()
    {
        SettingsMenuObj.SetActive(true);
        MainMenuObj.SetActive(false);
    }

    public void QuitSettings()
    {
        SettingsMenuObj.SetActive(false);
        MainMenuObj.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
