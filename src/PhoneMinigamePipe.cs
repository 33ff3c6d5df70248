/*
 * Shifts a pipe to a random height at start, then scrolls it left at 4 units per second while the
 * round is playing, the same speed as the finish.
 */
using UnityEngine;

public class PhoneMinigamePipe : MonoBehaviour
{
    public PhoneMinigame Manager;

    private void Start()
    {
        // The float overload of Random.Range gives an offset anywhere from -6.2 to 6.2 units.
        transform.position += new Vector3(0, Random.Range(-6.2f, 6.2f), 0);
    }

    private void Update()
    {
        if (!Manager.IsPlaying)
        {
            return;
        }

        transform.position += new Vector3(-4 * Time.deltaTime, 0, 0);
    }
}
