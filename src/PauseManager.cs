/*
 * Pauses and resumes the game by setting Time.timeScale to 0 or 1 alongside a public Paused flag.
 * Awake switches the menu's animators to unscaled time so they keep playing while paused.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PauseManager : MonoBehaviour
{
    public bool Paused;
    public GameObject menu;
    public Animator[] animators;


    public static PauseManager instance { get; private set; }

    private void Awake()
    {
        instance = this;
        // Passing true includes inactive children, so animators on hidden menu panels are switched
        // too.
        animators = menu.GetComponentsInChildren<Animator>(true);
        foreach (Animator item in animators)
        {
            item.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
        
    }

    void Start()
    {
        Application.targetFrameRate = 144;
    }

    public void PauseGame()
    {
        Paused = true;
        Time.timeScale = 0f;
    }

    public void ContinueGame()
    {
        Paused = false;
        Time.timeScale = 1f;
    }

}
