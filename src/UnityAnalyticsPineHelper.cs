/*
 * Sends the Unity Analytics custom event user_skip_quest with the challenge number and quest id as
 * its two parameters.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// The game's analytics events.
/// </summary>
public class UnityAnalyticsPineHelper
{
    public static void ANALYTIC_ANDROID_USER_SKIP_QUEST(int challenge, string quest_id)
    {
        Analytics.CustomEvent("user_skip_quest", new Dictionary<string, object> { { "challenge", challenge }, { "quest_id", quest_id } });
    }
}
