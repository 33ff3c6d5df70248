/*
 * Each click plays one UI sound chosen at random from sfxIds; the int Random.Range excludes its
 * upper bound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SfxMaker : MonoBehaviour, IPointerClickHandler
{
   
   public int[] sfxIds;

    public void OnPointerClick(PointerEventData eventData)
    {
        int randomId = Random.Range(0, sfxIds.Length);
        int sfxId = sfxIds[randomId];

        SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[sfxId]);

    

    }
}
