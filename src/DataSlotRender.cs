/*
 * List row for one save slot, used both for loading and for saving. Start reads the mode from the
 * parent ChooseDataSlotView, and refreshView fills the row from a LeagueStatusVO or shows the
 * empty-slot label. A click loads a filled slot, or saves into this slot, asking for confirmation
 * first when it already holds data. Press and release tint the background, and release restores
 * the color captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataSlotRender : ARender
{
	private Color color;
	private bool _isForLoad = true;
	public int slotDex;

	void Start ()
	{
		_isForLoad = this.GetComponentInParent<ChooseDataSlotView> ().isForLoad;
		// Kept so onMouseUp can put the original tint back.
		color = this.GetComponent<Image> ().color;
	}

	protected override void refreshView ()
	{
		LeagueStatusVO vo = data as LeagueStatusVO;
		if (vo != null) {
			transform.Find ("nameTxt").GetComponent<Text> ().text = vo.myPlayerName;
			transform.Find ("timeTxt").GetComponent<Text> ().text = vo.date;
			transform.Find ("icon").GetComponent<Image> ().sprite =
				Resources.Load<Sprite> (TeamsConfigProxy.instance.getTeamVOByID (vo.myTeam).icon);
			transform.Find ("icon").GetComponent<Image> ().enabled = true;
			transform.Find ("noDataLabel").gameObject.SetActive (false);
			transform.Find ("roundTxt").GetComponent<Text> ().text = 
				LM.getText ("roundAndSeasonInfo", vo.season, Mathf.Min( TeamsConfigProxy.instance.totalRounds,vo.round));
			// A retired career replaces the round line with the retired text.
			if (vo.retired) {
				transform.Find ("roundTxt").GetComponent<Text> ().text = LM.getText ("retired");
			}
		} else {
			transform.Find ("nameTxt").GetComponent<Text> ().text = string.Empty;
			transform.Find ("timeTxt").GetComponent<Text> ().text = string.Empty;
			transform.Find ("roundTxt").GetComponent<Text> ().text = string.Empty;
			transform.Find ("icon").GetComponent<Image> ().enabled = false;
			transform.Find ("noDataLabel").gameObject.SetActive (true);
		}
	}



	public override void onClickRender ()
	{
		base.onClickRender ();
		SoundManager.playSound (SoundManager.instance.btnClick);
		if (this._isForLoad) {
			Debug.Log ("load data " + slotDex);
			// Clicking an empty slot in load mode does nothing.
			if (data is LeagueStatusVO) {
				//直接读入数据，没有确认框
				confirmLoad ();
			}
		} else {
			if (CookieForLeague.haveDataInSlot (slotDex)) {
				Alert.create (LM.getText ("saveAlert"), confirmSave, null, true);
			} else {
				confirmSave ();
			}
		}
	}

	private void confirmSave ()
	{
		this.GetComponentInParent<ChooseDataSlotView> ().onSave (slotDex);
		// After saving, the row takes the current league data as its own and redraws.
		data = CookieForLeague.currentLeagueData;
		this.refreshView ();
	}

	private void confirmLoad ()
	{
		this.GetComponentInParent<ChooseDataSlotView> ().onLoad (slotDex);
	}

	protected override void onMouseDown ()
	{
		this.GetComponent<Image> ().color = new Color (0f, 0.6627451f, 0.41568628f, 1);
	}

	protected override void onMouseUp ()
	{
		this.GetComponent<Image> ().color = color;
	}
}
