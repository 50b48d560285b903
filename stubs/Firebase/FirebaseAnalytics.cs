// Stand-in for the Firebase Analytics SDK (not its code): an event is logged.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Debug.Log("Firebase " + name); }
    }
}
