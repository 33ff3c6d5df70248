/*
 * Escape toggles a pause menu that stops scaled time by setting Time.timeScale to 0; the static
 * Instance lets other scripts reach it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public static PauseMenu Instance;

    public GameObject Menu;
    public int Scene;

    public bool Paused;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        MenuControl();
    }

    private void MenuControl()
    {
        // When Scene is 1, Escape always toggles; otherwise it is ignored once GameManager reports
        // game over.
        if (Scene == 1)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (Paused)
                {
                    Close();
                }
                else
                {
                    Open();
                }
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !GameManager.Instance.IsGameOver)
            {
                if (Paused)
                {
                    Close();
                }
                else
                {
                    Open();
                }
            }
        }
    }

    public void Open()
    {
        Paused = true;
        Menu.SetActive(true);
        Time.timeScale = 0f;

        // The GameManager tooltip is closed only when Scene is 0.
        if (Scene == 0)
        {
            GameManager.Instance.CloseTooltip();
        }
    }

    public void Close()
    {
        Paused = false;
        Menu.SetActive(false);
        Time.timeScale = 1f;
    }

    public void BackToMenu()
    {
        // Time scale carries over to the next scene, so it is restored before the menu loads.
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }
}
