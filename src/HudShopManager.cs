/*
 * Runs the shop panel: it fills in item texts and prices, decides which items, groups and tabs are
 * visible, handles purchase clicks, and keeps the tab highlight and timed effects up to date.
 * Start collects the HudShopItem children once into listShopItem and then calls ConfigButton.
 * Every later method reads that array, so none of them can run before Start. ConfigButton sets
 * mustHaveHasItem and singleUseHasItem, and HudShopUpdate reads them when it picks the active tab.
 * OnClicked sends each item to IAP, the treasure box, a quest skip or restore purchases, then
 * refreshes the shop through OnBuyComplete. The like item works as a small state machine across
 * OnClicked and OnApplicationPause.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;

public class HudShopManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it holds whichever instance awoke last.
	/// </summary>
	public static HudShopManager _this;

	[Header ("Scroll content")]
    public GameObject MustHaveItemGroup;

	public GameObject CoinsGroup;

	public GameObject SingleUseGroup;

	public GameObject OtherGroup;


	[Header ("Tag Button")]
    public Button ButtonMustHave;

	public Button ButtonCoin ;

	public Button ButtonSingleUse;

	public Button ButtonOther;


	[Header ("text Button Color")]
    public Text TextButtonMustHave;

	public Text TextButtonCoin;

	public Text TextButtonSingleUse;

	public Text TextButtonOther;


	[Header ("Sprite Button")]
    public Sprite SpriteButtonTag;

	public Sprite SpriteButtonTagActive;

	/// <summary>
	/// The viewport of HorizontalScrollRect gives the visible left and right limits. ViewSroll is
	/// the RectTransform that PlayMoveTarget tweens sideways.
	/// </summary>
	public ScrollRect HorizontalScrollRect;

	public RectTransform ViewSroll;

	public float PosViewSroll;

	/// <summary>
	/// PosMustHave, PosSingleUse, PosCoins and PosOther are overwritten with each group's world x
	/// on every HudShopUpdate call.
	/// </summary>
	public float PosMustHave;

	public float PosSingleUse;

	public float PosCoins;

	public float PosOther;
	/// <summary>
	/// state is 0 when idle, 1 after the like link has been opened, and 2 while the app is paused
	/// after that. timePressYes holds the UTC time of that pause.
	/// </summary>
	private varLikeConfig _varLike;
    /// <summary>
    /// Both follow the same pulse cycle: 0 fades alpha down and 2 fades it back up. stateEffect1
    /// drives the like item and stateEffect2 drives the triple-coin offer.
    /// </summary>
    private int stateEffect1;
    private int stateEffect2;

	private struct varLikeConfig
	{
		public int state;
		public System.DateTime timePressYes;
	}

    private void Awake()
	{
		_this = this;
        _varLike.state = 0;
	}
    /// <summary>
    /// Filled once in Start. The two flags are recomputed by each ConfigButton call and read by
    /// HudShopUpdate.
    /// </summary>
    private HudShopItem[] listShopItem;
    private bool mustHaveHasItem;
    private bool singleUseHasItem;

    private void Start()
    {
        // By default GetComponentsInChildren skips inactive objects, so only items active at Start
        // ever enter the list.
        listShopItem = GetComponentsInChildren<HudShopItem>();
        // Text Text in the Shop
        for (int i = 0; i < listShopItem.Length; i++)
        {
            // IAP
            if (listShopItem[i].typeShop ==  HudShopItem.enumTypeShop.IAP && listShopItem[i].DesignIndex <= 7 && listShopItem[i].DesignIndex >0)
            {
                // Only IAP items with DesignIndex 1 to 7 take their title, and their value when a
                // ValueText exists, from the matching IAP sheet row. Index 0 and index 100 keep
                // their authored text here.
                var _Detail = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[listShopItem[i].DesignIndex];
                listShopItem[i].TitleText.text = _Detail.name;
                if (listShopItem[i].ValueText != null)
                {
                    // The "n0" format adds group separators and no decimals, so 25000 shows as
                    // "25,000" under a culture that uses commas.
                    listShopItem[i].ValueText.text = _Detail.value.ToString("n0");
                }
            }
        }
        // Runs after the texts are written, so prices and visibility are set on top of them.
        ConfigButton();
    }

    // When Click button Ui
    public void OnClicked(HudShopItem item)
    {
        // The click sound plays for every click, even when coins are short and nothing else
        // happens.
        CharacterSoundPlay._this.PlaySoundButton();
        SaveGame.DataSaveDetail dataSave = SaveGame._this.dataSaveDetail;
        if (item.typeShop == HudShopItem.enumTypeShop.IAP)
        {
            // DesignIndex 7 or below maps straight to an IAP sheet row, and that row's product ID
            // goes to HudManager's purchase flow. Index 100 is the like item.
            if (item.DesignIndex <= 7)
            {
                string productID = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[item.DesignIndex].ID;
                HudManager._this.OnButtonIAPClicked(productID, false);	
            }
            else if(item.DesignIndex == 100)
            {
                // With no network the like click does nothing. Otherwise state 1 arms
                // OnApplicationPause to reward the player after they leave the app and come back.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    HudManager._this.dontShowAdsInterupt = true;
                    Application.OpenURL("https://www.facebook.com/example.game.page");
                    _varLike.state = 1;
                }
            }
        }
        else if (item.typeShop == HudShopItem.enumTypeShop.SingleUse)
        {
            // DesignIndex 0 is the treasure box. It needs at least 500 coins, then starts
            // HudManager's treasure opening with one treasure in the Open_Shop state. No coins are
            // taken in this method.
            if(item.DesignIndex == 0 && dataSave.currentCoin >= 500f)
            {
                HudManager._this._stateOpenBox = HudManager.enumStateOpenBox.Open_Shop;
                HudManager._this.numTreasure = 1;
                HudManager._this.OnButtonTreasureStart();
            }
            else if (item.DesignIndex > 0 && dataSave.currentCoin >= item.CoinSkipQuest )
            {
                // A skip item with DesignIndex n reads quest row group*3 + n - 1. For example,
                // group 2 with DesignIndex 3 reads row 8. The cost in CoinSkipQuest was set by
                // ConfigButton.
                GameDesign.FileSkyDance_Challenges.Sheetquest_design.PropertyDetail questDetail = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[dataSave.currentQuestGroup * 3 + (item.DesignIndex - 1)];
                UnityAnalyticsPineHelper.ANALYTIC_ANDROID_USER_SKIP_QUEST(questDetail.challenge, questDetail.quest_id);
                // Coins are deducted and the slot is marked Complete before the scan below, so
                // this slot already counts as finished.
                dataSave.currentCoin -= item.CoinSkipQuest;
                dataSave.questState[item.DesignIndex - 1] = SaveGame.enumQuestState.Complete;
                // complateAll stays true only if no slot is InProgress. Any other quest state
                // counts as done.
                bool complateAll = true;
                for (int i = 0; i < dataSave.questState.Length; i++)
				{
                    if (dataSave.questState[i] == SaveGame.enumQuestState.InProgress)
					{
                        complateAll = false;
                        break;
					}
				}

                if (complateAll)
				{
				    // Once the whole group is done, the save completes it and recomputes the score
				    // multiplier. The character then resyncs quest and achievement tracking from
				    // the save. Finally the trophy flag is set if CharacterTrophyCollectAll
				    // reports true.
				    SaveGame._this.ComplateAllQuest();
				    SaveGame._this.ConfigCurrentMultiScore();
				    MainCharacter._this.SynQuestCheckFromSave();
				    MainCharacter._this.ResetQuestVar();
				    MainCharacter._this.SynAchivementCheckFromSave();
				    if(SaveGame._this.CharacterTrophyCollectAll())
					{
						SaveGame._this.SetCompleteCollectTrophy();
					}
				}
                // The save, the coin display refresh and the ConfigButton rerun happen for every
                // paid skip, whether or not the group finished.
                SaveGame._this.DataSave();
                TopHud._this.UpdateCoin();
                this.OnBuyComplete();
            } 
        }
        else if (item.typeShop == HudShopItem.enumTypeShop.Other
            && item.DesignIndex == 0)
        {
            // Only the Other item with DesignIndex 0 reacts here, by starting restore purchases.
            // Other Other items only play the sound.
            HudManager._this.OnButtonSettingRestorePurchase();
        }
    }

    // When buy complete
    public void OnBuyComplete()
    {
        // Reruns ConfigButton so visibility, prices and skip costs reflect the new save state. The
        // quest-skip path above calls this too.
        ConfigButton();
    }
    
    // Configbutton
    public void ConfigButton()
    {
        // Both flags start false. Any item shown in a group sets its flag, and a group whose flag
        // stays false is hidden along with its tab at the end.
        mustHaveHasItem  = false;
        singleUseHasItem = false;

       
        SaveGame.DataSaveDetail dataSave = SaveGame._this.dataSaveDetail;
        // When character shop entry 14 is in any state other than notYetBuy, isLikeFB is forced
        // true, which hides the like item further down.
        if (dataSave.listCharacterShop[14].state != SaveGame.CharacterShop.enumCharacterShopState.notYetBuy)
        {
            dataSave.isLikeFB = true;
        }

        for (int i = 0; i < listShopItem.Length; i++)
        {
            
            if (listShopItem[i].typeShop ==  HudShopItem.enumTypeShop.IAP)
            {
                // triple coin set price
                if (listShopItem[i].DesignIndex == 0)
                {
                    // DesignIndex 0 shows the price of sheet row 7's product in PriceText and the
                    // price of row 0's product in ValueText. Each is written only when the store
                    // returns metadata; otherwise the existing text stays.
                    GameDesign.FileDesign.SheetIAP.PropertyDetail _Detail = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[7];
                    UnityEngine.Purchasing.ProductMetadata product =  Pine.Unity.IAPPurchasing._this.GetProductMetaData(_Detail.ID);
                    if(product != null)
                    {
                        listShopItem[i].PriceText.text = product.localizedPriceString;
                    }
                    // Copy Data
                    _Detail = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[listShopItem[i].DesignIndex];
                    product =  Pine.Unity.IAPPurchasing._this.GetProductMetaData(_Detail.ID);
                    if(product != null)
                    {
                        listShopItem[i].ValueText.text = product.localizedPriceString;
                    }
                   
                }
                else if (listShopItem[i].DesignIndex <= 7)
                {
                    // Rows 1 to 7 first show the sheet's price string, which is replaced by the
                    // store's localized price when metadata exists. Rows whose enable flag is 0
                    // are hidden here.
                    GameDesign.FileDesign.SheetIAP.PropertyDetail _Detail = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[listShopItem[i].DesignIndex];
                    listShopItem[i].PriceText.text = _Detail.price;
                    if(_Detail.enable == 0)
                    {
                        listShopItem[i].gameObject.SetActive(false);
                    }

                    UnityEngine.Purchasing.ProductMetadata product =  Pine.Unity.IAPPurchasing._this.GetProductMetaData(_Detail.ID);
                    if(product != null)
                    {
                        listShopItem[i].PriceText.text = product.localizedPriceString;
                    }
                    
                }

                // Check Buy or not
                if (listShopItem[i].DesignIndex == 0)
                {
                    // Rows 0 and 7 are alternatives. Once isDoubleCoin is set, both are hidden.
                    // Otherwise row 0 shows only when stateSaveTriple is Save_Active, and row 7
                    // only when it is not.
                    if (dataSave.isDoubleCoin)
                    {
                        listShopItem[i].gameObject.SetActive(false); // buyed 
                    }
                    else
                    {
                        if(dataSave.stateSaveTriple == SaveGame.SaveTripleCoin.Save_Active)
                        {
                            listShopItem[i].gameObject.SetActive(true);
                            mustHaveHasItem = true;
                        }
                        else
                        {
                            listShopItem[i].gameObject.SetActive(false);
                        }
                    }
                }
                else if (listShopItem[i].DesignIndex == 7)
                {
                     if (dataSave.isDoubleCoin)
                     {
                         listShopItem[i].gameObject.SetActive(false); // buyed    
                     }
                     else
                     {
                         if(dataSave.stateSaveTriple != SaveGame.SaveTripleCoin.Save_Active)
                         {
                             listShopItem[i].gameObject.SetActive(true);    
                             mustHaveHasItem = true;
                         }
                         else
                         {
                             listShopItem[i].gameObject.SetActive(false);    
                         }
                     
                     }
                }
                else if (listShopItem[i].DesignIndex == 1)
                {
                    // The starter pack stays visible until isHasStarterPack is set.
                    if (dataSave.isHasStarterPack)
                    {
                        listShopItem[i].gameObject.SetActive(false); // buyed 
                    }
                    else
                    {
                        listShopItem[i].gameObject.SetActive(true);    
                        mustHaveHasItem = true;
                    }
                }
                else if (listShopItem[i].DesignIndex == 100)
                {
                    // The like item hides once isLikeFB is true, including the case forced at the
                    // top of this method.
                    if (dataSave.isLikeFB)
                    {
                        listShopItem[i].gameObject.SetActive(false); // buyed    
                    }
                    else
                    {
                        listShopItem[i].gameObject.SetActive(true);    
                        mustHaveHasItem = true;
                    }
                }
            }
            else if (listShopItem[i].typeShop == HudShopItem.enumTypeShop.SingleUse)
            {
                // The trophy check repeats once for each SingleUse item in the scan.
                if (SaveGame._this.CharacterTrophyCollectAll())
				{
					SaveGame._this.SetCompleteCollectTrophy();
				}
                // i_start is the first quest sheet row of the current group. Group 1 gives row 3,
                // so slots map to rows 3 to 5.
                int i_start = dataSave.currentQuestGroup * 3;
                if (listShopItem[i].DesignIndex == 0)
                {
                    if (dataSave.currentCoin >= 500f )
					{
                        listShopItem[i].ButtonBuy.interactable = true;
                        listShopItem[i].QuestCoin.color = Color.white;
                        listShopItem[i].QuestCoinImage.color = Color.white;
					}
					else
					{
                        listShopItem[i].ButtonBuy.interactable = false;
                        listShopItem[i].QuestCoin.color = Color.gray;
                        listShopItem[i].QuestCoinImage.color = Color.gray;
					}
					// continue skips the quest logic, which would otherwise index questState[-1]
					// for DesignIndex 0. The box stays visible and is only greyed out below 500
					// coins.
					continue;
                }
                // A quest slot is shown only while it is InProgress; any other state hides it.
                if (dataSave.questState[listShopItem[i].DesignIndex - 1] == SaveGame.enumQuestState.InProgress)
                {
                    listShopItem[i].gameObject.SetActive(true);
                    GameDesign.FileSkyDance_Challenges.Sheetquest_design.PropertyDetail _questDetail = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[i_start + listShopItem[i].DesignIndex - 1];
                    QuestHudManager.enumTypeQuest type = QuestHudManager.GetTypeQuest(_questDetail.quest_id);
                    // The quest type's enum value indexes the quest_type sheet, whose
                    // quest_description serves as the format string.
                    GameDesign.FileSkyDance_Challenges.Sheetquest_type.PropertyDetail _questType = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type._propertyDetail[(int)type];
                    StringBuilder sb = new StringBuilder();
                    // survice_01 formats its value as a time string. trophy_06 fills two values
                    // and appends HudManager's trophy time text. Every other type fills one value.
                    if (type == QuestHudManager.enumTypeQuest.survice_01)
                    {
                        sb.AppendFormat(_questType.quest_description, QuestHudManager.GetTimeString(_questDetail.value));
                        listShopItem[i].QuestText.text = sb.ToString();
                    }
                    else if (type == QuestHudManager.enumTypeQuest.trophy_06)
                    {
                        sb.AppendFormat(_questType.quest_description, _questDetail.value, _questDetail.value_2);
                        listShopItem[i].QuestText.text = sb.ToString() + HudManager._this.GetTextTimeTrophy();
                    }
                    else
                    {
                        sb.AppendFormat(_questType.quest_description, _questDetail.value);
                        listShopItem[i].QuestText.text = sb.ToString();
                    }

                    int _percent = (int)QuestHudManager.GetPercentComplete(type, _questDetail.value);
                    listShopItem[i].QuestPercent.text = _percent.ToString() + "%";
                    // The skip cost grows by 200 per quest group. Group 0 costs 1000, and group 3
                    // costs 1000 + 600 = 1600.
                    listShopItem[i].CoinSkipQuest = 1000 + dataSave.currentQuestGroup * 200;
                    listShopItem[i].QuestCoin.text = listShopItem[i].CoinSkipQuest.ToString("n0");
                    singleUseHasItem = true;
                    // The buy button is enabled and the coin text is white only when currentCoin
                    // covers the cost. Otherwise both are grey and the button is disabled.
                    if (dataSave.currentCoin >= listShopItem[i].CoinSkipQuest)
                    {
                        listShopItem[i].ButtonBuy.interactable = true;
                        listShopItem[i].QuestCoin.color = Color.white;
                        listShopItem[i].QuestCoinImage.color = Color.white;
                    }
                    else
                    {
                        listShopItem[i].ButtonBuy.interactable = false;
                        listShopItem[i].QuestCoin.color = Color.gray;
                        listShopItem[i].QuestCoinImage.color = Color.gray;
                    }
                }
                else
                {
                    listShopItem[i].gameObject.SetActive(false);
                }
            }
        }

        if (mustHaveHasItem)
        {
            this.MustHaveItemGroup.SetActive(true);
            this.ButtonMustHave.gameObject.SetActive(true);
            // The must-have tab is left non-interactable, the same way ActionButton marks the
            // selected tab, but its sprite and text colour are not changed.
            ButtonMustHave.interactable = false;
        }
        else
        {
            this.MustHaveItemGroup.SetActive(false);
            this.ButtonMustHave.gameObject.SetActive(false);
        }

        if (singleUseHasItem)
        {
            this.SingleUseGroup.SetActive(true);
            this.ButtonSingleUse.gameObject.SetActive(true);
        }
        else
        {
            this.SingleUseGroup.SetActive(false);
            this.ButtonSingleUse.gameObject.SetActive(false);
        }
    }

    #region On Button Tag
    
    // Click Must HaveItem
    public void OnButtonTagMustHaveClick()
    {

        // Each tab handler starts PlayMoveTarget for its own group, which highlights the tab and
        // scrolls to that group.
        StartCoroutine(this.PlayMoveTarget(this.MustHaveItemGroup));
    }

    // Click Single Use
    public void OnButtonTagSingleClick()
    {

        StartCoroutine(this.PlayMoveTarget(this.SingleUseGroup));
    }

    // Click Coins
    public void OnButtonTagCoinsClick()
    {

        StartCoroutine(this.PlayMoveTarget(this.CoinsGroup));
    }

    // Click Other
    public void OnButtonTagOtherClick()
    {

        StartCoroutine(this.PlayMoveTarget(this.OtherGroup));
    }

    /// <summary>
    /// Unity's GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order,
    /// so index 0 gives the left edge.
    /// </summary>
    private float GetWorldCornersX(RectTransform obj)
    {
        Vector3[] _worldCorners = new Vector3[4];
        obj.GetWorldCorners(_worldCorners);
        return _worldCorners[0].x;
    }

    private float GetWorldCornersWidth(RectTransform obj)
    {
        Vector3[] _worldCorners = new Vector3[4];
        obj.GetWorldCorners(_worldCorners);
        // The width is the top-right x minus the bottom-left x, in world units.
        return _worldCorners[2].x - _worldCorners[0].x;
    }

    // Play Move Target
    private IEnumerator PlayMoveTarget(GameObject obj)
    {
        // The tab highlight and sound happen at once, before the scroll starts.
        this.ActionButton(obj);
		CharacterSoundPlay._this.PlaySoundButton();
		
        float limitLeft = GetWorldCornersX(HorizontalScrollRect.viewport);
        float objW = GetWorldCornersWidth(obj.GetComponent<RectTransform>());
        // The offset moves the point half a width left of the group's position onto the viewport's
        // left edge. For example, with viewport left 0, group x 500 and width 200, targetPosx is
        // -400 and the content shifts 400 to the left.
        float targetPosx = -(obj.transform.position.x - objW/2f - limitLeft);
        if(obj == OtherGroup)
        {
            // OtherGroup is aligned by its right side to the viewport's right edge instead, so the
            // last group does not leave empty space after it.
            targetPosx = -(obj.transform.position.x + objW/2f - (limitLeft + GetWorldCornersWidth(HorizontalScrollRect.viewport)));
        }

        Vector3 newPos = new Vector3(ViewSroll.position.x + targetPosx, ViewSroll.position.y, ViewSroll.position.z);
        // The content is tweened over 0.5 s with ease-in-out, and the coroutine waits out the same
        // 0.5 s.
        LeanTween.move(ViewSroll.gameObject, newPos, 0.5f).setEase(LeanTweenType.easeInOutQuad);

        yield return new WaitForSeconds(0.5f);
    }

    #endregion

    #region Action Button
    /// <summary>
    /// All four tabs are first reset to the plain sprite, interactable and black text. The tab
    /// whose group matches obj then gets the active sprite and white text and is disabled; an
    /// unmatched obj leaves every tab plain.
    /// </summary>
    private void ActionButton(GameObject obj)
    {
        // Default
        this.ButtonMustHave.image.sprite = this.SpriteButtonTag;
        this.ButtonMustHave.interactable = true;
        this.TextButtonMustHave.color = Color.black;

        this.ButtonSingleUse.image.sprite = this.SpriteButtonTag;
        this.ButtonSingleUse.interactable = true;
        this.TextButtonSingleUse.color = Color.black;

        this.ButtonCoin.image.sprite = this.SpriteButtonTag;
        this.ButtonCoin.interactable = true;
        this.TextButtonCoin.color = Color.black;

        this.ButtonOther.image.sprite = this.SpriteButtonTag;
        this.ButtonOther.interactable = true;
        this.TextButtonOther.color = Color.black;

        if (obj == this.MustHaveItemGroup)
        {
            this.ButtonMustHave.image.sprite = this.SpriteButtonTagActive;
            this.ButtonMustHave.interactable = false;
            this.TextButtonMustHave.color = Color.white;
        }
        else if (obj == this.SingleUseGroup)
        {
            this.ButtonSingleUse.image.sprite = this.SpriteButtonTagActive;
            this.ButtonSingleUse.interactable = false;
            this.TextButtonSingleUse.color = Color.white;
        }
        else if (obj == this.CoinsGroup)
        {
            this.ButtonCoin.image.sprite = this.SpriteButtonTagActive;
            this.ButtonCoin.interactable = false;
            this.TextButtonCoin.color = Color.white;
        }
        else if (obj == this.OtherGroup)
        {
            this.ButtonOther.image.sprite = this.SpriteButtonTagActive;
            this.ButtonOther.interactable = false;
            this.TextButtonOther.color = Color.white;
        }
    }
    #endregion
    
    #region Update
    // Update Shop
    public void HudShopUpdate()
    {
        // The viewport's world left and right edges are the limits the group positions are
        // compared against.
        float limitLeft = GetWorldCornersX(HorizontalScrollRect.viewport);
        float limitRight = limitLeft + GetWorldCornersWidth(HorizontalScrollRect.viewport);

        PosMustHave = MustHaveItemGroup.transform.position.x;
        PosSingleUse = SingleUseGroup.transform.position.x;
        PosCoins = CoinsGroup.transform.position.x;
        PosOther = OtherGroup.transform.position.x;
        // Tabs are checked in order: must-have, single-use, other, then coins as the fallback. A
        // group only wins when it has items and its x is past the limit, and other wins once its x
        // is at or left of the right edge.
        if (PosMustHave >= limitLeft && mustHaveHasItem)
        {
            this.ActionButton(MustHaveItemGroup);
        }
        else if (PosSingleUse >= limitLeft && singleUseHasItem)
        {
            this.ActionButton(SingleUseGroup);
        }
        else if (PosOther <= limitRight)
        {
            this.ActionButton(OtherGroup);
        }
        else
        {
            this.ActionButton(CoinsGroup);
        }

        // Check quest
        for (int i = 0; i < listShopItem.Length; i++)
        {
            // all time
            if (listShopItem[i].typeShop == HudShopItem.enumTypeShop.SingleUse)
			{
				// Only trophy_06 text is rebuilt on each call. The trophy time text is appended
				// only while the slot checked in questState is InProgress.
				if(listShopItem[i].DesignIndex > 0 
					&& SaveGame._this.dataSaveDetail.questState[listShopItem[i].DesignIndex - 1] == SaveGame.enumQuestState.InProgress)
				{
		            int i_start = SaveGame._this.dataSaveDetail.currentQuestGroup*3;
		            GameDesign.FileSkyDance_Challenges.Sheetquest_design.PropertyDetail _questDetail = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[i_start + listShopItem[i].DesignIndex - 1];
		            QuestHudManager.enumTypeQuest type = QuestHudManager.GetTypeQuest(_questDetail.quest_id);

		            GameDesign.FileSkyDance_Challenges.Sheetquest_type.PropertyDetail _questType = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type._propertyDetail[(int)type];
		            StringBuilder sb = new StringBuilder();
					if (type == QuestHudManager.enumTypeQuest.trophy_06)
					{
						sb.AppendFormat(_questType.quest_description, _questDetail.value, _questDetail.value_2);
						if(SaveGame._this.dataSaveDetail.questState[(i_start + listShopItem[i].DesignIndex - 1) % 3] == SaveGame.enumQuestState.InProgress)
						{
							 listShopItem[i].QuestText.text = sb.ToString() + HudManager._this.GetTextTimeTrophy();
						}
						else
						{
							 listShopItem[i].QuestText.text = sb.ToString();
						}
					}
				}
            }
            // IAP
            else if (listShopItem[i].typeShop == HudShopItem.enumTypeShop.IAP)
            {
                // like can't remove 
                if (listShopItem[i].DesignIndex == 100)
                {
                    // Alpha moves by 0.025 per call. Going from 1 to 0.5 takes 20 calls, then the
                    // direction flips and it climbs back to 1.
                    switch (stateEffect1)
                    {
                        case 0:
                            listShopItem[i].BoxGL.alpha -= 0.025f;
                            if (listShopItem[i].BoxGL.alpha <= 0.5f)
                            {
                                stateEffect1 = 2;
                            }
                            break;

                        case 2:
                            listShopItem[i].BoxGL.alpha += 0.025f;
                            if (listShopItem[i].BoxGL.alpha >= 1f)
                            {
                                stateEffect1 = 0;
                            }
                            break;
                    }
                }

                // treble coin
                if (!SaveGame._this.dataSaveDetail.isDoubleCoin
                    &&SaveGame._this.dataSaveDetail.stateSaveTriple == SaveGame.SaveTripleCoin.Save_Active
                    )
                {
                    // Set Time
                    if (SaveGame._this.dataSaveDetail.timeBuyDoubleCoin > System.DateTime.Now)
                    {
                        // While the triple-coin offer is active and not expired, row 0's title
                        // becomes the remaining time. The cast of TotalHours lets hours pass 24,
                        // so 26 h 5 min 3 s shows as 26:05:03.
                        if (listShopItem[i].DesignIndex == 0)
                        {
                            System.TimeSpan _leftTime = SaveGame._this.dataSaveDetail.timeBuyDoubleCoin - System.DateTime.Now;

                            listShopItem[i].TitleText.text   = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)_leftTime.TotalHours, _leftTime.Minutes, 
                                _leftTime.Seconds);

                            // This pulse runs on its own state, independent of the like item's
                            // pulse.
                            switch (stateEffect2)
                            {
                                case 0:
                                    listShopItem[i].BoxGL.alpha -= 0.025f;
                                    if (listShopItem[i].BoxGL.alpha <= 0.5f)
                                    {
                                        stateEffect2 = 2;
                                    }
                                    break;

                                case 2:
                                    listShopItem[i].BoxGL.alpha += 0.025f;
                                    if (listShopItem[i].BoxGL.alpha >= 1f)
                                    {
                                        stateEffect2 = 0;
                                    }
                                    break;
                            }
                        }              
                    }
                    else
                    {
                        // Disable Object 
                        if (listShopItem[i].DesignIndex == 0)
                        {
                            // Once timeBuyDoubleCoin has passed, row 0 is hidden and row 7 shown.
                            // This runs only while the offer state is Save_Active and isDoubleCoin
                            // is false.
                            if (listShopItem[i].gameObject.activeSelf )
                            {
                                listShopItem[i].gameObject.SetActive(false);   
                            }
                        }
                        else if (listShopItem[i].DesignIndex == 7)
                        {
                            if (!listShopItem[i].gameObject.activeSelf )
                            {
                                listShopItem[i].gameObject.SetActive(true);   
                            }
                        }

                    }
                }
            }
        }
    }
    #endregion

    #region like
    /// <summary>
    /// The reward needs the sequence click (state 1), pause (state 2) and resume. A pause or resume
    /// in any other state does nothing here.
    /// </summary>
    void OnApplicationPause(bool isPause)
	{
		if (_varLike.state == 1 && isPause)
		{
            // The time the app went to the background after the link opened is recorded in UTC.
            _varLike.timePressYes = System.DateTime.UtcNow;
            _varLike.state = 2;
		}
		else if (_varLike.state == 2 && !isPause)
		{
			// The reward is given only if the app stayed away more than 3 seconds. For example, a
			// 2-second absence gives nothing and the state simply returns to 0.
			if ((System.DateTime.UtcNow - _varLike.timePressYes).TotalSeconds > 3)
			{
                for (int i = 0; i < listShopItem.Length; i++)
                {
                    if (listShopItem[i].typeShop == HudShopItem.enumTypeShop.IAP)
                    {
                        // like can't remove 
                        if (listShopItem[i].DesignIndex == 100)
                        {
                            listShopItem[i].gameObject.SetActive(false);
                        }
                    }
                }

                // The reward sets isLikeFB and starts a gold treasure opening of one treasure in
                // the Open_FreeCharater state. The loop above hides the like item right away.
                SaveGame._this.dataSaveDetail.isLikeFB = true;
                HudManager._this._goldTreasure = true;
                HudManager._this._stateOpenBox = HudManager.enumStateOpenBox.Open_FreeCharater;
                HudManager._this.numTreasure = 1;
                HudManager._this.OnButtonTreasureStart();
			}
			// The state machine resets after every resume from state 2, rewarded or not, so a new
			// reward needs a new click.
			_varLike.state = 0;
            HudManager._this.hasShowAdsMod = false;
		}
	}
    #endregion
}
