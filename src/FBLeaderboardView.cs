/*
 * Shows a paged leaderboard of scores, twenty rows per page, along with the player's own score and
 * rank. Start looks up the pager controls, subscribes to FBManager's rank callback, animates the
 * panels in and requests the first page. onNext and onPrev move _offset and call retriveData,
 * which disables both buttons until onGetFriendScore replies; that callback trims the extra row,
 * sorts by score, numbers the rows from _offset+1 and hands them to the list. mainMenu sets
 * _destroyed, plays exit tweens and destroys the object after a clamped delay, and OnDestroy
 * unsubscribes and fires closeCallBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FBLeaderboardView : MonoBehaviour {
	/// <summary>
	/// Page size; retriveData asks for one row more than this, so a longer reply means a next page
	/// exists.
	/// </summary>
	const int _num = 20;

	/// <summary>
	/// These public references are overwritten in Start by lookups under pagePanel.
	/// </summary>
	public Button _nextBtn;
	public Button _prevBtn;

	Text _pagTxt;

	public Action closeCallBack;
	public TextAsset ta;

	FBManager _fb;

	/// <summary>
	/// Index of the first row on the current page; it stays a multiple of _num and onPrev never
	/// lets it go below zero.
	/// </summary>
	int _offset;
	/// <summary>
	/// Set by mainMenu and OnDestroy so that a score reply arriving after closing is ignored.
	/// </summary>
	bool _destroyed;

	/// <summary>
	/// Instantiates the prefab from Resources and stores the callback that OnDestroy invokes.
	/// </summary>
	public static FBLeaderboardView create(Action closeCallBack){
		GameObject res = Resources.Load<GameObject> ("ui/FBLeaderboardView");
		GameObject go = Instantiate (res);

		FBLeaderboardView ui = go.GetComponent<FBLeaderboardView> ();
		ui.closeCallBack = closeCallBack;

		return ui;
	}

	public void onNext(){
		// There is no upper bound here; refreshBtns only enables the next button when the last
		// reply held more than _num rows.
		_offset += _num;
		retriveData ();

		SoundManager.playSound (SoundManager.instance.btnClick, 0, 1, 1);

	}

	public void onPrev(){
		_offset -= _num;
		// Clamps to zero, so pressing previous on the first page just reloads page one.
		if (_offset <= 0) {
			_offset = 0;
		}
		retriveData ();
		SoundManager.playSound (SoundManager.instance.btnClick, 0, 1, 1);
	}

	void retriveData(){
		// Plays exit tweens on the current rows before the reply replaces them.
		hideAllRenders ();
		showInfo ("LOADING...");
		App42Manager.instance.getTopScores(onGetFriendScore,_offset,21);//多取一个来判断是否可以下一页
		// Both buttons stay disabled until onGetFriendScore calls refreshBtns, so no second page
		// request can be sent while one is pending.
		_prevBtn.interactable = false;
		_nextBtn.interactable = false;
	}

	void Start () {
		// The rank request is made only when FBManager exists; _fb is kept so OnDestroy can
		// unsubscribe from the same instance.
		_fb = FBManager.instance;
		if (_fb != null) {
			FBManager.instance.onGetMyRankHandler.Add (onGetMyRank);
			FBManager.instance.FBGetMyRank ();
		}

		_nextBtn = this.GetTButton ("pagePanel/nextBtn");
		_prevBtn = this.GetTButton ("pagePanel/preBtn");

		_pagTxt = this.GetTText ("pagePanel/Image/Text");

		_prevBtn.interactable = false;
		_nextBtn.interactable = false;

		showBtns ();

		retriveData ();

		// Hides the ad banner while the leaderboard is open.
		if(ADManager.instance != null){
			ADManager.instance.bannerVisible = false;
		}
	}

	/// <summary>
	/// A rank of -1 means no score is known for the player, so the loading label is replaced with a
	/// prompt to upload; otherwise the score and rank labels are shown and the loading label is
	/// hidden.
	/// </summary>
	void onGetMyRank(int score,int rank){
		if (rank == -1) {
            this.GetTText("myRank/loading").text = LM.getText("goUploadScore");
		} else {

            this.GetTText("myRank/scoreTxt").gameObject.SetActive(true);
            this.GetTText("myRank/rankTxt").gameObject.SetActive(true);
            this.GetTText("myRank/scoreTxt").text = LM.getText("score_", score);
            this.GetTText("myRank/rankTxt").text = LM.getText("rank_", rank);
            transform.Find ("myRank/loading").gameObject.SetActive (false);
		}
	}

	void onGetFriendScore(List<FBScoreVO> res){

		if (_destroyed) {
			return;
		}

		// A null list means the request failed, so only the failure text is shown.
		if(res == null){
			transform.Find ("infoTxt").GetComponent<Text> ().text = LM.getText ("loadDataFail");
			return;
		}

		// Buttons are refreshed from the untrimmed list, because a length of _num+1 is what
		// signals a next page.
		refreshBtns (res);
		// Drops the extra probe row, so 21 rows become 20.
		if (res.Count > _num) {
			res.RemoveAt (res.Count - 1);
		}
		// Sorts by score, highest first; equal scores compare as 0.
		res.Sort (delegate(FBScoreVO p1, FBScoreVO p2) {
			if(p1.score > p2.score){
				return -1;
			}
			if(p1.score < p2.score){
				return 1;
			}
			return 0;
		});
		// Rank numbers are page-relative plus _offset: with _offset 40 the rows are numbered 41,
		// 42 and so on.
		int order = 1;
		res.ForEach (delegate(FBScoreVO p) {
			p.order = order++;
			p.order += _offset;
		});
		transform.Find ("mask/list").GetComponent<SimpleVList> ().dataProvider = DataProviderUtil.getDataProvier (res);
		if (res.Count > 0) {
			transform.Find ("infoTxt").GetComponent<Text> ().enabled = false;
			SoundManager.playSound (SoundManager.instance.slide, 0, 1, 1);
		} else {
			// An empty first page means nobody has scores yet; an empty later page means the list
			// ran out.
			if(_offset == 0){
				showInfo ("Leaderboard is empty,invite more friends to play!");
			}else{
				showInfo ("No more data.");
			}
			
		}
		// The page label is one-based: _offset 0 gives 1, and _offset 40 gives 40/20+1 = 3.
		_pagTxt.text = ((int)Mathf.Ceil (_offset * 1f / _num) + 1).ToString();
	}

	/// <summary>
	/// The previous button is only switched on here, never off; retriveData has already disabled it
	/// before each request, so it stays off on page one.
	/// </summary>
	void refreshBtns(List<FBScoreVO> res){
		if (res.Count > _num) {
			_nextBtn.interactable = true;
		} else {
			_nextBtn.interactable = false;
		}
		if (_offset > 0) {
			_prevBtn.interactable = true;
		}
	}

	void showInfo(string str){
		transform.Find ("infoTxt").GetComponent<Text> ().enabled = true;
		transform.Find ("infoTxt").GetComponent<Text> ().text = str;
	}

	/// <summary>
	/// Closes the view: it disables the GraphicRaycaster to block further input, plays the row and
	/// panel exit tweens, then destroys the object after a delay.
	/// </summary>
	public void mainMenu(){
		_destroyed = true;
		FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect> ();
		hideAllRenders ();
		GetComponent<GraphicRaycaster> ().enabled = false;

		hideBtns ();

		// The delay is 0.4 s per row, clamped to 0.39–1.5 s: 2 rows give 0.8 s, 10 rows give 4 s
		// clamped to 1.5 s, and no rows give 0.39 s.
		float delay = 0.4f*arr.Length;
		if(delay > 1.5f){
			delay = 1.5f;
		}
		if(delay < 0.39f){
			delay = 0.39f;
		}

		DelayCall.call (delegate {
			Destroy (gameObject);
		}, delay);
	}

	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// mainMenu disables the raycaster, so this check keeps Escape from starting a second
			// close.
			if (GetComponent<GraphicRaycaster> ().enabled) {
				mainMenu ();
			}
		}
	}

	/// <summary>
	/// Scrolls the list back to the top and plays each row's staggered exit tween.
	/// </summary>
	void hideAllRenders(){
		transform.Find ("mask/list").GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect> ();
		foreach (FBSocreRenderEffect r in arr) {
			r.hide ();
		}
	}

	/// <summary>
	/// Each of the three panels starts 200 units from its resting spot (btns and pagePanel below,
	/// myRank above) and fully transparent, then tweens back into place and to full opacity over
	/// 0.5 s.
	/// </summary>
	void showBtns(){
		Vector2 pos = transform.Find ("btns").GetComponent<RectTransform> ().anchoredPosition;
		transform.Find ("btns").GetComponent<RectTransform> ().anchoredPosition = pos - new Vector2 (0, 200);
		transform.Find ("btns").GetComponent<RectTransform> ().DOAnchorPos (pos,0.5f);
		transform.Find ("btns").GetComponent<CanvasGroup> ().alpha = 0;
		transform.Find ("btns").GetComponent<CanvasGroup> ().DOFade (1, 0.5f);

		pos = transform.Find ("myRank").GetComponent<RectTransform> ().anchoredPosition;
		transform.Find ("myRank").GetComponent<RectTransform> ().anchoredPosition = pos + new Vector2 (0, 200);
		transform.Find ("myRank").GetComponent<RectTransform> ().DOAnchorPos (pos,0.5f);
		transform.Find ("myRank").GetComponent<CanvasGroup> ().alpha = 0;
		transform.Find ("myRank").GetComponent<CanvasGroup> ().DOFade (1, 0.5f);

		pos = transform.Find ("pagePanel").GetComponent<RectTransform> ().anchoredPosition;
		transform.Find ("pagePanel").GetComponent<RectTransform> ().anchoredPosition = pos - new Vector2 (0, 200);
		transform.Find ("pagePanel").GetComponent<RectTransform> ().DOAnchorPos (pos,0.5f);
		transform.Find ("pagePanel").GetComponent<CanvasGroup> ().alpha = 0;
		transform.Find ("pagePanel").GetComponent<CanvasGroup> ().DOFade (1, 0.5f).SetDelay(0);
	}

	/// <summary>
	/// Moves the panels 200 units outward from their current spots over 0.8 s while fading them
	/// out, the reverse of showBtns.
	/// </summary>
	void hideBtns(){
		transform.Find ("btns").GetComponent<RectTransform> ().DOAnchorPos (transform.Find ("btns").GetComponent<RectTransform> ().anchoredPosition - new Vector2 (0, 200),0.8f);
		transform.Find ("btns").GetComponent<CanvasGroup> ().DOFade (0, 0.8f);

		transform.Find ("myRank").GetComponent<RectTransform> ().DOAnchorPos (transform.Find ("myRank").GetComponent<RectTransform> ().anchoredPosition + new Vector2 (0, 200),0.8f);
		transform.Find ("myRank").GetComponent<CanvasGroup> ().DOFade (0, 0.8f);

		transform.Find ("pagePanel").GetComponent<RectTransform> ().DOAnchorPos (transform.Find ("pagePanel").GetComponent<RectTransform> ().anchoredPosition - new Vector2 (0, 200),0.8f);
		transform.Find ("pagePanel").GetComponent<CanvasGroup> ().DOFade (0, 0.5f);
	}




	public void inviteFriends(){
		FBManager.instance.FBInvite ();
	}

	/// <summary>
	/// Removes the handler only if it is still in the list, and clears closeCallBack after calling
	/// it so it runs at most once from here.
	/// </summary>
	void OnDestroy(){
		if (_fb != null) {
			if(_fb.onGetMyRankHandler.IndexOf(onGetMyRank) != -1){
				FBManager.instance.onGetMyRankHandler.Remove (onGetMyRank);
			}
		}

		_destroyed = true;
		if(closeCallBack != null){
			closeCallBack ();
		}
		closeCallBack = null;
	}
}
