using UnityEngine;

/// <summary>
/// The menu's screens: drives the active screen each frame and carries out its buttons.
/// </summary>
public class HudManager : MonoBehaviour
{
    public static HudManager _this;

    public GameObject CharacterScreen;

    void Awake()
    {
        _this = this;
    }

    void Update()
    {
        if (CharacterScreen.activeInHierarchy)
            HudCharacterManager._this.HudCharacterUpdate();
    }

    /// <summary>
    /// Buys the character, or its skin, when it is locked and the coins suffice; chooses it when it is owned.
    /// Prices are the ones the shop shows for that character and skin.
    /// </summary>
    public void OnButtonCharacterBuyTouch(int indexChar, int skin)
    {
        SaveGame.DataSaveDetail dataSave = SaveGame._this.dataSaveDetail;
        SaveGame.CharacterShop character = dataSave.listCharacterShop[indexChar];
        int coinBuy = HudCharacterManager._this.coinBuy;
        bool owned = (indexChar == 0 && skin == 0) || (character.state == SaveGame.CharacterShop.enumCharacterShopState.bough
            && character.ListSkin[skin].state != SaveGame.SkinCharacter.enumSkinState.locked);
        if (!owned)
        {
            if (coinBuy < 0 || dataSave.currentCoin < coinBuy)
                return;
            dataSave.currentCoin -= coinBuy;
            character.state = SaveGame.CharacterShop.enumCharacterShopState.bough;
            character.ListSkin[skin].state = SaveGame.SkinCharacter.enumSkinState.unLock;
        }
        else
        {
            character.ListSkin[character.indexSkin].state = SaveGame.SkinCharacter.enumSkinState.unLock;
            character.ListSkin[skin].state = SaveGame.SkinCharacter.enumSkinState.chossing;
            character.indexSkin = skin;
            dataSave.indexCharacterChoosing = indexChar;
            WorldCharacter._this.InitModel(indexChar, skin);
            WorldCharacter._this.Respawn();
        }
        SaveGame._this.DataSave();
        TopHud._this.UpdateCoin();
        HudCharacterManager._this.ChangeTitle(HudCharacterManager._this.GetCurrentScreenIndex(indexChar), skin);
        HudSkinManager._this.UpdateSkinSelect(indexChar, skin);
    }
}
