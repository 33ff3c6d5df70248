/*
 * Plays background music through one AudioSource, picking a random overworld or work track, or
 * stepping to the next work track when the radio is clicked. Master and track volume are read from
 * the saved settings in Start and again in OnAudioSettingsChanged, and their product is kept in
 * volumeForSfx, which each play method applies to the player before playing.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so the last MusicManager to wake is the one other
    /// scripts reach.
    /// </summary>
    public static MusicManager instance { get; private set; }

    public AudioSource player;


    public AudioClip[] overWorldMusics;

    public AudioClip[] workMusics;

    private float MasterVolume;

    private float musicVolume;

    public float volumeForSfx;

    /// <summary>
    /// Index into workMusics of the clip now playing; RadioClicked steps from it.
    /// </summary>
    public int currentWorkTrack;

    public GameObject mapAmbient;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1);
        musicVolume = Save.instance.PlayerPrefs.GetFloat("TrackVolume", 0.5f);
        // A stored value above 1 is divided by 10 until it is at most 1: 75 becomes 7.5, then
        // 0.75. With the defaults of 1 and 0.5, volumeForSfx is 0.5.
        while (MasterVolume > 1)
        {
            MasterVolume /= 10;
        }

        while (musicVolume > 1)
        {
            musicVolume /= 10;
        }

        volumeForSfx = MasterVolume * musicVolume;
        // The scene starts on a work track, which also turns the map ambience off.
        playWorkTrack();

    }

    public void OnAudioSettingsChanged()
    {
        MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1);
        musicVolume = Save.instance.PlayerPrefs.GetFloat("TrackVolume", 0.5f);
        while (MasterVolume > 1)
        {
            MasterVolume /= 10;
        }

        while (musicVolume > 1)
        {
            musicVolume /= 10;
        }

        volumeForSfx = MasterVolume * musicVolume;

        player.volume= volumeForSfx;
        // Keeps the map ambience at the same level as the music.
        mapAmbient.GetComponent<AudioSource>().volume = volumeForSfx;
    }
    public void playOverWorldTrack()
    {
        mapAmbient.GetComponent<AudioSource>().volume = volumeForSfx;
        mapAmbient.SetActive(true);
        // Random.Range with ints excludes the upper bound, so any index of the array can come up;
        // the array needs at least one clip.
        AudioClip clip=overWorldMusics[UnityEngine.Random.Range(0, overWorldMusics.Length)];
        player.clip = clip;
        player.volume = volumeForSfx;
        player.Play();
    }

    public void playWorkTrack()
    {
        mapAmbient.SetActive(false);
       currentWorkTrack= UnityEngine.Random.Range(0, workMusics.Length);
       AudioClip clip=workMusics[currentWorkTrack];
       player.clip = clip;
       player.volume = volumeForSfx;
       player.Play();
    }

    public void RadioClicked()
    {
        // Wraps to the first track after the last one: with 3 clips, index 2 goes to 0.
        currentWorkTrack++;
        if (currentWorkTrack >= workMusics.Length)
        {
            currentWorkTrack = 0;
        }
        AudioClip clip=workMusics[currentWorkTrack];
        player.clip = clip;
        player.volume = volumeForSfx;
        player.Play();
    }
}
