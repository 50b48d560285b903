using UnityEngine;

/// <summary>
/// The menu's screens: drives the active screen each frame and carries out its buttons.
/// </summary>
public class HudManager : MonoBehaviour
{
    public static HudManager _this;

    public GameObject CharacterScreen;
    public GameObject ShopScreen;

    [Header("Daily quest panel")]
    public RectTransform MainMenuTopHud;
    public RectTransform MainMenuBottomHud;
    public CanvasGroup MainMenuGroupOpacity;
    public RectTransform TopHudRectTransform;
    public RectTransform DailyQuestButtonBoxUpHudBottomPanel;
    public CanvasGroup DailyQuestButtonBoxUpHud;
    public CanvasGroup DailyQuestButtonBoxUpHudPanel;
    public UnityEngine.UI.Text TextQuest;
    public GameObject TapToStart;
    [HideInInspector]
    public bool IsEffectDoing;

    [Header("Ranking")]
    public UnityEngine.UI.Text TextRanking;
    [HideInInspector]
    public int _currentRank;

    /// <summary>
    /// The screen that the Android back button leaves.
    /// </summary>
    public enum ScreenStatus
    {
        SCREEN_MAIN_MENU = 0,
        SCREEN_DAILY_REWARD
    }
    [HideInInspector]
    public ScreenStatus _screenStatus;

    public enum enumStateOpenBox
    {
        Open_Shop = 0,
        Open_FreeCharater
    }

    [HideInInspector]
    public enumStateOpenBox _stateOpenBox;
    [HideInInspector]
    public int numTreasure;
    /// <summary>
    /// A gold treasure holds the free character of the social page, the last one of the shop.
    /// </summary>
    [HideInInspector]
    public bool _goldTreasure;
    [HideInInspector]
    public bool dontShowAdsInterupt;
    [HideInInspector]
    public bool hasShowAdsMod;

    void Awake()
    {
        _this = this;
    }

    void Update()
    {
        if (CharacterScreen.activeInHierarchy)
            HudCharacterManager._this.HudCharacterUpdate();
        if (ShopScreen.activeInHierarchy)
            HudShopManager._this.HudShopUpdate();
    }

    public void UpdateRanking()
    {
        TextRanking.text = "#" + _currentRank.ToString("n0");
    }

    public void SetAndroidBackScreenStatus(ScreenStatus status)
    {
        _screenStatus = status;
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

    /// <summary>
    /// Buys the product from the store, or restores it. Rows 0 and 7 double the coins and row 1 is the starter pack:
    /// these are kept for good and come back on a restore. A purchase also gives the row's coin value; the other
    /// rows are coin packs, used up when bought.
    /// </summary>
    public void OnButtonIAPClicked(string productID, bool isRestore)
    {
        GameDesign.FileDesign.SheetIAP sheet = GameDesign.Instance._FileDesign._SheetIAP;
        for (int i = 0; i < sheet.totalData; i++)
        {
            if (sheet._propertyDetail[i].ID != productID)
                continue;
            int row = i;
            if (isRestore)
                GrantIAP(row, false);
            else
                Pine.Unity.IAPPurchasing._this.BuyProduct(productID, row > 1 && row < 7, (bool success) =>
                {
                    if (success)
                        GrantIAP(row, true);
                });
        }
    }

    void GrantIAP(int row, bool paid)
    {
        SaveGame.DataSaveDetail dataSave = SaveGame._this.dataSaveDetail;
        if (row == 0 || row == 7)
            dataSave.isDoubleCoin = true;
        else if (row == 1)
            dataSave.isHasStarterPack = true;
        if (paid)
            dataSave.currentCoin += GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[row].value;
        SaveGame._this.DataSave();
        TopHud._this.UpdateCoin();
        HudShopManager._this.OnBuyComplete();
    }

    public void OnButtonSettingRestorePurchase()
    {
        Pine.Unity.IAPPurchasing._this.RestorePurchases((string[] productIDs) =>
        {
            foreach (string productID in productIDs)
                OnButtonIAPClicked(productID, true);
        });
    }

    /// <summary>
    /// Opens numTreasure boxes: from the shop each holds a character not yet bought and costs 500 coins, unless it
    /// finds none; a gold treasure holds the social page's character.
    /// </summary>
    public void OnButtonTreasureStart()
    {
        SaveGame.DataSaveDetail dataSave = SaveGame._this.dataSaveDetail;
        int freeCharacter = dataSave.listCharacterShop.Count - 1;
        for (int n = 0; n < numTreasure; n++)
        {
            System.Collections.Generic.List<int> locked = new System.Collections.Generic.List<int>();
            for (int i = 0; i < freeCharacter; i++)
            {
                if (dataSave.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.notYetBuy
                    && GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i].coinBuy >= 0)
                    locked.Add(i);
            }
            int index = _goldTreasure ? freeCharacter : (locked.Count > 0 ? locked[Random.Range(0, locked.Count)] : -1);
            if (index != -1)
            {
                if (_stateOpenBox == enumStateOpenBox.Open_Shop)
                    dataSave.currentCoin -= 500;
                dataSave.listCharacterShop[index].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
                dataSave.listCharacterShop[index].ListSkin[0].state = SaveGame.SkinCharacter.enumSkinState.unLock;
                Debug.Log("Treasure " + GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[index].name);
            }
        }
        _goldTreasure = false;
        numTreasure = 0;
        SaveGame._this.DataSave();
        TopHud._this.UpdateCoin();
        HudShopManager._this.OnBuyComplete();
    }

    /// <summary>
    /// The time left for the trophy quest: until the end of the day.
    /// </summary>
    public string GetTextTimeTrophy()
    {
        System.TimeSpan left = System.DateTime.Today.AddDays(1) - System.DateTime.Now;
        return string.Format(" ({0:D2}:{1:D2}:{2:D2})", left.Hours, left.Minutes, left.Seconds);
    }
}
