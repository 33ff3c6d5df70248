/*
 * MultiPurposeButton sends a click to a minigame or tutorial action chosen by Id. VolumeSetter
 * applies the saved master and effects volume to an AudioSource and plays it.
 */
using UnityEngine;

public class MultiPurposeButton : MonoBehaviour
{
    public int Id;
	/// <summary>
	/// OnMouseDown needs a Collider on this object, and Ids other than 1 and 2 do nothing.
	/// </summary>
	private void OnMouseDown()
	{
        if (Id == 1)
        MinigameManagerLBFold.Instance.CloseMinigamePanel();
        else if (Id == 2)
        TutorialManager.Instance.StepControl();
    }

}

public class VolumeSetter : MonoBehaviour
{
	public enum VolumeType
	{
		Music,
		Sfx,
		Speech
	}

	public VolumeType Type;

	AudioSource source;
	float MasterVolume;
	float SoundEffectVolume;
    public float volumeForSfx;
	void Start()
	{
		source = GetComponent<AudioSource>();
		SetVolume();
	}
	public void SetVolume()
	{
		MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1.0f);
		SoundEffectVolume = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);
		// With defaults, a stored 80 becomes 0.8, giving volume 0.8 × 0.5 = 0.4.
		while (MasterVolume > 1)
		{
			MasterVolume /= 10;
		}
		while (SoundEffectVolume > 1)
		{
			SoundEffectVolume /= 10;
		}
		volumeForSfx = MasterVolume * SoundEffectVolume;
		source.volume = volumeForSfx;
		source.Play();
	}
}
