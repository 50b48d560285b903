/*
 * Drives a five-slot daily reward strip. Start clones one HudDaily template into five entries, and
 * ConfigDaily paints each entry from the saved daily quest index and state: earlier days are
 * checked, the current day is highlighted, and a countdown to the saved reset time is shown. A
 * coroutine ticks that countdown once per real second and, at zero, refreshes the quest data and
 * repaints the strip. Tapping any entry's circle runs a tweened transition that clears the main
 * menu huds and slides in the daily box panel. Shared state is reached through static _this
 * singletons such as HudManager and SaveGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class HudDailyReward : MonoBehaviour {
    /// <summary>
    /// Singleton reference set in Awake, used by OnbuttonOpenDailyBox and reachable by other huds.
    /// </summary>
    public static HudDailyReward _this;
    public HudDaily Daily;
    /// <summary>
    /// Filled only in Start, with the template at index 0 and four clones at 1 to 4. ConfigDaily
    /// indexes it directly, so it relies on Start having run first.
    /// </summary>
    private List<HudDaily> ListDaily;
    public Sprite day5;
    public Sprite treasure1;
    public Sprite treasure2;
    public Sprite treasure3;
    public Sprite circle1;
    public Sprite circle2;
    public Sprite circle3;

    /// <summary>
    /// Remaining time to the daily reset. ConfigDaily computes it from the clock, and
    /// UpdateTimeCountDown then decrements it by one second per tick instead of re-reading the
    /// clock.
    /// </summary>
    TimeSpan _timeCount;
    /// <summary>
    /// Handle to the single running countdown, kept so ConfigDaily can stop it before starting
    /// another.
    /// </summary>
    private Coroutine TimeUpdateCountDown;
    /// <summary>
    /// Handle to the highlight effect coroutine on the current day, stopped before any restart so
    /// only one runs.
    /// </summary>
    private Coroutine EffectCircle;

    private void Awake() {
        _this = this;

    }

    public void OnButtonClicked()
    {
        HudManager._this.SetAndroidBackScreenStatus(HudManager.ScreenStatus.SCREEN_DAILY_REWARD);
        CharacterSoundPlay._this.PlaySoundButton();
        // The transition runs as a coroutine so the tweens and waits inside it play across frames.
        StartCoroutine(StartBoxUp());

        // Close Dailybonus
        if (SaveGame._this.dataSaveDetail.dailyBonus.stateBonus != SaveGame.DailyBonus.enumStateBonus.Bonus_None
            && SaveGame._this.dataSaveDetail.dailyBonus.stateBonus != SaveGame.DailyBonus.enumStateBonus.Bonus_Complete
            && HudDailyBonus._this.ButtonDailyBonus.gameObject.activeSelf)
        {
            HudDailyBonus._this.Close();
        }
    }

    public void OnbuttonOpenDailyBox()
    {
        // Goes through the static reference, so the call reaches whichever instance last ran
        // Awake.
        _this.OnButtonClicked();
    }
    IEnumerator StartBoxUp()
    {
        HudManager._this.IsEffectDoing = true;
        // The panel is first parked 200 units below its rest position so the later tween to 0
        // slides it up into view.
        Vector3 currentPosition = HudManager._this.DailyQuestButtonBoxUpHudBottomPanel.localPosition;
        currentPosition.y = -200;
        HudManager._this.DailyQuestButtonBoxUpHudBottomPanel.localPosition = currentPosition;
        // The main menu huds move off the top and bottom edges while their group fades out, all
        // over the same 0.5 seconds.
        LeanTween.moveLocalY(HudManager._this.MainMenuTopHud.gameObject, 300, 0.5f).setEase(LeanTweenType.linear);
        LeanTween.moveLocalY(HudManager._this.MainMenuBottomHud.gameObject, -200, 0.5f).setEase(LeanTweenType.linear);
        LeanTween.alphaCanvas(HudManager._this.MainMenuGroupOpacity, 0, 0.5f).setEase(LeanTweenType.linear);


        LeanTween.moveLocalY(HudManager._this.TopHudRectTransform.gameObject, 200, 0.5f).setEase(LeanTweenType.linear);
        // The short scaled delay staggers the bottom panel's rise behind the outgoing huds.
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(HudManager._this.DailyQuestButtonBoxUpHudBottomPanel.gameObject, 0, 0.4f).setEase(LeanTweenType.easeOutQuart);

        HudManager._this.TopHudRectTransform.gameObject.SetActive(false);

        HudManager._this.DailyQuestButtonBoxUpHud.gameObject.SetActive(true);

        // The second reward hud may not exist in the scene, so it is refreshed only when its
        // singleton is set.
        if (HudDailyReward_2._this != null)
        {
            HudDailyReward_2._this.ConfigDaily();
        }

        HudManager._this.DailyQuestButtonBoxUpHudPanel.gameObject.SetActive(true);
        LeanTween.alphaCanvas(HudManager._this.DailyQuestButtonBoxUpHudPanel, 1, 0.5f);

        // The box hud ignores input while it slides in from x = -667 and fades from 0 to 1. It
        // becomes interactable only after the 0.5 second realtime wait, matching the tween length.
        HudManager._this.DailyQuestButtonBoxUpHud.interactable = false;
        Vector3 currentLocal = HudManager._this.DailyQuestButtonBoxUpHud.transform.localPosition;
        currentLocal.x = -667;
        HudManager._this.DailyQuestButtonBoxUpHud.transform.localPosition = currentLocal;
        HudManager._this.DailyQuestButtonBoxUpHud.alpha = 0f;
        HudManager._this.DailyQuestButtonBoxUpHud.gameObject.SetActive(true);
        // Estimated time keeps this fade running by real time, consistent with the realtime wait
        // below.
        LeanTween.alphaCanvas(HudManager._this.DailyQuestButtonBoxUpHud, 1f, 0.5f).setUseEstimatedTime(true);
        LeanTween.moveLocalX(HudManager._this.DailyQuestButtonBoxUpHud.gameObject, 0, 0.5f).setEase(LeanTweenType.easeInOutQuad);

        yield return new WaitForSecondsRealtime(0.5f);
        HudManager._this.DailyQuestButtonBoxUpHud.interactable = true;
        yield return new WaitForSeconds(0.5f);

    }
    void Start() {
        ListDaily = new List<HudDaily>();
        Daily.index = 0;
        ListDaily.Add(Daily);
        // Every entry, clones included, routes its circle tap to the same handler.
        Daily.Circle.onClick.AddListener(() => OnButtonClicked());
        for (int i = 1; i <5; i++)
        {
            // Instantiate copies the template, so each clone already carries its child references.
            // worldPositionStays false keeps the template's local layout under this transform.
            HudDaily Newdaily = Instantiate(Daily);
            Newdaily.transform.SetParent(this.transform, false);
            Newdaily.index = i;
            Newdaily.Circle.onClick.AddListener(() => OnButtonClicked());
            ListDaily.Add(Newdaily);
        }       
        ConfigDaily();
    }

    public void ConfigDaily() {
        // Defaults to the tap-to-start prompt. The current-day branch below may swap this to the
        // quest text.
        HudManager._this.TextQuest.gameObject.SetActive(false);
        HudManager._this.TapToStart.gameObject.SetActive(true);
        // For example, a reset time 3 h 20 min 5 s ahead shows "03:20:05". Only the Hours
        // component is formatted, so a span of 26 h shows as "02".
        _timeCount = SaveGame._this.dataSaveDetail.dailyQuest.TimeToReset - DateTime.Now;
        for (int i = 0; i < ListDaily.Count; i++) {
            ListDaily[i].TimeDay.gameObject.SetActive(false);
            ListDaily[i].effect.SetActive(true);
            if (SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex == i)
            {
                ListDaily[i].Box.gameObject.SetActive(true);
                ListDaily[i].IconReward.color = ListDaily[i].TextDay.color = Color.white;
                ListDaily[i].TextDay.gameObject.SetActive(false);
                ListDaily[i].TodayDay.gameObject.SetActive(true);
                // The countdown sits on the current day while its quest is unfinished. Day 5 shows
                // it even when complete, because no next day exists to carry it.
                if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState != SaveGame.enumQuestState.Complete || i == 4)
                {
                    ListDaily[i].TimeDay.gameObject.SetActive(true);
                    ListDaily[i].TimeDay.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    _timeCount.Hours,
                    _timeCount.Minutes,
                    _timeCount.Seconds);
                }
               
                if (i == 4)
                {                   
                    ListDaily[i].Circle.image.sprite = circle3;
                    ListDaily[i].TodayDay.sprite = day5;
                }
                else
                {
                    ListDaily[i].Circle.image.sprite = circle2;
                }

                // NotifyOn restarts the pulsing highlight. Any other state hides it and stops the
                // running effect coroutine.
                if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.NotifyOn)
                {
                    if (EffectCircle != null)
                    {
                        StopCoroutine(EffectCircle);
                        ListDaily[i].StopEffect();
                    }

                    ListDaily[i].effect.SetActive(true);
                    EffectCircle = StartCoroutine(ListDaily[i].StarEffect());
                }
                else
                {
                    ListDaily[i].effect.SetActive(false);
                    if (EffectCircle != null)
                    {
                        StopCoroutine(EffectCircle);
                        ListDaily[i].StopEffect();
                    }
                }

                if (TimeUpdateCountDown != null)
                {
                    StopCoroutine(TimeUpdateCountDown);
                }
                // The old countdown is stopped first so repeated ConfigDaily calls never leave two
                // coroutines decrementing _timeCount.
                TimeUpdateCountDown = StartCoroutine(UpdateTimeCountDown(i));
            }
            else {
                ListDaily[i].TextDay.text = "Day " + (i+1);
                ListDaily[i].TextDay.gameObject.SetActive(true);
                ListDaily[i].TodayDay.gameObject.SetActive(false);
                ListDaily[i].TimeDay.gameObject.SetActive(false);
                ListDaily[i].Circle.image.sprite = circle1;
                
                ListDaily[i].Box.gameObject.SetActive(false);
                ListDaily[i].effect.SetActive(false);
                // Days other than day 5 are dimmed to 80% alpha. Day 5 always shows the day5 badge
                // in place of its "Day 5" text.
                if (i != 4)
                {
                    Color colorCurrent = Color.white;
                    colorCurrent.a = 0.8f;
                    ListDaily[i].IconReward.color = colorCurrent;
                    ListDaily[i].TextDay.color = colorCurrent;
                }
                else {
                    ListDaily[i].TodayDay.sprite = day5;
                    ListDaily[i].TextDay.gameObject.SetActive(false);
                    ListDaily[i].TodayDay.gameObject.SetActive(true);
                }
            }
            ListDaily[i].CheckDay.gameObject.SetActive(false);
            // Check marks cover every day before CurrentIndex, plus the current day once its quest
            // is Complete. That case also decides whether TextQuest or TapToStart is shown.
            if (i < SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex)
            {
                ListDaily[i].CheckDay.gameObject.SetActive(true);
            }
            else if(i == SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex)
            {
                if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Complete)
                {
                    ListDaily[i].CheckDay.gameObject.SetActive(true);
                    HudManager._this.TextQuest.gameObject.SetActive(false);
                    HudManager._this.TapToStart.gameObject.SetActive(true);
                }
                else {
                    HudManager._this.TextQuest.gameObject.SetActive(true);
                    HudManager._this.TapToStart.gameObject.SetActive(false);
                }
            }

            // Reward tiers by slot: days 1 and 2 use treasure1, days 3 and 4 use treasure2, and
            // day 5 uses treasure3.
            if (i <= 1)
            {
                ListDaily[i].IconReward.sprite = treasure1;
            }
            else if (i <= 3)
            {
                ListDaily[i].IconReward.sprite = treasure2;
            }
            else {
                ListDaily[i].IconReward.sprite = treasure3;
            }

            if (i == 4) {
                // The last slot hides its dot, so no connector trails past day 5.
                ListDaily[i].Dot.gameObject.SetActive(false);
            }

            // Resizing after the sprite swaps makes each image take the pixel size of its newly
            // assigned sprite.
            ListDaily[i].Circle.image.SetNativeSize();
            ListDaily[i].IconReward.SetNativeSize();
            ListDaily[i].TodayDay.SetNativeSize();
            ListDaily[i].Icon1.SetNativeSize();
            ListDaily[i].Icon2.SetNativeSize();
            // Config info
            GameDesign.FileSkyDance_DailyQuest.SheetDaily_Description.PropertyDetail detail = GameDesign.Instance._FileSkyDance_DailyQuest._SheetDaily_Description._propertyDetail[0];
            switch (i)
            {
                case 0:
                    ListDaily[i].textInfo.text = detail.day_1;
                    break;
                case 1:
                    ListDaily[i].textInfo.text = detail.day_2;
                    break;
                case 2:
                    ListDaily[i].textInfo.text = detail.day_3;
                    break;
                case 3:
                    ListDaily[i].textInfo.text = detail.day_4;
                    break;
                case 4:
                    ListDaily[i].textInfo.text = detail.day_5;
                    break;
            }
        }

        // Countdown next day
        if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Complete && SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex < 4)
        {
            ListDaily[SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex + 1].TimeDay.gameObject.SetActive(true);
            ListDaily[SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex + 1].TimeDay.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    _timeCount.Hours,
                    _timeCount.Minutes,
                    _timeCount.Seconds);
        }

    }

    IEnumerator UpdateTimeCountDown(int index)
    {
        while (true)
        {
            // Realtime waits keep the countdown at one step per real second even if Time.timeScale
            // changes.
            yield return new WaitForSecondsRealtime(1);
            TimeSpan oneSecond = new TimeSpan(0, 0, 1);
            _timeCount -= oneSecond;

            // Mirrors ConfigDaily's placement: this entry while its quest is unfinished or it is
            // day 5, otherwise the next entry. The day-5 exclusion keeps index + 1 within the five
            // entries.
            if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState != SaveGame.enumQuestState.Complete || index == 4)
            {
                ListDaily[index].TimeDay.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    _timeCount.Hours,
                    _timeCount.Minutes,
                    _timeCount.Seconds);
            }
            else {
                ListDaily[index + 1].TimeDay.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    _timeCount.Hours,
                    _timeCount.Minutes,
                    _timeCount.Seconds);
            }
            // At zero the quest values are reconfigured before the strip is repainted. ConfigDaily
            // then starts a fresh countdown, and break ends this one.
            if (_timeCount.TotalSeconds <= 0)
            {
                MainCharacter._this.dailyQuest.ConfigValue();
                ConfigDaily();
                break;
            }
        }
    }
}
