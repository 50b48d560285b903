/*
 * Exposes a public isCanPush flag that starts false, alongside notification methods that return
 * without acting, so callers may invoke them in any order.
 */
using System;

namespace Pine.Unity
{
    public class PushLocalNotification
    {
        /// <summary>
        /// Public and writable by any caller; no method in this class reads it.
        /// </summary>
        public bool isCanPush;

        public PushLocalNotification()
        {
            // Same as the bool default, so only a caller can make it true.
            isCanPush = false;
        }

        public void EnableLocalNotification()
        {
        }

        /// <summary>
        /// clearRemoteNotification
        /// </summary>
        public void ClearRemoteNotifications()
        {
        }

        /// <summary>
        /// unregisterForRemoteNotifications
        /// </summary>
        public void UnregisterForRemoteNotifications()
        {
        }

        /// <summary>
        /// ClearAllScheduleLocalNotification
        /// </summary>
        public void ClearAllScheduleLocalNotification()
        {
        }

        /// <summary>
        /// AddNotification
        /// </summary>
        /// <param name="timeSpan">Time span.</param>
        public void AddNotification(string body, TimeSpan timeSpan)
        {
            // Neither body nor timeSpan is read.
            return;
        }

    }
}
