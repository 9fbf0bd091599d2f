/*
 * Plain data for one Android notification. Sound, vibration and light start switched on unless the
 * caller turns them off.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public Color SmallIconColor;
        public NotificationIcon SmallIcon;
        public string LargeIcon;

        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
    }
}
