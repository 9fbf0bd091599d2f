// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that is not rebuilt: it initialises; a login signs in
// one local user (id and name from FB.LocalUserName, the host's --user); "/me" answers that user; share and invite
// answer as done with a new id; other graph calls answer with an error. Also the SDK's example base classes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public interface IResult { string Error { get; } bool Cancelled { get; } string RawResult { get; } }
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public interface IGraphResult : IResult { }
	public interface IShareResult : IResult { string PostId { get; } }
	public interface IAppInviteResult : IResult { }
	public interface IAccessTokenRefreshResult : IResult { }
	public interface IAppLinkResult : IResult { }
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult, IAccessTokenRefreshResult, IAppLinkResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public AccessToken AccessToken => AccessToken.CurrentAccessToken;
		public string PostId { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	/// <summary>
	/// Always false here, whereas the SDK reports true on Android and iOS builds.
	/// </summary>
	public static class Constants { public static bool IsMobile => false; }

	public static class FB
	{
		/// <summary>Stand-in only: the local user a login signs in (the host's --user NAME).</summary>
		public static string LocalUserName = "Player";
		static int nextId = 1000;
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
		public static string AppId => "local-app";
		static string UserId => "local_" + LocalUserName.Replace(' ', '_');

		/// <summary>
		/// Initialisation finishes and onInit runs before Init returns; onHide, which the SDK calls
		/// when its own dialogs cover the game, is never called here.
		/// </summary>
		public static void Init(InitDelegate onInit = null, HideUnityDelegate onHide = null) { IsInitialized = true; onInit?.Invoke(); }
		public static void ActivateApp() { }
		public static void LogInWithReadPermissions(IEnumerable<string> perms = null, FacebookDelegate<ILoginResult> cb = null) => LogIn(perms, cb);
		public static void LogInWithPublishPermissions(IEnumerable<string> perms = null, FacebookDelegate<ILoginResult> cb = null) => LogIn(perms, cb);
		static void LogIn(IEnumerable<string> perms, FacebookDelegate<ILoginResult> cb)
		{
			AccessToken.CurrentAccessToken = new AccessToken { UserId = UserId, Permissions = perms?.ToList() ?? new List<string>() };
			// No login dialog appears and the user can neither cancel nor decline: every requested
			// permission is granted as given.
			cb?.Invoke(new Result { RawResult = "{\"user_id\":\"" + UserId + "\"}" });
		}
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null) =>
			callback?.Invoke(new Result { PostId = (nextId++).ToString(), RawResult = "{\"postId\":\"" + nextId + "\"}" });
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			if (query.StartsWith("/me") && !query.StartsWith("/me/") && IsLoggedIn)
				callback?.Invoke(new Result { RawResult = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> { ["id"] = UserId, ["name"] = LocalUserName }) });
			else callback?.Invoke(new Result { Error = "graph call " + query + " is not available", RawResult = "{}" });
		}
		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) => callback?.Invoke(new Result { RawResult = "{}" });
		/// <summary>
		/// Only the event name reaches the log; value and parameters are dropped, where the SDK
		/// sends all of them to Facebook's app events.
		/// </summary>
		public static void LogAppEvent(string name, float? value = null, Dictionary<string, object> parameters = null) => UnityEngine.Debug.Log("FB app event: " + name);

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null) =>
				callback?.Invoke(new Result { RawResult = "{\"didComplete\":true,\"id\":\"" + nextId++ + "\"}" });
			public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null) => callback?.Invoke(new Result { RawResult = "{}" });
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null) => callback?.Invoke(new Result { RawResult = "{}" });
		}
	}
}

namespace Facebook.Unity.Example
{
	/// <summary>Stand-in for the SDK example's console base: a button never shows here.</summary>
	public abstract class ConsoleBase : UnityEngine.MonoBehaviour
	{
		protected string Status { get; set; }
		protected string LastResponse { get; set; }
		protected bool Button(string label) => false;
	}
	public abstract class MenuBase : ConsoleBase
	{
		protected abstract void GetGui();
		protected void HandleResult(IResult result)
		{
			LastResponse = result == null ? "Null Response" : result.Error ?? result.RawResult;
			LogView.AddLog(LastResponse);
		}
	}
	public class LogView : ConsoleBase { public static void AddLog(string log) => UnityEngine.Debug.Log(log); }
}
