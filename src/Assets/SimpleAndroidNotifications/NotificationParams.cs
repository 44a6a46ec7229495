/*
 * Settings for one notification: sound, vibration and light default to on, while the delay, icons
 * and texts start as empty or zero values.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }
}
