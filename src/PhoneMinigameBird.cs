/*
 * Controls the bird in the phone round. Each click during play sends it upward, it tilts by its
 * vertical direction, and touching a barrier or the finish ends the round.
 */
using UnityEngine;

public class PhoneMinigameBird : MonoBehaviour
{
    public PhoneMinigame Manager;

    private void Update()
    {
        if (Manager.IsPlaying && Input.GetMouseButtonDown(0))
        {
            // Replaces the velocity rather than adding to it, so every flap gives the same 9 units
            // per second upward, whatever the fall speed.
            GetComponent<Rigidbody2D>().velocity = Vector2.up * 9.0f;
        }

        // Tilts 30 degrees up while rising and 10 degrees down otherwise.
        if (GetComponent<Rigidbody2D>().velocity.y > 0)
        {
            transform.rotation = Quaternion.Euler(0, 0, 30);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, -10);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.TryGetComponent<PhoneMinigameBarrier>(out _))
        {
            Manager.GameControl(0);
        }
        else if (collision.gameObject.TryGetComponent<PhoneMinigameFinish>(out _))
        {
            Manager.GameControl(1);
        }
    }
}
