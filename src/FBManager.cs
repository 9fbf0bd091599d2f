/*
 * Wraps the Facebook SDK in one persistent object that logs the player in, shares a store link,
 * sends app invites, and saves and ranks scores through App42Manager. Public entry points such as
 * FBShare, FBSetScore and FBGetMyRank store their next step in the action field and then call
 * loginToFB. After login, onLogined looks up the player's id and name through the Graph API and
 * caches them in _myInfo, and then action is run and cleared. Results reach callers through the
 * public handler lists, each copied before its delegates are called. In the editor, score and rank
 * calls skip login and use a fixed local user.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FBManager : MonoBehaviour {	
	
	/// <summary>
	/// Name and id given to the player in the editor, where FBSetScore and FBGetMyRank build
	/// _myInfo without logging in.
	/// </summary>
	private const string fakePlayerName = "Shadow Kicker";
	private const string fakePlayerID = "Shadow Kicker";

	private const string appLinkURL =  "https://fb.me/YOUR_APP_LINK_ID";
	private const string appShareImage = "http://i.imgur.com/RjmQaEY.png?1";
	private const string appInviteImage = "http://i.imgur.com/RjmQaEY.png?1";
	private const string appid = "YOUR_FACEBOOK_APP_ID";
	
	public string shareTitle = "title";
	public string shareDesc = "desc";
	
	private static FBManager _instance;	

	/// <summary>
	/// Step to run once login and the user lookup finish. It is set by the public entry points and
	/// run and cleared in getMyInfo or getMyInfoCallback, so a second request made before
	/// completion replaces the first.
	/// </summary>
	private System.Action action;
	private int _score;
	/// <summary>
	/// Cached player id and name. Null means getMyInfo must query /me, and AuthCallback clears it
	/// on each new login.
	/// </summary>
	private FBUserInfoVO _myInfo;
		
	/// <summary>
	/// Subscribers receive results through these lists and add or remove their own delegates.
	/// </summary>
	public List<Action<bool>> onSetScoreHandler = new List<Action<bool>>();
	public List<Action<int,int>> onGetMyRankHandler = new List<Action<int,int>>();
	public List<Action<FBUserInfoVO>> onGetMyInfoHandler = new List<Action<FBUserInfoVO>>();	
	public List<Action<List<FBUserInfoVO>>> onGetFriendsInfoHandler = new List<Action<List<FBUserInfoVO>>>();
	
	/// <summary>
	/// Read permissions requested by the login dialog.
	/// </summary>
	private List<string> perms1 = new List<string>() {"public_profile","user_friends","email"};
	
	
	/// <summary>
	/// Store page used as the shared link: Android gets one address and every other platform gets
	/// the other.
	/// </summary>
	private string appURL
	{
		get 
		{
			if(Application.platform == RuntimePlatform.Android)
				return  "https://play.google.com/store/apps/details?id=com.welvatix.sap";
			return "https://itunes.apple.com/us/app/soccer-top-scorer/idYOUR_APP_STORE_ID";
		}
	}
	
	public static FBManager instance {
		get {
			return _instance;
		}
	}
	
	/// <summary>
	/// Keeps the first instance as the singleton and destroys the game object of any later copy,
	/// then keeps the object across scene loads. It also starts SDK initialisation, or only
	/// activates the app if the SDK is already initialised.
	/// </summary>
	private void Awake() {
		if (_instance != null) {
			Destroy(gameObject);
	        return;
	    } else {
	        _instance = this;
	    }
		
		DontDestroyOnLoad(gameObject);

		showDebug("...");
		
		if(!Facebook.Unity.FB.IsInitialized)
	        Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
	    else
	        Facebook.Unity.FB.ActivateApp();
		
		// Replaces the set-score and my-info lists with new empty ones, so delegates placed in
		// them before Awake are dropped.
		onSetScoreHandler = new List<Action<bool>>();
		onGetMyInfoHandler = new List<Action<FBUserInfoVO>>();
	}
	
	private void InitCallback()
	{
	    if (Facebook.Unity.FB.IsInitialized) 
		{
	        Facebook.Unity.FB.ActivateApp();
	        showDebug ("FB INITED");
	    } 
		else 
		{
	        showDebug ("Failed to Initialize the Facebook SDK");
	    }
	}
	
	private void OnHideUnity(bool isGameShown)
	{
	}
	
	
	
	/// <summary>
	/// If the SDK is not ready, this only starts initialisation and returns, so the stored action
	/// stays pending until a later call gets through login. When already logged in it skips the
	/// dialog and goes straight to onLogined.
	/// </summary>
	private void loginToFB()
	{
		if(!Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.Init(null, null);
			showDebug ("FB not inited");
			return;
		}
		
		if (!Facebook.Unity.FB.IsLoggedIn)
		{ 	
			Facebook.Unity.FB.LogInWithReadPermissions(perms1, AuthCallback);	
		}
		else 
		{	
			onLogined();
		}
		showDebug ("try to login");
	}
	
	/// <summary>
	/// Success is judged from FB.IsLoggedIn, not from the result object. The user id and each
	/// granted permission are logged.
	/// </summary>
	private void AuthCallback(Facebook.Unity.ILoginResult result)
	{
		if (Facebook.Unity.FB.IsLoggedIn) 
		{
	        var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
			showDebug (aToken.UserId);
			foreach(string perm in aToken.Permissions)
			{
				showDebug (perm);
			}
			
			// Forces getMyInfo to query /me for the account that just logged in, instead of
			// reusing a cached user.
			_myInfo = null;
			
			onLogined();
	    } 
		else 
		{
			showDebug ("User cancelled login");
	    }
	}
	
	private void onLogined()
	{
		showDebug("On FB Logined " + action);
		getMyInfo();		
	}
	
	
	/// <summary>
	/// FBs the share.
	/// </summary>
	public void FBShare(string title, string desc)
	{
		shareTitle = title;
		shareDesc = desc;
		action = share;
		loginToFB();
	}
	
	private void share()
	{
		Facebook.Unity.FB.ShareLink(
            new Uri(appURL),
            shareTitle,
            shareDesc,
            new Uri(appShareImage),
            ShareCallback
        );
	}
	
	/// <summary>
	/// A cancelled share and a share with an error are both logged as an error. A post id is logged
	/// only when the result carries one.
	/// </summary>
	private void ShareCallback(Facebook.Unity.IShareResult result) {
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
		{
            showDebug("ShareLink Error: "+result.Error);
        } 
		else if (!String.IsNullOrEmpty(result.PostId)) 
		{
			showDebug("POSTID: " + result.PostId);
        } else {
            showDebug("ShareLink success!");
        }
    }
	
	/// <summary>
	/// FBs the invite.
	/// </summary>
	public void FBInvite()
	{
		invite();
	}
	
	private void invite()
	{
		showDebug ("try to invite friends");
		Facebook.Unity.FB.Mobile.AppInvite(
            new Uri(appLinkURL),
            new Uri(appInviteImage),
            AppInviteCallback
        );
	}
	
	private void AppInviteCallback(Facebook.Unity.IAppInviteResult result)
	{
		showDebug ("invite result: "+result.RawResult);
	}
	
	
	/// <summary>
	/// FBs the set score.
	/// </summary>
	public void FBSetScore(int score)
	{		
		_score = score;
		if(Application.isEditor)
		{
			_myInfo = new FBUserInfoVO(fakePlayerID, fakePlayerName);
			getMyBestScore();
		}
		else
		{
			action = getMyBestScore;
			loginToFB();	
		}	
	}
	
	private void getMyBestScore()
	{
		App42Manager.instance.getMyBestScore(_myInfo.id, _myInfo.name, onGetMyBestScore);
	}
	
	/// <summary>
	/// Example: stored 120 and new 90 means no save, and setScoreCallback gets the stored list, so
	/// it reports true. Stored 80 and new 90 means a save. A null or empty result also leads to a
	/// save.
	/// </summary>
	private void onGetMyBestScore(List<FBScoreVO> res)
	{
		if(res != null && res.Count > 0)
		{
			if(res[0].score < _score)
			{
				setScore();
			}
			else
			{
				setScoreCallback(res);
			}
		}
		else
		{
			setScore();
		}
	}
	
	private void setScore()
	{
		App42Manager.instance.saveScore(_score, _myInfo.id, _myInfo.name, setScoreCallback);	
	}
	
	private void setScoreCallback(List<FBScoreVO> res)
	{				
		if(res != null && res.Count > 0)
		{
			showDebug (" set score sucess: "+res[0].name + "    "+res[0].id + "     "+res[0].score);
					
			// The handlers are copied before calling, so a handler that subscribes or unsubscribes
			// during the call does not disturb the loop.
			var handlerArr = new List<Action<bool>>();
	    	onSetScoreHandler.ForEach(p => handlerArr.Add(p));
	    	for (int i = 0; i < handlerArr.Count; i++) 
			{
	        	handlerArr[i]( true );
	    	}	
			
			// The FBScore value in PlayerPrefs only rises: it keeps the larger of the stored value
			// and the score in the first result entry.
			if(!PlayerPrefs.HasKey("FBScore") || PlayerPrefs.GetInt("FBScore") < res[0].score)
			{
				PlayerPrefs.SetInt("FBScore" , res[0].score);
			}
		}
		else
		{
			// A null or empty server response reports false to every handler.
			var handlerArr = new List<Action<bool>>();
	    	onSetScoreHandler.ForEach(p => handlerArr.Add(p));
	    	for (int i = 0; i < handlerArr.Count; i++) 
			{
	        	handlerArr[i]( false );
	    	}	
		}
	}
			
	
	/// <summary>
	/// With a cached user, action runs at once. Otherwise /me is queried first and
	/// getMyInfoCallback runs it.
	/// </summary>
	private void getMyInfo()
	{
		showDebug("try to get my info ");
		if(_myInfo == null)
		{
			Facebook.Unity.FB.API("/me", Facebook.Unity.HttpMethod.GET, getMyInfoCallback);
		}
		else
		{
			if(action != null)
				action();
			action = null;	
		}
	}
	
	public FBUserInfoVO myFBInfo
	{
		get
		{
			return _myInfo;
		}
	}
	
	/// <summary>
	/// On error or cancel, action is neither run nor cleared. On success the raw JSON is parsed
	/// with MiniJSON, and its id and name fields are read as strings.
	/// </summary>
	private void getMyInfoCallback(Facebook.Unity.IGraphResult result)
	{
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) 
		{
			showDebug("get my info  Error: " + result.Error);
		} 
		else 
		{
			showDebug("get my info result: " + result.RawResult);
			
			string data = result.RawResult;
			var dict  = MiniJSON.Json.Deserialize(data) as IDictionary;
									
			var id = (string) dict["id"];
			var name = (string) dict["name"];
			
			showDebug("get my info: " + name + "   " + id);
			
			_myInfo = new FBUserInfoVO(id, name);

			if(action != null)
				action();
			action = null;	
		}		
	}
	
	
	/// <summary>
	/// FBs the get my rank.
	/// </summary>
	public void FBGetMyRank()
	{
		showDebug("FBGetMyRank");
		if(Application.isEditor)
		{
			_myInfo = new FBUserInfoVO(fakePlayerID, fakePlayerName);
			getMyRank();
		}
		else
		{
			action = getMyRank;
			loginToFB();
		}
	}
	
	private void getMyRank()
	{	
		showDebug("try to get my rank "+myFBInfo.name+"    "+myFBInfo.id);
		App42Manager.instance.getUserRank(_myInfo.id, _myInfo.name, onGetMyRank);
	}
	
	/// <summary>
	/// Handlers get the score and rank of the first result entry. With no result they get (0, -1),
	/// which marks the player as unranked.
	/// </summary>
	private void onGetMyRank(List<FBScoreVO> res)
	{
		if(res != null && res.Count > 0)
		{
			var handlerArr = new List<Action<int,int>>();
	    	onGetMyRankHandler.ForEach(p => handlerArr.Add(p));
	    	for (int i = 0; i < handlerArr.Count; i++) 
			{
	       		handlerArr[i]( res[0].score, res[0].rank);
	    	}	
		}
		else
		{
			var handlerArr = new List<Action<int,int>>();
	    	onGetMyRankHandler.ForEach(p => handlerArr.Add(p));
	    	for (int i = 0; i < handlerArr.Count; i++) 
			{
	       		handlerArr[i]( 0, -1);
	    	}	
		}
	}
	
	/// <summary>
	/// Every log message in this class goes through here to Debug.Log.
	/// </summary>
	private void showDebug(string msg)
	{
		Debug.Log(msg);
	}
}
