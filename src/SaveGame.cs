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

    public class DataSaveDetail
    {
        public int currentCoin;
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
        GameDesign.FileDesign.SheetCharacter sheet = GameDesign.Instance._FileDesign._SheetCharacter;
        for (int i = 0; i < sheet.totalData; i++)
        {
            CharacterShop character = new CharacterShop();
            character.state = i == 0 ? CharacterShop.enumCharacterShopState.bough : CharacterShop.enumCharacterShopState.notYetBuy;
            character.status = (CharacterShop.enumCharacterStatus)sheet._propertyDetail[i].status;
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
        return dataSaveDetail.listCharacterShop[indexCharacter].indexSkin;
    }

    /// <summary>
    /// The relic quest's progress toward its design value, from 0 to 1.
    /// </summary>
    public float GetPercentRelicQuest(int idRelic)
    {
        float value = GameDesign.Instance._FileSkyDance_Relic._SheetRelics._propertyDetail[idRelic].value;
        return Mathf.Clamp01(dataSaveDetail._listRelic[idRelic]._progress / value);
    }
}
