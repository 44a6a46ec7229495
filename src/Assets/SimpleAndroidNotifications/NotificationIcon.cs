/*
 * Icon choices for notifications, numbered implicitly from Bell = 0 to Star = 5.
 */
using UnityEngine;



namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
