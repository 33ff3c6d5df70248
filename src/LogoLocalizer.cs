/*
 * Sets this object's Image sprite from the saved language index. Indices 4, 5, 6 and 7 each get
 * their own sprite. Any other index gets the demo sprite when Application.version contains "demo"
 * (a case-sensitive match) and the standard sprite otherwise. Start applies the choice once, and
 * ChangeSprite can be called again to reapply it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoLocalizer : MonoBehaviour
{
    public Sprite logo_eng, logo_eng_demo, logo_zh_simplified, logo_zh_trad, logo_jp, logo_kr;
    void Start()
    {
        ChangeSprite();
    }

    public void ChangeSprite()
    {
        int LanguageIndex = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);
        if (LanguageIndex == 4)
        {
            GetComponent<Image>().sprite = logo_zh_simplified;
        }
        else if (LanguageIndex == 5)
        {
            GetComponent<Image>().sprite = logo_zh_trad;
        }
        else if (LanguageIndex == 6)
        {
            GetComponent<Image>().sprite = logo_jp;
        }
        else if (LanguageIndex == 7)
        {
            GetComponent<Image>().sprite = logo_kr;
        }
        else if (Application.version.Contains("demo"))
        {
            GetComponent<Image>().sprite = logo_eng_demo;
        }
        else
        {
            GetComponent<Image>().sprite = logo_eng;
        }
    }
}
