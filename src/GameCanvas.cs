/*
 * Binds in-game keys to UI actions and switches between this canvas and the menu canvas. Awake
 * builds the input actions and attaches handlers. OnEnable and OnDisable switch both action maps
 * and the Controller object along with the canvas, so hiding the canvas also silences these keys.
 * Cancel opens the menu and pauses unless a tablet or shop is open, and two coroutines pick a menu
 * panel one frame after the menu is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Unity.VisualScripting;
using Cinemachine;
using UnityEngine.SceneManagement;
using NaughtyAttributes;

public class GameCanvas : MonoBehaviour
{

    public static GameCanvas instance { get; private set; }

    [SerializeField]
    GameObject MenuCanvas;
    [SerializeField]
    GameObject Controller;
    [SerializeField]
    GameObject GaveUpPanel;

    PlayerControls playerInputs;

    private void Awake()
    {
        instance = this;
        playerInputs = new PlayerControls();
        // Handlers are attached once in Awake, which runs before the first OnEnable, so the maps
        // exist by the time they are enabled.
        playerInputs.UI.Cancel.started += _ => OnCancelKey();
        playerInputs.UI.Test.started += _ => OnTestKey();
        playerInputs.UI.HideUI.started += _ => OnHideUI(true);
        // Pairing started with canceled on one action hides the UI only while the key is held.
        playerInputs.UI.HideUI.canceled += _ => OnHideUI(false);
        playerInputs.UI.SpeedUp.started += _ => OnSpeedUp();
        playerInputs.UI.SpeedDown.started += _ => OnSpeedDown();
        playerInputs.UI.SpeedZero.started += _ => OnSpeedZero();
    }

    public void OpenJournalPanel()
    {
        Journal.Instance.OpenJournal();
    }

    public void OnHideUI(bool status)
    {
        if(status)
        {
            CameraController.Instance.HideUI();
        }
        else
        {
            CameraController.Instance.ShowUI();
        }
    }

    private void OnEnable()
    {
        Controller.SetActive(true);
        playerInputs.UI.Enable();
        playerInputs.Player.Enable();
    }

    private void OnDisable()
    {
        Controller.SetActive(false);
        playerInputs.UI.Disable();
        playerInputs.Player.Disable();
    }

    public void OnCancelKey()
    {
        // If the tablet is open, escape has been pressed to close the tablet - don't open main menu
        TabletUIController tablet = FindObjectOfType<TabletUIController>();
        if (tablet != null && tablet.gameObject.activeSelf)
        {
            return;
        }

        // If the player is in a shop menu, they are probably trying to close it - don't open main menu
        if (RunManager.instance.cameraController.inShop)
        {
            return;
        }

        OnDismissKey();
        // Deactivating this object runs OnDisable, which turns off both action maps while the menu
        // is up.
        gameObject.SetActive(false);
        MenuCanvas.SetActive(true);
        PauseManager.instance.PauseGame();
    }

    public void OpenLeaderboardOnGameOverPanel()
    {
        MenuCanvas.SetActive(true);
        StartCoroutine(OpenGameOverPanel());
    }

    static IEnumerator OpenGameOverPanel()
    {
        // Waits one frame so the menu that was just activated gets a frame to start up before
        // OpenPanel is called.
        yield return null;
        Menu.instance.OpenPanel(7);
    }

    public void OpenCreditsOnGameWinPanel()
    {
        MenuCanvas.SetActive(true);
        StartCoroutine(OpenCreditsPanel());
    }

    static IEnumerator OpenCreditsPanel()
    {
        yield return null;
        Menu.instance.OpenPanel(2);
    }

    public void OnDismissKey()
    {

    }

    void OnSpeedDown()
    {
        // Each press halves the scale, 1 to 0.5 to 0.25, and speed-up doubles it the same way.
        Time.timeScale /= 2;
    }

    void OnSpeedUp()
    {
        Time.timeScale *= 2;
    }

    void OnSpeedZero()
    {
        // Resets the scale to 1, undoing any doubling or halving.
        Time.timeScale = 1;
    }

    public void OnTestKey()
    {

    }

    private void OnMouseDown()
    {

    }

    private void Start()
    {
        StartCoroutine(LateStart(1));
    }

    public void OpenGaveUpPanel()
    {
        GaveUpPanel.SetActive(true);
    }

    IEnumerator LateStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
    }

    private void Update()
    {

    }
}
