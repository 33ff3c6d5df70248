/*
 * Each frame clamps GameManager's Satisfaction to 0..1 and writes it back, moves the Slider fill
 * 0.003 toward it, and calls GameOver(1) once when the fill reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Thermometer : MonoBehaviour
{
    public static Thermometer Instance;

    public Canvas Canvas;
    public Image Slider;
    private bool gameOvered;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Canvas.worldCamera = Camera.main;
    }

    private void Update()
    {
        ShowSatisfaction();
    }

    private void ShowSatisfaction()
    {
        GameManager.Instance.Satisfaction = Mathf.Clamp(GameManager.Instance.Satisfaction, 0, 1);

        // The step is per frame, not per second: going from empty to full takes about 333 frames,
        // roughly 5.6 s at 60 fps.
        if (Slider.fillAmount > GameManager.Instance.Satisfaction)
        {
            Slider.fillAmount -= 0.003f;
        }
        else if (Slider.fillAmount < GameManager.Instance.Satisfaction)
        {
            Slider.fillAmount += 0.003f;
        }

        if (Slider.fillAmount >= 1 && !gameOvered)
        {
            gameOvered = true;
            GameManager.Instance.GameOver(1);
        }
    }
}
