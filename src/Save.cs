using UnityEngine;

public class Save : MonoBehaviour
{
    public static Save instance { get; private set; }

    public JsonPlayerPrefs PlayerPrefs;   // player prefs custom pref. JsonPlayerPrefs class.
    public GameSaveData Game;    // game save custom pref.
    public string savePath;
    public string savePathGame;

    //start save system after intilize the game.
    private void Awake()
    {
        // save save creator object
        if (instance == null)
        {
            // Only the first instance builds the prefs and the game data.
            instance = this;
            savePath = Application.persistentDataPath + "/Preferences.json";
            PlayerPrefs = new JsonPlayerPrefs(savePath);
            // An absent key marks the first run. SetInt already saves after each call.
            if (!PlayerPrefs.HasKey("firstTime"))
            {
                PlayerPrefs.SetInt("firstTime", 1);
                PlayerPrefs.SetInt("TutorialToggle", 1);

                PlayerPrefs.Save();
            }

            InitGameSave();
        }
        else
        {
            // A copy from a scene loaded again goes, and the first instance keeps its data.
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void CurrentGameReset()
    {
        // The file is deleted first, so the new GameSaveData finds no file and starts with
        // firstTime set.
        instance.Game.Reset();
        PlayerPrefs.Save();
        InitGameSave();
    }

    private void InitGameSave()
    {
        savePathGame = Application.persistentDataPath + "/FullGame.json";
        Game = new GameSaveData(savePathGame);
    }

    public void SaveAll()
    {
        // Prefs are written before the game file; each handles its own errors.
        PlayerPrefs.Save();
        Game.Save();
    }


}
