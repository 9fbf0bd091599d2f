/*
 * Facebook SDK wrapper that keeps scores in the Graph API itself. It posts the player's score to
 * /me/scores, reads it back, and reads the app's score list for friends. Each public entry point
 * stores its follow-up step in action and calls loginToFB with either the read permission list or
 * the publish permission list. AuthCallback then hands off to onLogined, which runs and clears
 * action. Results and failures go out through public handler lists, copied before each call, and
 * the class keeps its own single persistent instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FBManager1 : MonoBehaviour {	
	
	private const string appURL =  "https://fb.me/YOUR_APP_LINK_ID";
	private const string appShareImage = "http://i.imgur.com/zkYlB.jpg";
	private const string appInviteImage = "http://i.imgur.com/zkYlB.jpg";
	private const string appid = "YOUR_FACEBOOK_APP_ID";
	
	private const string shareTitle = "title";
	private const string shareDesc = "desc";
	
	private static FBManager1 _instance;	

	/// <summary>
	/// Step run by onLogined after a successful login. A new request made before login finishes
	/// replaces it.
	/// </summary>
	private System.Action action;
	private int _score;
		
	public List<Action> onSetScoreHandler = new List<Action>();
	public List<Action<int>> onGetMyScoreHandler = new List<Action<int>>();
	public List<Action<List<FBScoreVO>>> onGetFriendsScoreHandler = new List<Action<List<FBScoreVO>>>();
	public List<Action> onGetFriendsScoreFailHandler = new List<Action>();
	
	
	private List<string> perms1 = new List<string>() {"public_profile","user_friends","email"};
	/// <summary>
	/// Publish permission, needed only for posting a score.
	/// </summary>
	private List<string> perms2 = new List<string>() {"publish_actions"};
		
	public static FBManager1 instance {
		get {
			return _instance;
		}
	}
	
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
		
		// All four handler lists are replaced with empty ones, so delegates added before Awake are
		// dropped.
		onSetScoreHandler = new List<Action>();
		onGetMyScoreHandler = new List<Action<int>>();
		onGetFriendsScoreHandler = new List<Action<List<FBScoreVO>>>();
		
		onGetFriendsScoreFailHandler = new List<Action>();	
	}
	
	private void InitCallback()
	{
	    if (Facebook.Unity.FB.IsInitialized) 
		{
	        // Signal an app activation App Event
	        Facebook.Unity.FB.ActivateApp();
	        showDebug ("FB INITED");
	    } 
		else 
		{
	        showDebug ("Failed to Initialize the Facebook SDK");
	    }
	}
	
	private void OnHideUnity(bool isGameShown) {
	}
	
	
	
	/// <summary>
	/// Permissions are compared by reference: only the perms1 list object itself picks read login,
	/// and any other list, even one with equal entries, uses publish login. There is no
	/// already-logged-in shortcut, so every request goes through a login call.
	/// </summary>
	private void loginToFB(List<string> perms)
	{
		if(!Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.Init(null, null);
			showDebug ("FB not inited");
			return;
		}

		
		if(perms == perms1)
		{
			Facebook.Unity.FB.LogInWithReadPermissions(perms, AuthCallback);
		}
		else
		{
			Facebook.Unity.FB.LogInWithPublishPermissions(perms, AuthCallback);
		}	
		showDebug ("try to login");
	}
	
	/// <summary>
	/// If login fails, the stored action is neither run nor cleared.
	/// </summary>
	private void AuthCallback(Facebook.Unity.ILoginResult result)
	{
		if (Facebook.Unity.FB.IsLoggedIn) 
		{
	        var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
			showDebug (aToken.UserId );
			foreach(string perm in aToken.Permissions)
			{
				showDebug (perm );
			}
								
			onLogined();
	    } 
		else 
		{
			showDebug ("User cancelled login");
	    }
	}
	
	/// <summary>
	/// Runs the pending step once and clears it, so a repeated login does not repeat the request.
	/// </summary>
	private void onLogined()
	{
		showDebug("On FB Logined " + action);
		
		if(action != null)
			action();
		action = null;	
	}
	
	
	/// <summary>
	/// FBs the share.
	/// </summary>
	public void FBShare()
	{
		action = share;
		loginToFB(perms1);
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
	
	/// <summary>
	/// The invite uses the same app link as the share.
	/// </summary>
	private void invite()
	{
		showDebug ("try to invite friends");
		Facebook.Unity.FB.Mobile.AppInvite(
            new Uri(appURL),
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
		action = setScore;
		loginToFB(perms2);
	}
	
	/// <summary>
	/// Sends the score as a string form field named score in a POST to /me/scores.
	/// </summary>
	private void setScore()
	{		
		showDebug ("try to set score "+_score);
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("score", _score.ToString());
		
		Facebook.Unity.FB.API ("/me/scores", Facebook.Unity.HttpMethod.POST, setScoreCallback, data);
	}
	
	/// <summary>
	/// Handlers are called only on success and take no arguments. An error or cancel notifies no
	/// one.
	/// </summary>
	private void setScoreCallback(Facebook.Unity.IGraphResult result)
	{		
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) 
		{
			showDebug ("set score Error: " + result.Error);
		} 
		else 
		{
			showDebug ("set score sucess: " + result.RawResult);

			var handlerArr = new List<Action>();
	    	onSetScoreHandler.ForEach(p => handlerArr.Add(p));
	    	for (int i = 0; i < handlerArr.Count; i++) 
			{
	        	handlerArr[i]( );
	    	}	
		}
	}	
	
	
	/// <summary>
	/// FBs the get my score.
	/// </summary>
	public void FBGetMyScore()
	{
		action = getMyScore;
		loginToFB(perms1);
	}	
	
	private void getMyScore()
	{		
		showDebug ("try to get my score ");
		Facebook.Unity.FB.API ("/me/scores", Facebook.Unity.HttpMethod.GET, getMyScoreCallback);
	}
	
	/// <summary>
	/// maxScore starts at 0, so an error, a cancel or an empty data list still reports 0 to every
	/// handler.
	/// </summary>
	private void getMyScoreCallback(Facebook.Unity.IGraphResult result)
	{	
		int maxScore = 0;
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) 
		{
			showDebug ("get my score  Error: " + result.Error);
		} 
		else 
		{
			showDebug ("get my score result: " + result.RawResult);
			
			string data = result.RawResult;
			var dict  = MiniJSON.Json.Deserialize (data) as IDictionary;									
			var scores = (List<object>)dict["data"];
			
			// The highest entry is kept.
			foreach(IDictionary sDic in scores)
			{
				// Example: data holding scores 40 and 75 gives 75. ToString before int.Parse
				// accepts the value whether the JSON stores it as a number or as a string.
				maxScore = Mathf.Max(maxScore, int.Parse(sDic["score"].ToString()));				
			}
			
			showDebug ("get my score: " + maxScore);
		}
			
		showDebug ("old score is "+maxScore+"    new score is "+_score);
		
		var handlerArr = new List<Action<int>>();
    	onGetMyScoreHandler.ForEach(p => handlerArr.Add(p));
    	for (int i = 0; i < handlerArr.Count; i++) 
		{
        	handlerArr[i]( maxScore );
    	}	
	}
	
	
	/// <summary>
	/// FBs the get friends score.
	/// </summary>
	public void FBGetFriendsScore()
	{
		action = getFriendsScore;
		loginToFB(perms1);
	}
	
	/// <summary>
	/// Reads the score list of the whole app, addressed by appid.
	/// </summary>
	private void getFriendsScore()
	{		
		showDebug ("try to get friends score ");
		Facebook.Unity.FB.API ("/" + appid +"/scores", Facebook.Unity.HttpMethod.GET, getFriendsScoreCallback);
	}
	
	/// <summary>
	/// An error or cancel calls the fail handlers with no arguments. Otherwise every entry becomes
	/// an FBScoreVO with score, user id and user name.
	/// </summary>
	private void getFriendsScoreCallback(Facebook.Unity.IGraphResult result)
	{		
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) 
		{
			showDebug ("get friends score  Error: " + result.Error);
			
			var failhandlerArr = new List<Action>();
	    	onGetFriendsScoreFailHandler.ForEach(p => failhandlerArr.Add(p));
	    	for (int i = 0; i < failhandlerArr.Count; i++) 
			{
	        	failhandlerArr[i]();
	    	}	
			
		} 
		else 
		{
			showDebug("get friends score result: " + result.RawResult);
			
			string data = result.RawResult;
			var dict  = MiniJSON.Json.Deserialize(data) as IDictionary;									
			var scores = (List<object>)dict["data"];
			
			List<FBScoreVO> friendScores = new List<FBScoreVO>();
			
			foreach(IDictionary sDic in scores)
			{
				FBScoreVO vo = new FBScoreVO();
				vo.score = int.Parse(sDic["score"].ToString());
				IDictionary uDic = (IDictionary)sDic["user"]; 
				vo.id = uDic["id"].ToString();
				vo.name = uDic["name"].ToString();
				friendScores.Add(vo);
			}
			
			var handlerArr = new List<Action<List<FBScoreVO>>>();
	    	onGetFriendsScoreHandler.ForEach(p => handlerArr.Add(p));
	    	for (int i = 0; i < handlerArr.Count; i++) 
			{
	        	// Every handler receives the same list instance.
	        	handlerArr[i]( friendScores );
	    	}	
		}
	}
	
	/// <summary>
	/// Empty Unity message; the singleton field is not cleared on destroy.
	/// </summary>
	void OnDestroy()
	{
	}
	private void showDebug(string msg)
	{
		Debug.Log(msg);
	}
}
