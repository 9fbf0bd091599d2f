/*
 * Keeps one background canvas alive across scenes and cross-fades between a normal and a league
 * background. The first instance survives scene loads, and any later duplicate destroys itself in
 * Start. On each load it fades to league when moving from StartScene to LeagueScene, fades back on
 * the reverse move, and hides the whole canvas in KickScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class UIBg : MonoBehaviour {

    public GameObject normalBg;
    public GameObject leagueBg;

    static UIBg instance;
	// Use this for initialization
	void Start () {
        if(instance!=null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);

      
        // The scene active at launch decides which background starts visible.
        if(SceneManager.GetActiveScene().name == "LeagueScene")
        {
            normalBg.gameObject.SetActive(false);
        }
        else
        {
            leagueBg.gameObject.SetActive(false);
        }

        SceneManager.sceneLoaded += onSceneLoaded;

	}

    string _lastScene = "StartScene";
    private void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Only these two direct moves fade. Going LeagueScene to KickScene to StartScene keeps the
        // league background, because the last scene was KickScene.
        if (scene.name == "StartScene" && _lastScene =="LeagueScene")
        {
            showNormal();
        }

        if (scene.name == "LeagueScene" && _lastScene == "StartScene")
        {
            showLeague();
        }

        if(scene.name == "KickScene")
        {
            GetComponent<Canvas>().enabled = false;
        }
        else
        {
            GetComponent<Canvas>().enabled = true;
        }
        
        _lastScene = scene.name;
    }

    private void showNormal()
    {
        normalBg.gameObject.SetActive(true);
        // The incoming image goes on top at zero alpha over the opaque outgoing one, so the fade
        // shows no gap. The outgoing image is hidden only after the one-second fade finishes.
        normalBg.transform.SetAsLastSibling();
        normalBg.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        leagueBg.gameObject.SetActive(true);
        leagueBg.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        normalBg.GetComponent<Image>().DOFade(1, 1).OnComplete(()=> {
            leagueBg.gameObject.SetActive(false);
        }).SetDelay(0.05f);
    }

    private void showLeague()
    {
        leagueBg.gameObject.SetActive(true);
        leagueBg.transform.SetAsLastSibling();
        leagueBg.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        normalBg.gameObject.SetActive(true);
        normalBg.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        leagueBg.GetComponent<Image>().DOFade(1, 1).OnComplete(() => {
            normalBg.gameObject.SetActive(false);
        }).SetDelay(0.15f);
    }

}
