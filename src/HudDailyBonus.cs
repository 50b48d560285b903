using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily bonus button on the menu, shown while the day's bonus is open.
/// </summary>
public class HudDailyBonus : MonoBehaviour
{
    public static HudDailyBonus _this;
    public Button ButtonDailyBonus;

    void Awake()
    {
        _this = this;
    }

    void Start()
    {
        ButtonDailyBonus.gameObject.SetActive(SaveGame._this.dataSaveDetail.dailyBonus.stateBonus == SaveGame.DailyBonus.enumStateBonus.Bonus_Open);
    }

    public void Close()
    {
        ButtonDailyBonus.gameObject.SetActive(false);
    }
}
