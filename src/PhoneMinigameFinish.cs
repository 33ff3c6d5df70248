/*
 * Scrolls the finish line left at 4 units per second while the phone round is playing, in step
 * with the pipes.
 */
using UnityEngine;

public class PhoneMinigameFinish : MonoBehaviour
{
    public PhoneMinigame Manager;

    private void Update()
    {
        if (!Manager.IsPlaying)
        {
            return;
        }

        transform.position += new Vector3(-4 * Time.deltaTime, 0, 0);
    }
}
