/*
 * Plays its AudioSource once and destroys its own GameObject after the clip's length, so the clip
 * must be set before playSound is called.
 */
using UnityEngine;

public class SfxObj : MonoBehaviour
{
    public AudioSource sfx;

    public void playSound()
    {
        sfx.Play();
        float time = sfx.clip.length;
        Destroy(this.gameObject, time);
    }
}
