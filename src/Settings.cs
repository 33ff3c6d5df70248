/*
 * Runs the options menu: it shows one tab's panel at a time, loads stored preferences from
 * Save.instance.PlayerPrefs into the UI controls, and applies them to the engine. Start opens
 * panel 0, and OpenPanel reloads the controls through BootUISettings. That method then calls
 * BootSettings, which pushes window mode, render pipeline, vsync, shadows and post-processing
 * weight to Unity. Each public Settings_* handler receives the changed control and writes its
 * value under the same key the loaders read. It then applies the value at once, either directly or
 * by notifying scene objects such as configurators, audio managers and the camera controller.
 * Awake publishes the component as the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Rendering.Universal;
using Cinemachine;
using UnityEngine.Rendering;

public class Settings : MonoBehaviour
{
    
    /// <summary>
    /// Sprite localizers whose ChangeSprite is called after a language change.
    /// </summary>
    public LogoLocalizer[] LogoLocalizers;
    /// <summary>
    /// Configurators run after a language change, on top of those FindObjectsByType finds. That
    /// search skips inactive objects, so this list is the only way to reach configurators that are
    /// inactive at that moment, and one found in both places is configured twice.
    /// </summary>
    public Configurator[] OtherConfigurators;

    /// <summary>
    /// Tab buttons, parallel by index to contents; the first child of each tab is the marker shown
    /// only on the open tab.
    /// </summary>
    public GameObject[] tabs;
    public GameObject[] contents;


    [Space]
    [Header("Gameplay")]
    [SerializeField] private TMP_Dropdown Language;

    [SerializeField] private Toggle TutorialToggle;

    [SerializeField] private TMP_Dropdown InputDevice;

    /// <summary>
    /// Sensitivity is stored as a float, with a default of 0.5.
    /// </summary>
    [SerializeField] private Slider CameraSensitivity;

    /// <summary>
    /// Index 1 means free-form camera; every other index turns it off.
    /// </summary>
    [SerializeField] private TMP_Dropdown CameraMode;

    [Space]
    [Header("Audio")]

    [SerializeField] private Slider MasterVolume;

    [SerializeField] private Slider TrackVolume;

    [SerializeField] private Slider SoundEffects;

    [SerializeField] private Slider SpeechVolume;

    [SerializeField] private Toggle AutismFilter;

    [Space]
    [Header("Controls")]

    [Header("Graphics")]

    [SerializeField] private Toggle Fullscreen;

    /// <summary>
    /// Its index picks the entry of RenderPipelineAssets, so the option order must match that
    /// array; the stored default is 2.
    /// </summary>
    [SerializeField] private TMP_Dropdown GraphicsQuality;

    [SerializeField] private Toggle VSync;

    /// <summary>
    /// Index 0 disables shadows, 1 allows hard shadows only, and any higher index allows all
    /// shadows.
    /// </summary>
    [SerializeField] private TMP_Dropdown ShadowQuality;

    [SerializeField] private TMP_Dropdown VFXQuality;
    
    /// <summary>
    /// Index 0 sets the Global Volume weight to 0, index 1 sets it to 0.7 and index 2 sets it to 1.
    /// </summary>
    [SerializeField] private TMP_Dropdown PostProcessing;

    /// <summary>
    /// Pipeline assets indexed by the GraphicsQuality value; with the stored default of 2, the
    /// array needs at least three entries for the default to apply.
    /// </summary>
    [Space]
    [Header("UPR Setting Scriptables")]
    public RenderPipelineAsset[] RenderPipelineAssets;

    /// <summary>
    /// Each ControlButton gets OnEnable called again when the input device changes.
    /// </summary>
    [Space]
    [Header("Other")]

    [SerializeField] ControlButton[] ControlButtons;

    /// <summary>
    /// Optional; the camera handlers skip it when it is unassigned.
    /// </summary>
    [SerializeField] CameraController Controller;

    /// <summary>
    /// Set in Awake, so a later Settings that wakes overwrites an earlier one.
    /// </summary>
    public static Settings instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Start runs after every Awake in the scene, so Save.instance is expected to exist by now;
        // opening panel 0 also loads all controls.
        OpenPanel(0);
    }

    /// <summary>
    /// Loads each stored preference into its control, using the same defaults as BootSettings, and
    /// then applies them. Assigning Slider.value, Toggle.isOn or TMP_Dropdown.value raises that
    /// control's change event when the value differs, so any listener wired to those events runs
    /// during this load.
    /// </summary>
    private void BootUISettings()
    {
        // With no stored language, the default is the Steam manager's language index, or 0 when no
        // SteamManager instance exists.
        int language = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);

        Language.value = language;

        int tutorial = Save.instance.PlayerPrefs.GetInt("TutorialToggle", 1);
        // Only a stored 1 turns the toggle on, and the default is on; 0 or any other value leaves
        // it off.
        if(tutorial == 1)
            TutorialToggle.isOn = true;
        else
            TutorialToggle.isOn = false;

        int inputDevice = Save.instance.PlayerPrefs.GetInt("InputDevice", 0);
        InputDevice.value = inputDevice;

        float cameraSensitivity = Save.instance.PlayerPrefs.GetFloat("CameraSensitivity", 0.5f);
        CameraSensitivity.value = cameraSensitivity;

        int cameraMode = Save.instance.PlayerPrefs.GetInt("CameraMode", 0);
        CameraMode.value = cameraMode;

        float masterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1f);
        MasterVolume.value = masterVolume;

        float trackVolume = Save.instance.PlayerPrefs.GetFloat("TrackVolume", 0.5f);
        TrackVolume.value = trackVolume;

        float soundEffects = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);
        SoundEffects.value = soundEffects;

        float speechVolume = Save.instance.PlayerPrefs.GetFloat("SpeechVolume", 0.5f);
        SpeechVolume.value = speechVolume;

        int autismFilter = Save.instance.PlayerPrefs.GetInt("AutismFilter", 0);
        if(autismFilter == 1)
            AutismFilter.isOn = true;
        else
            AutismFilter.isOn = false;

        // Full screen defaults to on; the same test decides the mode SetWindowMode gets in
        // BootSettings.
        int fullscreen = Save.instance.PlayerPrefs.GetInt("Fullscreen", 1);
        if(fullscreen == 1)
            Fullscreen.isOn = true;
        else
            Fullscreen.isOn = false;

        int graphicsQuality = Save.instance.PlayerPrefs.GetInt("GraphicsQuality", 2);
        GraphicsQuality.value = graphicsQuality;

        int vsync = Save.instance.PlayerPrefs.GetInt("VSync", 0);
        if(vsync == 1)
            VSync.isOn = true;
        else
            VSync.isOn = false;
        // This frame cap is set on every panel open. Unity ignores targetFrameRate while
        // vSyncCount is above 0, so the cap only limits frames while VSync is off.
        Application.targetFrameRate = 144;

        int shadowQuality = Save.instance.PlayerPrefs.GetInt("ShadowQuality", 2);
        ShadowQuality.value = shadowQuality;

        int vfxQuality = Save.instance.PlayerPrefs.GetInt("VFXQuality", 2);
        VFXQuality.value = vfxQuality;

        int postProcessing = Save.instance.PlayerPrefs.GetInt("PostProcessing", 2);
        PostProcessing.value = postProcessing;
        
        BootSettings();
    }

    /// <summary>
    /// Reads the same keys and defaults as BootUISettings and applies them to the engine without
    /// touching any control.
    /// </summary>
    public void BootSettings()
    {
        int fullscreen          = Save.instance.PlayerPrefs.GetInt("Fullscreen", 1);
        SetWindowMode(fullscreen == 1);

        int graphicsQuality     = Save.instance.PlayerPrefs.GetInt("GraphicsQuality", 2);
        // A stored index outside RenderPipelineAssets, or any other exception here, is swallowed.
        // The pipeline then stays as it was, and the later settings still apply.
        try
        {
            GraphicsSettings.defaultRenderPipeline = RenderPipelineAssets[graphicsQuality];
            QualitySettings.renderPipeline = RenderPipelineAssets[graphicsQuality];
        }
        catch (System.Exception)
        {
        }

        int vsync               = Save.instance.PlayerPrefs.GetInt("VSync", 0);
        // The stored 0 or 1 goes straight to vSyncCount: 1 waits for every vertical blank, and 0
        // turns sync off.
        QualitySettings.vSyncCount = vsync;

        int shadowQuality       = Save.instance.PlayerPrefs.GetInt("ShadowQuality", 2);
        if (shadowQuality == 0)
            QualitySettings.shadows = UnityEngine.ShadowQuality.Disable;
        else if(shadowQuality == 1)
            QualitySettings.shadows = UnityEngine.ShadowQuality.HardOnly;
        else
            QualitySettings.shadows = UnityEngine.ShadowQuality.All;

        int vfxQuality          = Save.instance.PlayerPrefs.GetInt("VFXQuality", 2);

        int postProcessing      = Save.instance.PlayerPrefs.GetInt("PostProcessing", 2);
        if (postProcessing == 0)
        {
            // The volume is looked up by the name Global Volume, and post-processing is applied
            // only when an object with that name is found. GetComponent<Volume> is then used on it
            // directly.
            if (GameObject.Find("Global Volume"))
                GameObject.Find("Global Volume").GetComponent<Volume>().weight = 0;
        }
        else
        {
            // Example: a stored 1 gives weight 0.7, and a stored 2 gives full weight 1.
            if (GameObject.Find("Global Volume"))
                GameObject.Find("Global Volume").GetComponent<Volume>().weight = postProcessing == 2 ? 1 : 0.7f;
        }
    }

    /// <summary>
    /// Hides every content panel and every tab marker, then shows the pair at index, so index must
    /// be valid for both arrays. It then reloads all controls from storage.
    /// </summary>
    public void OpenPanel(int index)
    {
        foreach (GameObject content in contents)
        {
            content.SetActive(false);
        }

        contents[index].SetActive(true);

        foreach (GameObject tab in tabs)
        {
            tab.transform.GetChild(0).gameObject.SetActive(false);
        }
        
        tabs[index].transform.GetChild(0).gameObject.SetActive(true);

        BootUISettings();
    }

    public void Settings_GamePlay_ChangeLanguage(TMP_Dropdown change)
    {
        // The save comes first, so anything that reads the stored Language key during the refresh
        // below sees the new value.
        Save.instance.PlayerPrefs.SetInt("Language", change.value);
        Configurator[] allConfigurators = FindObjectsByType<Configurator>(FindObjectsSortMode.None);
        foreach (Configurator configurator in allConfigurators)
        {
            configurator.Configurate(0);
        }

        foreach (Configurator configurator in OtherConfigurators)
        {
            configurator.Configurate(0);
        }

        foreach(LogoLocalizer localizer in LogoLocalizers)
        {
            localizer.ChangeSprite();
        }

        // Each LocalizedText is refreshed by calling its OnEnable directly. FindObjectsOfType
        // returns only active objects here.
        LocalizedText[] allText = FindObjectsOfType(typeof(LocalizedText)) as LocalizedText[];
        foreach (LocalizedText localizedText in allText)
        {
            localizedText.OnEnable();
        }
    }

    public void Settings_GamePlay_ChangeTutorialToggle(Toggle change)
    {
        if(change.isOn)
            Save.instance.PlayerPrefs.SetInt("TutorialToggle", 1);
        else
            Save.instance.PlayerPrefs.SetInt("TutorialToggle", 0);
    }

    public void Settings_GamePlay_ChangeInputMode(TMP_Dropdown change)
    {
        Save.instance.PlayerPrefs.SetInt("InputDevice", change.value);

        // Runs OnEnable again on each assigned ControlButton after the new device index is stored.
        foreach(ControlButton CB in ControlButtons)
        {
            CB.OnEnable();
        }
    }

    public void Settings_GamePlay_ChangeCameraSensitivity(Slider change)
    {
        Save.instance.PlayerPrefs.SetFloat("CameraSensitivity", change.value);

        // Unity's overloaded bool check also treats a destroyed controller as absent.
        if(Controller)
        {
            Controller.ChangeCameraSensitivity(change.value);
        }
    }

    public void Settings_GamePlay_ChangeCameraMode(TMP_Dropdown change)
    {
        Save.instance.PlayerPrefs.SetInt("CameraMode", change.value);

        if(Controller)
        {
            Controller.FreeformCamera = change.value == 1;
        }
    }

    /// <summary>
    /// Master volume affects every channel. After saving, this handler notifies each VolumeSetter,
    /// MusicManager, SoundManager and Speech it finds.
    /// </summary>
    public void Settings_Audio_ChangeMasterVolume(Slider change)
    {
        float value = change.value;
        Save.instance.PlayerPrefs.SetFloat("MasterVolume", value);

        // FindObjectsByType without an inactive flag returns only active objects, so inactive
        // audio objects are not updated by this handler or the ones below.
        VolumeSetter[] volumeSetters = FindObjectsByType<VolumeSetter>(FindObjectsSortMode.None);
        foreach (VolumeSetter setter in volumeSetters)
        {
            setter.SetVolume();
        }

        MusicManager[] allMusics = FindObjectsOfType<MusicManager>();
        if (allMusics.Length > 0)
        {
            foreach (MusicManager music in allMusics)
            {
                music.OnAudioSettingsChanged();
            }
        }

        SoundManager[] allSFXs = FindObjectsOfType<SoundManager>();
        if (allSFXs.Length > 0)
        {
            foreach (SoundManager sfx in allSFXs)
            {
                sfx.OnAudioSettingsChanged();
            }
        }

        Speech[] allSpeech = FindObjectsOfType<Speech>();
        if (allSpeech.Length > 0)
        {
            foreach (Speech speech in allSpeech)
            {
                speech.OnAudioSettingsChanged();
            }
        }

        SoundManager[] allSoundManagers = FindObjectsOfType<SoundManager>();
        if (allSoundManagers.Length > 0)
        {
            foreach (SoundManager manager in allSoundManagers)
            {
                manager.OnAudioSettingsChanged();
            }
        }

        SoundManager[] allUIAudioManagers = FindObjectsOfType<SoundManager>();
        if (allUIAudioManagers.Length > 0)
        {
            foreach (SoundManager manager in allUIAudioManagers)
            {
                manager.OnAudioSettingsChanged();
            }
        }

        MusicManager[] allMusicManagers = FindObjectsOfType<MusicManager>();
        if (allMusicManagers.Length > 0)
        {
            foreach (MusicManager manager in allMusicManagers)
            {
                manager.OnAudioSettingsChanged();
            }
        }
    }

    /// <summary>
    /// Track volume only concerns VolumeSetter and MusicManager objects.
    /// </summary>
    public void Settings_Audio_ChangeTrackVolume(Slider change)
    {
        Save.instance.PlayerPrefs.SetFloat("TrackVolume", change.value);

        VolumeSetter[] volumeSetters = FindObjectsByType<VolumeSetter>(FindObjectsSortMode.None);
        foreach (VolumeSetter setter in volumeSetters)
        {
            setter.SetVolume();
        }

        MusicManager[] allMusics = FindObjectsOfType<MusicManager>();
        if (allMusics.Length > 0)
        {
            foreach (MusicManager music in allMusics)
            {
                music.OnAudioSettingsChanged();
            }
        }

        MusicManager[] allMusicManagers = FindObjectsOfType<MusicManager>();
        if (allMusicManagers.Length > 0)
        {
            foreach (MusicManager manager in allMusicManagers)
            {
                manager.OnAudioSettingsChanged();
            }
        }
    }

    /// <summary>
    /// Sound-effect volume only concerns VolumeSetter and SoundManager objects.
    /// </summary>
    public void Settings_Audio_ChangeSoundEffects(Slider change)
    {
        Save.instance.PlayerPrefs.SetFloat("SoundEffects", change.value);

        VolumeSetter[] volumeSetters = FindObjectsByType<VolumeSetter>(FindObjectsSortMode.None);
        foreach (VolumeSetter setter in volumeSetters)
        {
            setter.SetVolume();
        }

        SoundManager[] allSFXs = FindObjectsOfType<SoundManager>();
        if (allSFXs.Length > 0)
        {
            foreach (SoundManager sfx in allSFXs)
            {
                sfx.OnAudioSettingsChanged();
            }
        }

        SoundManager[] allSoundManagers = FindObjectsOfType<SoundManager>();
        if (allSoundManagers.Length > 0)
        {
            foreach (SoundManager manager in allSoundManagers)
            {
                manager.OnAudioSettingsChanged();
            }
        }
    }

    /// <summary>
    /// Speech volume only concerns VolumeSetter and Speech objects.
    /// </summary>
    public void Settings_Audio_ChangeSpeechVolume(Slider change)
    {
        Save.instance.PlayerPrefs.SetFloat("SpeechVolume", change.value);

        VolumeSetter[] volumeSetters = FindObjectsByType<VolumeSetter>(FindObjectsSortMode.None);
        foreach (VolumeSetter setter in volumeSetters)
        {
            setter.SetVolume();
        }

        Speech[] allSpeech = FindObjectsOfType<Speech>();
        if (allSpeech.Length > 0)
        {
            foreach (Speech speech in allSpeech)
            {
                speech.OnAudioSettingsChanged();
            }
        }
    }

    /// <summary>
    /// Only stores the flag; no object is updated here.
    /// </summary>
    public void Settings_Audio_ChangeAutismToggle(Toggle change)
    {
        if(change.isOn)
            Save.instance.PlayerPrefs.SetInt("AutismFilter", 1);
        else
            Save.instance.PlayerPrefs.SetInt("AutismFilter", 0);
    }

    /// <summary>
    /// Saves first, then applies the mode at once through SetWindowMode.
    /// </summary>
    public void Settings_Graphics_ChangeFullscreen(Toggle change)
    {
        if(change.isOn)
            Save.instance.PlayerPrefs.SetInt("Fullscreen", 1);
        else
            Save.instance.PlayerPrefs.SetInt("Fullscreen", 0);

        SetWindowMode(change.isOn);
    }

    /// <summary>
    /// Fullscreen picks the largest 16:9 size that fits the current display. For 2560x1440,
    /// height = 1440 and it fits, giving 2560x1440. For 2560x1080, height = 1440 is too tall, so
    /// height = 1080 and width = 1920.
    /// </summary>
    static void SetWindowMode(bool value)
    {
        if (value)
        {
            // Full screen uses a borderless full-screen window, not exclusive mode.
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            var resolution = Screen.currentResolution;
            float aspectRatio = 16f / 9f;
            int width = resolution.width;
            int height = Mathf.RoundToInt(width / aspectRatio);
            if(height > resolution.height)
            {
                height = resolution.height;
                width = Mathf.RoundToInt(height * aspectRatio);
            }
            // The refresh-rate argument is fixed at 60 in both branches.
            Screen.SetResolution(width, height, FullScreenMode.FullScreenWindow, 60);
        }
        else
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
            
            float aspectRatio = 16f / 9f;

            int width = 1920;
            // 1920 / (16/9) = 1080, so windowed mode always asks for 1920x1080, whatever the
            // display size.
            int height = Mathf.RoundToInt(width / aspectRatio);

            Screen.SetResolution(width, height, false, 60);
        }
    }

    /// <summary>
    /// The dropdown index goes straight into RenderPipelineAssets, so its options must line up with
    /// that array; the value is saved before the pipeline swap.
    /// </summary>
    public void Settings_Graphics_ChangeGraphicsQuality(TMP_Dropdown change)
    {
        Save.instance.PlayerPrefs.SetInt("GraphicsQuality", change.value);
        Debug.Log("Running it" + change.value);

        GraphicsSettings.defaultRenderPipeline = RenderPipelineAssets[change.value];
        QualitySettings.renderPipeline = RenderPipelineAssets[change.value];
    }

    public void Settings_Graphics_ChangeVSync(Toggle change)
    {
        if(change.isOn)
            Save.instance.PlayerPrefs.SetInt("VSync", 1);
        else
            Save.instance.PlayerPrefs.SetInt("VSync", 0);

        // The saved int and the applied count are both 1 or 0, so BootSettings restores the same
        // value later.
        QualitySettings.vSyncCount = change.isOn == true ? 1 : 0;
    }

    public void Settings_Graphics_ChangeShadowQuality(TMP_Dropdown change)
    {
        Save.instance.PlayerPrefs.SetInt("ShadowQuality", change.value);

        // Same mapping as BootSettings: 0 disables shadows, 1 allows hard shadows only, and any
        // higher index allows all shadows.
        if (change.value == 0)
            QualitySettings.shadows = UnityEngine.ShadowQuality.Disable;
        else if(change.value == 1)
            QualitySettings.shadows = UnityEngine.ShadowQuality.HardOnly;
        else
            QualitySettings.shadows = UnityEngine.ShadowQuality.All;
    }

    public void Settings_Graphics_ChangeVFXQuality(TMP_Dropdown change)
    {
        // Only the index is stored; no engine setting changes here.
        Save.instance.PlayerPrefs.SetInt("VFXQuality", change.value);
    }

    public void Settings_Graphics_ChangePostProcessing(TMP_Dropdown change)
    {
        // With no object named Global Volume, Find returns null and the component access throws.
        // The catch swallows it, and because the save comes first, the choice is still kept for
        // BootSettings to apply later.
        try
        {
            Save.instance.PlayerPrefs.SetInt("PostProcessing", change.value);

            if (change.value == 0)
            {
                GameObject.Find("Global Volume").GetComponent<Volume>().weight = 0;
            }
            else
            {
                GameObject.Find("Global Volume").GetComponent<Volume>().weight = change.value == 2 ? 1 : 0.7f;
            }
        }
        catch { }
    }
}
