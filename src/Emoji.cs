/*
 * Floats an emote upward at Speed units per second and plays one random clip for the gender given
 * (0 for male, any other value for female). The emote is destroyed after destroyTime seconds.
 */
using UnityEngine;

public class Emoji : MonoBehaviour
{
    public float Speed;

    
    public AudioClip[] MaleClips;


    public AudioClip[] FemaleClips;

    void Update(){
        transform.position += new Vector3(0, Speed * Time.deltaTime, 0);
    }
    public void PlaySfx(int gender, float destroyTime){
        if(gender == 0){
            GetComponent<AudioSource>().clip = MaleClips[Random.Range(0, MaleClips.Length)];
        }
        else{
            GetComponent<AudioSource>().clip = FemaleClips[Random.Range(0, FemaleClips.Length)];
        }

        GetComponent<AudioSource>().Play();

        Destroy(gameObject, destroyTime);
    }
}
