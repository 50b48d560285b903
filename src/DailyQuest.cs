using System;

/// <summary>
/// Moves the daily quest track on once its reset time has come: a completed day gives way to the next one, and
/// after day five the track starts again; a day not completed starts again. The new day resets at the next
/// midnight.
/// </summary>
public class DailyQuest
{
    public void ConfigValue()
    {
        SaveGame.DailyQuest dailyQuest = SaveGame._this.dataSaveDetail.dailyQuest;
        if (DateTime.Now < dailyQuest.TimeToReset)
            return;
        if (dailyQuest.QuestState == SaveGame.enumQuestState.Complete)
            dailyQuest.CurrentIndex = dailyQuest.CurrentIndex < 4 ? dailyQuest.CurrentIndex + 1 : 0;
        dailyQuest.QuestState = SaveGame.enumQuestState.InProgress;
        dailyQuest.TimeToReset = DateTime.Today.AddDays(1);
        SaveGame._this.DataSave();
    }
}
