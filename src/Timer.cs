/*
 * Counts down seconds for GameManager. StartTimer stops any running countdown and starts Counter.
 * Each active second, Counter updates the mm:ss text on child 1, calls TimerTick and, at zero,
 * plays child 0's sound.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static Timer Instance;

    public bool Active;

    [NonSerialized] public int TotalSecond;
    [NonSerialized] public int PassingTime;

    private Coroutine counter;

    private void Awake()
    {
        Instance = this;
    }

    public void StartTimer(int timerSecond)
    {
        if (counter != null)
        {
            StopCoroutine(counter);
        }

        TotalSecond = timerSecond;
        counter = StartCoroutine(Counter());
    }

    private IEnumerator Counter()
    {
        for (int i = TotalSecond; i > 0; i--)
        {
            yield return new WaitForSeconds(1);

            // While the timer is inactive, i++ cancels the loop's decrement, so paused seconds are
            // not counted.
            if (!Active)
            {
                i++;
                continue;
            }

            PassingTime += 1;
            TotalSecond -= 1;
            // Example: 125 remaining seconds shows "02:05".
            var min = TotalSecond / 60;
            int sec = TotalSecond % 60;

            transform.GetChild(1).GetComponent<TextMeshPro>().text = string.Format("{0:00}:{1:00}", min, sec);
            GameManager.Instance.TimerTick();

            if (TotalSecond <= 0)
            {
                PassingTime = 0;
                transform.GetChild(0).GetComponent<AudioSource>().Play();
            }
        }
    }
}
