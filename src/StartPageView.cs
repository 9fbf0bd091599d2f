/*
 * Main menu screen. Start sets the frame rate, screen sleep and challenge mode, shows a lock icon
 * when the academy is locked, and shows the ad banner while the menu exists. Each button handler
 * runs the hide tween with raycasts off, then after 0.8 s destroys the menu and opens the next
 * view or scene. The hiding flag stops a second press on the challenge, league and replay buttons
 * from queuing another transition. Escape asks to quit, except on iPhone.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class StartPageView : MonoBehaviour {

	public static StartPageView instance;

	bool hiding;

	void Start () {
		Application.runInBackground = false;
		Application.targetFrameRate = GameConfig.FRAME_RATE;
		// -1 equals SleepTimeout.NeverSleep, keeping the screen on.
		Screen.sleepTimeout = -1;

		instance = this;
		GameSession.mode = GameMode.CHALLANGE;

		transform.Find("Panel/btns/Button2/LOCK").gameObject.SetActive(isAcademyLocked);

		if (ADManager.instance != null) {
			ADManager.instance.bannerVisible = true;
		}

		transform.Find("Panel/verTxt").GetComponent<Text>().text = "v 2.3.7";
	}

	private static System.Action la;
	
	public static StartPageView create(){
		var p = Resources.Load<GameObject> ("ui/StartPageView");
		var g = GameObject.Instantiate (p);
		return g.GetComponent<StartPageView>();

	}

	public void goChallenge(){
		if (hiding) {
			return;
		}
		hide ();
		DelayCall.call (_ => {
			ChooseMissionView.create();
			Destroy(gameObject);
		}, 0.8f);
	}

	public void goLeague(){
		if (hiding) {
			return;
		}
		// While locked, shows an alert whose callback shakes a button, and the menu stays.
		if (isAcademyLocked) {
			Alert.create(LM.getText("leagueUnlockAlert"),() => {
				transform.Find("Panel/btns/Button1").transform.DOShakePosition(1.1f, 10f, 20, 90f, false);
			});
			return;
		}
		// Old league data is deleted first, and the alert's callback calls goLeague again to
		// continue from the lock check.
		if(CookieForLeague.haveOldData)
		{
			CookieForLeague.deleteOldData();
			Alert.create(LM.getText("removeOldData"), () =>{
				goLeague(); 
			});
			return;
		}
		hide ();
		DelayCall.call (_ => {
						Destroy (gameObject);
						SceneManager.LoadScene ("LeagueScene");
						GameSession.mode = GameMode.LEAGUE;
						}, 0.8f);
	}
	
	public void goReplay(){
		if (hiding) {
			return;
		}
		hide ();
		DelayCall.call (_ => {
						Destroy (gameObject);
						SceneManager.LoadScene ("ReplayScene");
						}, 0.8f);
	}

	public void goChooseKit(){
		hide ();
		DelayCall.call (_ => {
			Destroy(gameObject);
			ChooseKitView.create(false);
		}, 0.8f);
	}

	public void goChooseLang(){
		hide ();
		DelayCall.call (_ => {
			Destroy(gameObject);
			ChooseLangView.create();
		}, 0.8f);
	}

	public void clearCache(){
		PlayerPrefs.DeleteAll ();
	}

	public void removeAds(){
		DelayCall.call (_ => {
			Destroy(gameObject);
			PurchaseView.create (true);
		}, 0.8f);
		hide ();
	}

	bool isAcademyLocked{
		get{
			// Locked unless Cookie.unlocked(6) is true; never locked in the editor.
			if (!Cookie.unlocked(6) && !Application.isEditor){
				return true;
			}
			return false;
		}
	}

	void hide(){
		// The raycaster goes off first, so no button can be pressed during the hide tween.
		GetComponent<GraphicRaycaster> ().enabled = false;
		GetComponent<StartPageTweenEffect> ().hide ();
		hiding = true;
	}

	void OnDestroy(){
		if (ADManager.instance != null) {
			ADManager.instance.bannerVisible = false;
		}
		instance = null;
	}

	bool _haveAlert;
	void Update(){
		// _haveAlert stays true until the alert's cancel callback, so repeated Escape presses
		// don't stack quit dialogs.
		if(!_haveAlert && UnityEngine.Input.GetKeyDown(KeyCode.Escape) && Application.platform !=  RuntimePlatform.IPhonePlayer){
			_haveAlert = true;
			Alert.create (LM.getText ("quitGameAlert"),() => {
				Application.Quit ();
			}, () => {
				_haveAlert = false;
			}, true);
		}
	}

}
