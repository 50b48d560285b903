/// <summary>
/// The daily quest track inside the opened daily quest panel: the same track with its own instance.
/// </summary>
public class HudDailyReward_2 : HudDailyReward
{
    public static new HudDailyReward_2 _this;

    void Awake()
    {
        _this = this;
    }
}
