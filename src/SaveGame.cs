/*
 * Holds the player's progress in one DataSaveDetail tree that XmlSerializer reads from and writes
 * to SaveGame.xml in Application.persistentDataPath. SaveAwake sets the static _this; DataLoad
 * either reads the file or builds a first save from the GameDesign sheets and writes it at once;
 * DataSave writes the current tree back. The quest, relic and trophy methods only read or change
 * the tree in memory, so a DataSave call is needed for their changes to reach the file. DataLoad
 * reads GameDesign data, so the design sheets must be loaded before a first run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The player's save, kept as XML under Application.persistentDataPath. The first run builds it from the
/// design data and writes it.
/// </summary>
public class SaveGame
{
    public static SaveGame _this;

    public DataSaveDetail dataSaveDetail;

    public class SkinCharacter
    {
        /// <summary>
        /// XmlSerializer writes enum members by name, so renaming one stops older save files from
        /// loading.
        /// </summary>
        public enum enumSkinState
        {
            locked = 0,
            unLock,
            chossing
        }
        public enumSkinState state;
    }

    public class CharacterShop
    {
        public enum enumCharacterShopState
        {
            notYetBuy = 0,
            bough
        }
        public enum enumCharacterStatus
        {
            c_None = 0,
            c_New,
            c_Free,
            c_Limited
        }
        public enumCharacterShopState state;
        public enumCharacterStatus status;
        public int indexSkin;
        public int currentTrophy;
        public List<SkinCharacter> ListSkin = new List<SkinCharacter>();
    }

    public class Relic
    {
        public enum StateRelic
        {
            Relic_Lock = 0,
            Relic_Active
        }
        public StateRelic _state;
        public int _progress;
    }

    public enum enumQuestState
    {
        InProgress = 0,
        Complete,
        NotifyOn
    }

    public enum SaveTripleCoin
    {
        Save_None = 0,
        Save_Active
    }

    public class DailyQuest
    {
        public int CurrentIndex;
        public enumQuestState QuestState;
        public System.DateTime TimeToReset;
    }

    public class DailyBonus
    {
        public enum enumStateBonus
        {
            Bonus_None = 0,
            Bonus_Open,
            Bonus_Complete
        }
        public enumStateBonus stateBonus;
    }

    /// <summary>
    /// Field initializers run before XML values are applied, so an element missing from an older
    /// file keeps its default here, like _numDontReplay = 5.
    /// </summary>
    public class DataSaveDetail
    {
        public DailyQuest dailyQuest = new DailyQuest();
        public DailyBonus dailyBonus = new DailyBonus();
        public int currentCoin;
        public int _numDontReplay = 5;
        public bool _showPermissionFaceCame;
        public int currentQuestGroup;
        public enumQuestState[] questState = new enumQuestState[3];
        public int[] questValue = new int[6];
        public int currentMultiScore = 1;
        public bool isCompleteCollectTrophy;
        public bool isLikeFB;
        public bool isDoubleCoin;
        public bool isHasStarterPack;
        public SaveTripleCoin stateSaveTriple;
        public System.DateTime timeBuyDoubleCoin;
        public int indexCharacterChoosing;
        public List<CharacterShop> listCharacterShop = new List<CharacterShop>();
        public List<Relic> _listRelic = new List<Relic>();
    }

    string PathSave
    {
        get { return Path.Combine(Application.persistentDataPath, "SaveGame.xml"); }
    }

    public void SaveAwake()
    {
        _this = this;
    }

    public void DataLoad()
    {
        // An existing file is used as it is, without checking it against the design sheets.
        if (File.Exists(PathSave))
        {
            using (FileStream stream = File.OpenRead(PathSave))
            {
                dataSaveDetail = (DataSaveDetail)new XmlSerializer(typeof(DataSaveDetail)).Deserialize(stream);
            }
            return;
        }
        // First run: character 0 is bought and chosen, and every character wears its default skin 0.
        dataSaveDetail = new DataSaveDetail();
        // The triple-coin offer runs for the first day.
        dataSaveDetail.stateSaveTriple = SaveTripleCoin.Save_Active;
        // Now plus 24 hours, while TimeToReset below is the next local midnight.
        dataSaveDetail.timeBuyDoubleCoin = System.DateTime.Now.AddDays(1);
        dataSaveDetail.dailyQuest.TimeToReset = System.DateTime.Today.AddDays(1);
        dataSaveDetail.dailyBonus.stateBonus = DailyBonus.enumStateBonus.Bonus_Open;
        // Every design row becomes one character entry; with sheets not yet loaded totalData is 0
        // and the list stays empty.
        GameDesign.FileDesign.SheetCharacter sheet = GameDesign.Instance._FileDesign._SheetCharacter;
        for (int i = 0; i < sheet.totalData; i++)
        {
            CharacterShop character = new CharacterShop();
            character.state = i == 0 ? CharacterShop.enumCharacterShopState.bough : CharacterShop.enumCharacterShopState.notYetBuy;
            character.status = (CharacterShop.enumCharacterStatus)sheet._propertyDetail[i].status;
            // skin_count entries per character; all start locked (0) except character 0's skin 0,
            // which is chossing.
            for (int skin = 0; skin < sheet._propertyDetail[i].skin_count; skin++)
            {
                SkinCharacter skinCharacter = new SkinCharacter();
                if (i == 0 && skin == 0)
                    skinCharacter.state = SkinCharacter.enumSkinState.chossing;
                character.ListSkin.Add(skinCharacter);
            }
            dataSaveDetail.listCharacterShop.Add(character);
        }
        for (int i = 0; i < GameDesign.Instance._FileSkyDance_Relic._SheetRelics.totalData; i++)
            dataSaveDetail._listRelic.Add(new Relic());
        DataSave();
    }

    public void DataSave()
    {
        // CreateDirectory does nothing if the folder exists; File.Create replaces any earlier
        // file.
        Directory.CreateDirectory(Application.persistentDataPath);
        using (FileStream stream = File.Create(PathSave))
        {
            new XmlSerializer(typeof(DataSaveDetail)).Serialize(stream, dataSaveDetail);
        }
    }

    public int GetCharacterShopChoosingIndex()
    {
        return dataSaveDetail.indexCharacterChoosing;
    }

    public int GetCharacterSkinShopChoosingIndex()
    {
        return GetCharacterSkinShopChoosingIndex(dataSaveDetail.indexCharacterChoosing);
    }

    public int GetCharacterSkinShopChoosingIndex(int indexCharacter)
    {
        // An index outside the character list throws.
        return dataSaveDetail.listCharacterShop[indexCharacter].indexSkin;
    }

    /// <summary>
    /// The relic quest's progress toward its design value, from 0 to 1.
    /// </summary>
    public float GetPercentRelicQuest(int idRelic)
    {
        float value = GameDesign.Instance._FileSkyDance_Relic._SheetRelics._propertyDetail[idRelic].value;
        // Float division: progress 3 of value 4 gives 0.75, progress 6 is clamped to 1.
        return Mathf.Clamp01(dataSaveDetail._listRelic[idRelic]._progress / value);
    }

    /// <summary>
    /// The three quests of the group are done: the next group starts with its quests in progress.
    /// </summary>
    public void ComplateAllQuest()
    {
        // Quest design rows come in groups of three, so 10 rows make 3 groups and leftover rows
        // form no group.
        int totalGroup = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design.totalData / 3;
        // The group stops at the last one: with 3 groups, group 2 stays 2.
        dataSaveDetail.currentQuestGroup = System.Math.Min(dataSaveDetail.currentQuestGroup + 1, totalGroup - 1);
        for (int i = 0; i < dataSaveDetail.questState.Length; i++)
            dataSaveDetail.questState[i] = enumQuestState.InProgress;
        for (int i = 0; i < dataSaveDetail.questValue.Length; i++)
            dataSaveDetail.questValue[i] = 0;
    }

    /// <summary>
    /// The score multiplier grows by one with each quest group reached.
    /// </summary>
    public void ConfigCurrentMultiScore()
    {
        // Group 0 gives a multiplier of 1, group 2 gives 3.
        dataSaveDetail.currentMultiScore = dataSaveDetail.currentQuestGroup + 1;
    }

    /// <summary>
    /// True once every character with a trophy target has reached it, until that is marked complete.
    /// </summary>
    public bool CharacterTrophyCollectAll()
    {
        // Returns false while isCompleteCollectTrophy is set.
        if (dataSaveDetail.isCompleteCollectTrophy)
            return false;
        for (int i = 0; i < dataSaveDetail.listCharacterShop.Count; i++)
        {
            // Character i is compared with design row i; a zero trophyBuy is met by any count.
            if (dataSaveDetail.listCharacterShop[i].currentTrophy < GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i].trophyBuy)
                return false;
        }
        return true;
    }

    public void SetCompleteCollectTrophy()
    {
        dataSaveDetail.isCompleteCollectTrophy = true;
    }
}
