using UnityEngine;

/// <summary>
/// The quest types and the texts and progress shown for a quest.
/// </summary>
public class QuestHudManager
{
    /// <summary>
    /// In the order of the quest type sheet.
    /// </summary>
    public enum enumTypeQuest
    {
        survice_01 = 0,
        coin_02,
        jump_03,
        level_04,
        play_05,
        trophy_06
    }

    public static enumTypeQuest GetTypeQuest(string quest_id)
    {
        return (enumTypeQuest)System.Enum.Parse(typeof(enumTypeQuest), quest_id);
    }

    public static string GetTimeString(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// The saved progress on this quest type, in percent of the target value.
    /// </summary>
    public static float GetPercentComplete(enumTypeQuest type, int value)
    {
        return Mathf.Min(100f, SaveGame._this.dataSaveDetail.questValue[(int)type] * 100f / value);
    }
}
