/*
 * Shows GameManager's money on a label every 0.1 seconds through the static Instance set in Awake.
 * It calls GameOver(0) one time, when the money first drops below zero.
 */
using UnityEngine;

public class Banknote : MonoBehaviour
{
    public static Banknote Instance;
    public TMPro.TextMeshPro Text;
    /// <summary>
    /// Keeps GameOver from being called again on later polls while the money stays negative.
    /// </summary>
    bool onceGameOver;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        InvokeRepeating("ShowMoney", 0, .1f);
    }

    private void ShowMoney()
    {
        if(GameManager.Instance.Money < 0 && !onceGameOver)
        {
            onceGameOver = true;
            GameManager.Instance.GameOver(0);
        }

        Text.text = GameManager.Instance.Money.ToString("N0");
    }
}
