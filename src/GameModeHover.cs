/*
 * Plays a scale animation and a sound on a UI element while the pointer is over it, and passes a
 * localization id to a Configurator. Enter and exit each stop the running scale coroutine before
 * starting theirs, so only one runs. The sound volume is re-read from saved settings on every
 * enter.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;


public class GameModeHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int LocalizationId;
    public Configurator Configurator;

	private Vector3 startScale;
	private Coroutine hover;
	private float MasterVolume;
	private float SoundEffectVolume;
    public float volumeForSfx;

	private void Start()
	{
		startScale = transform.localScale;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		Configurator.Configurate(LocalizationId);
		if (hover != null)
		{
			StopCoroutine(hover);
		}
		hover = StartCoroutine(Hover());
		MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1.0f);
		SoundEffectVolume = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);
		// Stored values above 1 are divided by 10 until they are at most 1, so 75 becomes 0.75;
		// values of 1 or less pass unchanged.
		while (MasterVolume > 1)
		{
			MasterVolume /= 10;
		}
		while (SoundEffectVolume > 1)
		{
			SoundEffectVolume /= 10;
		}
		volumeForSfx = MasterVolume * SoundEffectVolume;
		GetComponent<AudioSource>().volume = volumeForSfx;
		GetComponent<AudioSource>().Play();
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Configurator.Configurate(71);
		if (hover != null)
		{
			StopCoroutine(hover);
		}
		hover = StartCoroutine(UnHover());
		
	}
	private IEnumerator Hover()
	{
		transform.localScale = startScale;

		// Eight steps of 0.5% compound to about 4% growth. UnHover shrinks by the same ratio and
		// then snaps to startScale, because shrinking does not exactly undo growth.
		for (int i = 0; i < 8; i++)
		{
			yield return new WaitForSeconds(0.01f);

			transform.localScale += new Vector3(transform.localScale.x / 200, transform.localScale.y / 200, 0);
		}
	}

	private IEnumerator UnHover()
	{
		for (int i = 0; i < 8; i++)
		{
			yield return new WaitForSeconds(0.01f);

			transform.localScale -= new Vector3(transform.localScale.x / 200, transform.localScale.y / 200, 0);
		}

		transform.localScale = startScale;
	}
}
