/*
 * Modal confirmation panel loaded from a Resources prefab. create stores the callback, Awake
 * freezes game time and Start shows the available count with the description hidden. onConfirm
 * runs the callback once and onClose plays a click; both finish through realClose, which restores
 * time scale and destroys the panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ConfirmUseGoalAttemptView : MonoBehaviour
{
	public Action callBack;
	public GameObject descPart;
	public Text numText;

	public static ConfirmUseGoalAttemptView create (Action callBack)
	{
		GameObject asset = Resources.Load<GameObject> ("ui/league/ConfirmUseGoalAttemptView");
		GameObject go = GameObject.Instantiate (asset);
		ConfirmUseGoalAttemptView view = go.GetComponent<ConfirmUseGoalAttemptView> ();
		view.callBack = callBack;
		return view;
	}

	void Awake ()
	{
		// Time stays frozen until realClose sets it back to 1, so the panel should be dismissed
		// through onConfirm or onClose.
		Time.timeScale = 0f;
	}

	void Start ()
	{
		LeagueStatusVO data = CookieForLeague.getLeagueData (CookieForLeague.current_league_name);
		int total = data.goalAttempt;
		// The displayed count includes one extra when the simulator flags an award, e.g. 2 stored
		// plus an award shows "x 3".
		if (MatchSimulator.instance.awardGoalAttempt == true) {
			total ++;

		}
		this.numText.text = "x "+ total;
		descPart.SetActive (false);
	}

	/// <summary>
	/// a confirm to the function, after call this the view
	/// will be destoryed.
	/// </summary>
	public void onConfirm (){
		if (callBack != null) {
			callBack ();
			// Cleared before closing so the callback cannot run a second time.
			callBack = null;
		}
		realClose ();
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void onClose ()
	{
		SoundManager.playSound (SoundManager.instance.btnClickSound);
		realClose ();
	}

	private void realClose ()
	{
		Time.timeScale = 1f;
		Destroy (this.gameObject);
	}

	void OnDestroy ()
	{
		callBack = null;
	}

	public void onSwitchDesc ()
	{
		descPart.SetActive (!descPart.activeSelf);
	}
}
