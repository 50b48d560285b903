/*
 * Tests for the five-day daily quest track: what each slot shows, how the countdown ticks and
 * rolls over, and what tapping a slot does. StartWith writes the index, state and reset time into
 * the save and starts again, so the HUD builds from them. The displayed countdown follows frame
 * time, 60 frames to a second. Moving on to the next quest only happens once the wall clock,
 * DateTime.Now, passes TimeToReset, which is why one test sleeps.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class DailyTrackTests : Play
{
    static SaveGame.DailyQuest Daily { get { return SaveGame._this.dataSaveDetail.dailyQuest; } }
    static HudDaily[] Slots { get { return HudDailyReward._this.GetComponentsInChildren<HudDaily>(); } }

    void StartWith(int index, SaveGame.enumQuestState state, DateTime reset)
    {
        Start();
        Daily.CurrentIndex = index;
        Daily.QuestState = state;
        Daily.TimeToReset = reset;
        SaveGame._this.DataSave();
        Start();
    }

    [Fact]
    public void TheFiveSlotsShowTodayTheDaysBeforeAndTheRewards()
    {
        // The reset is set one minute past three hours, so the time left still begins 03:00 after
        // startup; the regex accepts any seconds.
        StartWith(2, SaveGame.enumQuestState.NotifyOn, DateTime.Now.AddHours(3).AddMinutes(1));
        Assert.Equal(5, Slots.Length);
        Assert.True(Slots[2].TodayDay.gameObject.activeSelf);
        Assert.Matches(@"^03:00:\d\d$", Slots[2].TimeDay.text);
        // Slots before the current index 2 carry a check mark; today's slot and later slots do
        // not.
        Assert.Equal(new[] { true, true, false, false, false }, Slots.Select(s => s.CheckDay.gameObject.activeSelf));
        Assert.Equal("Day 4", Slots[3].TextDay.text);
        Assert.Equal("Reach level 5", Slots[3].textInfo.text);
        Assert.Equal(new[] { "treasure1", "treasure1", "treasure2", "treasure2", "treasure3" }, Slots.Select(s => s.IconReward.sprite.name));
        Assert.True(Slots[2].effect.activeSelf);
        Assert.True(HudManager._this.TextQuest.gameObject.activeSelf);
        Run("frames 30");
        Assert.True(Slots[2].effect1.alpha < 1);

        // Once today's quest is complete, its slot is checked and the countdown moves to the next
        // slot.
        StartWith(2, SaveGame.enumQuestState.Complete, DateTime.Now.AddHours(3).AddMinutes(1));
        Assert.True(Slots[2].CheckDay.gameObject.activeSelf);
        Assert.False(Slots[2].TimeDay.gameObject.activeSelf);
        Assert.Matches(@"^03:00:\d\d$", Slots[3].TimeDay.text);
        Assert.True(HudManager._this.TapToStart.activeSelf);
    }

    [Fact]
    public void TheCountdownTicksEachSecondAndAtZeroTheQuestMovesOn()
    {
        StartWith(1, SaveGame.enumQuestState.Complete, DateTime.Now.AddSeconds(2));
        string shown = Slots[2].TimeDay.text;
        // Sixty frames are one second of frame time, enough to bring the display to 00:00:00. The
        // index has not moved, because the real reset moment is still ahead.
        Run("frames 60");
        Assert.Equal("00:00:00", Slots[2].TimeDay.text);
        Assert.NotEqual(shown, Slots[2].TimeDay.text);
        Assert.Equal(1, Daily.CurrentIndex);

        // The sleep takes the wall clock past TimeToReset. The next frames then move to index 2,
        // set InProgress, set the next reset to tomorrow's midnight and save it.
        Thread.Sleep(2100);
        Run("frames 60");
        Assert.Equal(2, Daily.CurrentIndex);
        Assert.Equal(SaveGame.enumQuestState.InProgress, Daily.QuestState);
        Assert.Equal(DateTime.Today.AddDays(1), Daily.TimeToReset);
        Assert.True(Slots[2].TodayDay.gameObject.activeSelf);
        Assert.Contains("<CurrentIndex>2</CurrentIndex>", File.ReadAllText(Path.Combine(DataPath, "SaveGame.xml")));

        StartWith(3, SaveGame.enumQuestState.InProgress, DateTime.Now.AddHours(1));
        string before = Slots[3].TimeDay.text;
        Run("frames 120");
        // 120 frames at 60 a second should take exactly two seconds off the shown time.
        Assert.Equal((TimeSpan.Parse(before) - TimeSpan.FromSeconds(2)).ToString(@"hh\:mm\:ss"), Slots[3].TimeDay.text);
    }

    [Fact]
    public void TappingASlotOpensTheQuestPanelAndClosesAnOpenDailyBonus()
    {
        Start();
        Assert.True(HudDailyBonus._this.ButtonDailyBonus.gameObject.activeSelf);
        // Tapping a slot closes the open daily bonus and switches the screen status. The panel is
        // not interactable during its transition, and after 70 frames it sits at x 0, fully opaque
        // and interactable, with the main menu faded out and the top HUD hidden.
        Slots[3].Circle.onClick.Invoke();
        Assert.False(HudDailyBonus._this.ButtonDailyBonus.gameObject.activeSelf);
        Assert.Equal(HudManager.ScreenStatus.SCREEN_DAILY_REWARD, HudManager._this._screenStatus);
        Run("frames 10");
        Assert.False(HudManager._this.DailyQuestButtonBoxUpHud.interactable);
        Run("frames 60");
        Assert.Equal(0, HudManager._this.DailyQuestButtonBoxUpHud.transform.localPosition.x);
        Assert.Equal(1, HudManager._this.DailyQuestButtonBoxUpHud.alpha);
        Assert.True(HudManager._this.DailyQuestButtonBoxUpHud.interactable);
        Assert.Equal(0, HudManager._this.MainMenuGroupOpacity.alpha);
        Assert.False(HudManager._this.TopHudRectTransform.gameObject.activeSelf);
    }
}
