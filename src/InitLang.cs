/*
 * Startup step that picks a language ID from the system language when no langID preference is
 * saved: 0 for Simplified Chinese, 1 for everything else. It then applies the ID to LM and loads
 * StartScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/**
 * we should init langage first
 */
public class InitLang : MonoBehaviour
{
    void Start()
    {
        if (!PlayerPrefs.HasKey("langID"))
        {
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                Cookie.langID = 1;
            }
            else if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                Cookie.langID = 0;
            }
            else{
                Cookie.langID = 1;
            }
        }
        // Setting CURRENT_LANG also clears LM's cached dictionary, so texts load in this language.
        LM.CURRENT_LANG = Cookie.langID;
        SceneManager.LoadScene("StartScene");
    }
}
