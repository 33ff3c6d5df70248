/*
 * Runs the wallet round through calls to WalletControl that are at least 0.4 seconds apart. The
 * first call rotates the wallet, and each later call shakes it and lowers health. The call after
 * health reaches zero plays the finish and wins one second later.
 */
using UnityEngine;

public class WalletMinigame : MonoBehaviour
{
    public GameObject Wallet;
    private int phase, health;
    private float waitTime;
    void Start()
    {
        // The integer bounds give 1 to 3. With health 2, the calls go: rotate, shake, shake,
        // finish.
        health = Random.Range(1, 4);
    }

    public void WalletControl()
    {
        if(Time.time <= waitTime)
        {
            return;
        }
        // Calls that arrive within 0.4 seconds of the last accepted call are dropped.
        waitTime = Time.time + .4f;

        if (phase == 0)
        {
            phase = 1;
            Wallet.GetComponent<Animator>().Play("Rotate Wallet");
        }
        else
        {
            if (health <= 0)
            {
                Wallet.GetComponent<Animator>().Play("Finish Wallet");
                Invoke("Win", 1);
            }
            else
            {
                health -= 1;
                Wallet.GetComponent<Animator>().Play("Shake Wallet");
            }
        }
    }

    public void Win()
    {
        MinigameManagerLBFold.Instance.CloseAllMinigames(true);
    }
}
