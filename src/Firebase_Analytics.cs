using Firebase.Analytics;

/// <summary>
/// The game's Firebase events.
/// </summary>
public class Firebase_Analytics
{
    public static void Analytics_Video_Recorded()
    {
        FirebaseAnalytics.LogEvent("video_recorded");
    }
}
