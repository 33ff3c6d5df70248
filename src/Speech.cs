using UnityEngine;

/// <summary>
/// Sets the volume of the spoken lines on this object's AudioSource from the master and speech
/// volumes, scaled like the other channels: stored values above 1 are divided by 10 until at most 1.
/// </summary>
public class Speech : MonoBehaviour
{
    void Start()
    {
        OnAudioSettingsChanged();
    }

    public void OnAudioSettingsChanged()
    {
        float masterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1);
        float speechVolume = Save.instance.PlayerPrefs.GetFloat("SpeechVolume", 0.5f);
        while (masterVolume > 1) masterVolume /= 10;
        while (speechVolume > 1) speechVolume /= 10;
        GetComponent<AudioSource>().volume = masterVolume * speechVolume;
    }
}
