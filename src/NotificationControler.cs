/*
 * Schedules two Android reminder notifications when the app pauses and cancels pending ones on
 * start and resume. One instance survives scene loads; later copies destroy their GameObject, and
 * other platforms disable the component. Reminder text uses the player name from the last used
 * league's data, or a generic text when no league name is stored.
 */
using System;
using UnityEngine;

public class NotificationControler : MonoBehaviour
{
	/// <summary>
	/// Set by the first Android Start; later copies find it non-null and destroy themselves.
	/// </summary>
	private static NotificationControler instance;

	private void Start()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			base.enabled = false;
		}
		else if (instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			instance = this;
		}
	}

	private void OnApplicationPause(bool isPause)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if (isPause)
		{
			// Three days, 259200 seconds; the second reminder fires at twice this, six days after
			// the pause.
			var idle1Seconds = 3 * 24 * 60 * 60;
			if (!string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName))
			{
				LeagueStatusVO data = CookieForLeague.getLeagueData(CookieForLeague.lastUsedLeagueName);
				// When a name is stored but no data comes back, no reminder is scheduled.
				if (data != null)
				{
					Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds((double)idle1Seconds), LM.getText("gameName"), LM.getText("notification2", data.myPlayerName), new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Star);
					Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds((double)(idle1Seconds * 2)), LM.getText("gameName"), LM.getText("notification2", data.myPlayerName), new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Star);
				}
			}
			else
			{
				Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds((double)idle1Seconds), LM.getText("gameName"), LM.getText("notification1"), new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Star);
				Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds((double)(idle1Seconds * 2)), LM.getText("gameName"), LM.getText("notification1"), new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Star);
			}
		}
		else
		{
			Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
		}
	}
}
