// Stand-in for the Android local-notification plug-in (Assets.SimpleAndroidNotifications), a device service:
// prints what is scheduled and cancelled to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }
	public static class NotificationManager
	{
		static int nextId = 1;
		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon icon = NotificationIcon.Bell)
		{
			Debug.Log("notification in " + delay + ": " + title + " - " + message);
			return nextId++;
		}
		public static void CancelAll() => Debug.Log("notifications cancelled");
		public static void Cancel(int id) { }
	}
}
