/*
 * Moves the cleaning sponge with the pointer while dragged, keeping the grab offset, and toggles
 * the hold animation. When the sponge touches a dirt spot it plays its sound at the saved master
 * volume times the saved effects volume and cleans that spot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CleaningMinigameSponge : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private bool mouseDrag;
    private Vector3 camOffset;
    public Animator anim;
    private float MasterVolume, SoundEffectVolume;
    public float volumeForSfx;
    public void OnBeginDrag(PointerEventData eventData)
    {
        anim.SetBool("hold", true);
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 piecePosition = transform.position;
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, piecePosition.z);
        Vector3 curPosition;
        // The grab offset is captured only on the first drag frame, so the sponge does not jump
        // its pivot to the cursor.
        if (!mouseDrag)
        {
            camOffset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, piecePosition.z));
        }

        curPosition = Camera.main.ScreenToWorldPoint(mousePos) + camOffset;
        curPosition.z = piecePosition.z;
        transform.position = curPosition;
        mouseDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        anim.SetBool("hold", false);
        mouseDrag = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if ( collision.TryGetComponent<CleaningMinigameDirt>(out var dirt))
        {
            // Defaults are 1 and 0.5 when nothing is saved.
            MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1f);
            SoundEffectVolume = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);
            // Stored values above 1 are divided by 10 until they fit, e.g. 80 becomes 8 then 0.8,
            // giving a 0–1 volume.
            while (MasterVolume > 1f)
                MasterVolume /= 10;
            while (SoundEffectVolume > 1f)
                SoundEffectVolume /= 10;
            volumeForSfx = MasterVolume * SoundEffectVolume;
            GetComponent<AudioSource>().volume = volumeForSfx;
            GetComponent<AudioSource>().Play();
            dirt.GetClean();
        }
    }
}
