/*
 * Runs the phone round, in which a bird is flown past obstacles. The first click starts the round
 * and the bird reports a hit through GameControl. After a one second animation, the manager closes
 * all minigames with a win or a loss.
 */
using UnityEngine;

public class PhoneMinigame : MonoBehaviour
{
    public GameObject Phone, Bird, Mark;
    public bool IsPlaying;

    /// <summary>
    /// Set by the first click, so the round cannot be started again after it ends.
    /// </summary>
    private bool playOnce;

    private void Update()
    {
        // The first click lets gravity act on the bird and hides Mark; the round is played once.
        if(!playOnce && !IsPlaying && Input.GetMouseButtonDown(0))
        {
            Bird.GetComponent<Rigidbody2D>().isKinematic = false;
            Mark.SetActive(false);
            IsPlaying = true;
            playOnce = true;
        }
    }

    public void GameControl(int result)
    {
        IsPlaying = false;
        // A result of 1 is a win; any other value, including the 0 sent on a barrier hit, is a
        // loss.
        if (result == 1)
        {
            Phone.GetComponent<Animator>().Play("Phone Win");
            Invoke("Win", 1);
        }
        else
        {
            Phone.GetComponent<Animator>().Play("Phone Lose");
            Invoke("Lose", 1);
        }
    }

    public void Win()
    {
        MinigameManagerLBFold.Instance.CloseAllMinigames(true);
    }

    public void Lose()
    {
        MinigameManagerLBFold.Instance.CloseAllMinigames(false);
    }
}
