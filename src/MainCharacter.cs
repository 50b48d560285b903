using UnityEngine;

/// <summary>
/// The playing character's state that the menu reads.
/// </summary>
public class MainCharacter : MonoBehaviour
{
    public static MainCharacter _this;

    /// <summary>
    /// When set, the shop shows the 2D body over the 3D model.
    /// </summary>
    public bool _stopAnimInShop;

    public DailyQuest dailyQuest = new DailyQuest();

    /// <summary>
    /// Set while a game is being played; the menu leaves it off.
    /// </summary>
    [HideInInspector]
    public bool _isPlayingGame;

    /// <summary>
    /// Progress of this play on each quest type, by QuestHudManager.enumTypeQuest.
    /// </summary>
    [HideInInspector]
    public int[] _questValue = new int[6];

    /// <summary>
    /// The quest group that achievement checks count.
    /// </summary>
    [HideInInspector]
    public int _achivementQuestGroup;

    void Awake()
    {
        _this = this;
    }

    public void SynQuestCheckFromSave()
    {
        _questValue = (int[])SaveGame._this.dataSaveDetail.questValue.Clone();
    }

    public void ResetQuestVar()
    {
        for (int i = 0; i < _questValue.Length; i++)
            _questValue[i] = 0;
    }

    public void SynAchivementCheckFromSave()
    {
        _achivementQuestGroup = SaveGame._this.dataSaveDetail.currentQuestGroup;
    }

    public bool IsPlayingGame()
    {
        return _isPlayingGame;
    }
}
