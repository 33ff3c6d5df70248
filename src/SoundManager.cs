/*
 * Central point for one-shot sound effects. Each PlaySound call spawns a soundObj copy under this
 * object, sets its clip and volume, and lets SfxObj destroy it when done. Volume is the master
 * level times the sound-effect level from Save.instance.PlayerPrefs, scaled per clip by
 * SoundBases.Volume, and OnAudioSettingsChanged rereads both levels.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    [System.Serializable]
    public class SoundBases
    {
        public AudioClip sfx;
        [Range(0f, 1f)] public float Volume;
    }

    public GameObject soundObj;
    public bool disableForAutismFilter;

    private float MasterVolume;
    private float SoundEffectVolume;
    public float volumeForSfx;

    [Header("Audios")]
    public SoundBases[] picknDropSfx;
    public SoundBases[] boxSfxs;
    public SoundBases[] orderSfxs;
    public SoundBases[] toolOnlyOneSfxs;
    public SoundBases[] DuctTapeSfxs;
    public SoundBases[] truckSfxs;
    public SoundBases[] bubblePopMiniGameSfxs;
    public SoundBases[] UiSfsx;

    /// <summary>
    /// Assigned in every Awake, so the last SoundManager to wake is the one used.
    /// </summary>
    public static SoundManager instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1);
        SoundEffectVolume = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);

        while (MasterVolume > 1) MasterVolume /= 10;
        while (SoundEffectVolume > 1) SoundEffectVolume /= 10;

        // Stored values above 1 are divided by 10 until they fit, so 50 becomes 5 and then 0.5.
        // With the defaults 1 and 0.5, the result is 0.5.
        volumeForSfx = MasterVolume * SoundEffectVolume;
    }

    public void OnAudioSettingsChanged()
    {
        MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1);
        SoundEffectVolume = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);

        while (MasterVolume > 1) MasterVolume /= 10;
        while (SoundEffectVolume > 1) SoundEffectVolume /= 10;

        volumeForSfx = MasterVolume * SoundEffectVolume;
    }

    public void PlaySound(SoundBases sfxToPlay)
    {
        GameObject audioSfx = Instantiate(soundObj, transform);
        audioSfx.GetComponent<SfxObj>().sfx.clip = sfxToPlay.sfx;
        // Example: volumeForSfx 0.5 and a clip Volume of 0.8 play at 0.4.
        audioSfx.GetComponent<SfxObj>().sfx.volume = volumeForSfx * sfxToPlay.Volume;

        audioSfx.GetComponent<SfxObj>().playSound();

    }

    /// <summary>
    /// Plays the UI sound whose clip has this name. A name with no clip in UiSfsx plays nothing.
    /// </summary>
    public void Play(string clipName)
    {
        foreach (SoundBases sound in UiSfsx)
        {
            if (sound.sfx != null && sound.sfx.name == clipName)
            {
                PlaySound(sound);
                return;
            }
        }
    }
}
