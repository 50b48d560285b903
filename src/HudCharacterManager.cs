/*
 * Drives a character-shop carousel built on a HorizontalScrollSnap. Init creates one
 * HudCharacterModel per shop character, ordered by each character's design sort_index, then
 * SetStarPost jumps to the chosen character. HudCharacterUpdate, when called, watches the snap's
 * current page. On a page change it runs ChangeTitle to refresh name, relic, prices and buy
 * button. Once scrolling settles it starts the LoadModel coroutine to show that character's 3D
 * model. It also scales and dims each page by its distance from screen centre and slides the
 * HudAvatarManager strip to match. Pages are indexed by screen position, and each maps to design
 * and save rows through indexChar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class HudCharacterManager : MonoBehaviour
{

	/// <summary>
	/// Singleton reference assigned in Awake; other HUD classes reach this manager through it.
	/// </summary>
	public static HudCharacterManager _this;

	public HudCharacterModel CharaterModel;

	/// <summary>
	/// Indexed by screen (page) position, not by character; each entry's indexChar is the row used
	/// in the design sheet and in SaveGame's listCharacterShop.
	/// </summary>
	List<HudCharacterModel> listCharacter;
	
	[Header("Title")]
	public Text Name;
	public RectTransform InfoPanel;
	public Text text1;
	public Text text2;
	public Text text3;

	[Header("Requeire unlock")]
	public GameObject PanelUnlock;
	public Text NameUnlock;


	[Header("Button Info")]
	public GameObject Money;
	public GameObject Trophy;
	public GameObject CoinBuy;
	public Text BuyValue;
	public Text TrophyPrice;
	public Text BuyValueLock;
	public Image IconTrophy;
	public Button ButtonBuy;
	public Sprite spriteBuy;
	public Sprite spritePlay;
	public CanvasGroup priceCanvasGroup;

	[Header("Loading")]
	public RectTransform Loading;
	public CanvasGroup LoadingCanvar;

	[Header("HorizontalScrollSnap")]
	public HorizontalScrollSnap HorizontalScrollSnap;

	/// <summary>
	/// Page last handled by HudCharacterUpdate; SetStarPost sets it to -1 so the next update treats
	/// the current page as new and calls ChangeTitle.
	/// </summary>
	int lastPage = 0;
	/// <summary>
	/// Model load state: 0 means the shown model is stale, set while the user drags or the scroll
	/// is fast. 1 means a load is pending or running, set by SetTargetPage or when a load starts. 2
	/// means loaded.
	/// </summary>
	public int StateLoadModel;

	/// <summary>
	/// Page requested through SetTargetPage; -1 means no request.
	/// </summary>
	int TargetPage;

	/// <summary>
	/// Skin index used by the buy button and by PlayChangeSkin.
	/// </summary>
	int CurrentSkin = 0;
	public int coinBuy;
	public int trophyBuy;
	/// <summary>
	/// Starts at -1; Init builds the carousel only at -1 and increments it on every call, so later
	/// calls only refresh avatar status.
	/// </summary>
	private int fristInit =-1;

	[Header("Relic")]
    public Text relicName;
    public Text relicQuest;
    public Text relicLock;
    public Image relicIcon;
    public RawImage relicMode;
    public CanvasGroup _relicCanvasGroup;



	public Color oldColor;

	void Awake()
	{
		_this = this;
	}

	// Use this for initialization
	void Start ()
	{
		Init();
	}

	/// <summary>
	/// Converts a screen position into the character row index stored on that page.
	/// </summary>
	public int GetIndexCharFormScreen(int screen)
	{
		return listCharacter[screen].indexChar;
	}

	/// <summary>
	/// Screen position of the character currently chosen in the shop, read from its design
	/// sort_index.
	/// </summary>
	public int GetCurrentScreenIndex() 
	{
		GameDesign.FileDesign.SheetCharacter.PropertyDetail detail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[SaveGame._this.GetCharacterShopChoosingIndex()];
		return detail.sort_index;
	}

	public int GetCurrentScreenIndex(int indexChar) 
	{
		GameDesign.FileDesign.SheetCharacter.PropertyDetail detail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[indexChar];
		return detail.sort_index;
	}

	public void Init()
	{
		// Page creation happens on the first Init only; later calls skip straight to the avatar
		// status refresh.
		if (fristInit == -1) {
			HorizontalScrollSnap.StartingScreen = GetCurrentScreenIndex();

			if(listCharacter!=null)
			{
				listCharacter.Clear();
			}

			listCharacter = new List<HudCharacterModel>();

			// The counter has no increment clause and advances only when a row with a matching
			// sort_index is found. This requires the first Count design rows to hold each
			// sort_index from 0 to Count-1. Example: sort_index values [2,0,1] put character 1 on
			// screen 0, character 2 on screen 1 and character 0 on screen 2.
			for (int indexCharacterSort = 0; 
			indexCharacterSort < SaveGame._this.dataSaveDetail.listCharacterShop.Count; 
			)
			{
				for (int index = 0; index < SaveGame._this.dataSaveDetail.listCharacterShop.Count; index++)
				{
					GameDesign.FileDesign.SheetCharacter.PropertyDetail detail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[index];

					if(indexCharacterSort == detail.sort_index)
					{
						HudCharacterModel model = Instantiate (CharaterModel);
						model.transform.SetParent (transform, false);
						model.transform.localScale = Vector3.one;
						listCharacter.Add (model);
						//SetModel 
						listCharacter[indexCharacterSort].indexChar = index;
						listCharacter[indexCharacterSort].characterModel.gameObject.SetActive(false);
						
						System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder ();
						// The sheet name uses a 1-based character number, so character index 0
						// loads Ui_Char_1.
						stringBuilder.AppendFormat ("SceneGameplay/Ui/texture_packer/Ui_Char_{0}", index + 1);
						listCharacter [indexCharacterSort].ListSkin = Resources.LoadAll<Sprite> (stringBuilder.ToString ());
						// The page initially shows the sprite of the skin saved as selected for
						// that character.
						listCharacter [indexCharacterSort].characterBody.sprite = listCharacter [indexCharacterSort].ListSkin [SaveGame._this.dataSaveDetail.listCharacterShop [index].indexSkin];
						listCharacter [indexCharacterSort].characterBody.SetNativeSize ();

						indexCharacterSort++;
						break;
					}
					

				}
			}
			
			// Avatars are initialised after all pages exist; SetStarPost then reads listCharacter
			// at the starting screen.
			HudAvatarManager._this.Init();
			SetStarPost();
		}
		fristInit++;
		HudAvatarManager._this.UpdateStatusAvatar();
	}

	void SortCharacter()
	{
		
	}

	/// <summary>
	/// Fades the loading overlay in for 0.5 s, builds the 3D model for indexChar with its chosen
	/// skin, and switches pages between sprite and model. It fades out, marks the load done, and
	/// finally clears the character's status flag.
	/// </summary>
	IEnumerator LoadModel(int indexChar)
	{
		Loading.gameObject.SetActive(true);
		LeanTween.alphaCanvas (LoadingCanvar, 1, 0.5f);

		yield return new WaitForSeconds(0.5f);
		HudCharacter3dModel._this.InitModel(indexChar, SaveGame._this.GetCharacterSkinShopChoosingIndex(indexChar));
        SetRelicInfo(indexChar);
		for (int index = 0; index < listCharacter.Count; index++)
		{	
			// Only the page at the character's sort_index gets the 3D model; its 2D body stays
			// visible only when MainCharacter._stopAnimInShop is set.
			if(index == GetCurrentScreenIndex(indexChar))
			{
				if(MainCharacter._this._stopAnimInShop)
                {
                    listCharacter[index].characterBody.gameObject.SetActive(true);
                }
                else
                {
                    listCharacter[index].characterBody.gameObject.SetActive(false);
                }
				listCharacter[index].characterModel.gameObject.SetActive(true);
			}
			else
			{
				listCharacter[index].characterBody.gameObject.SetActive(true);
				listCharacter[index].characterModel.gameObject.SetActive(false);
			}
		}
		LeanTween.alphaCanvas (LoadingCanvar, 0, 0.5f);

		yield return new WaitForSeconds(0.5f);
		Loading.gameObject.SetActive(false);
		// Clearing TargetPage and setting state 2 stops HudCharacterUpdate from starting another
		// load until the user scrolls again.
		TargetPage = -1;
		StateLoadModel = 2;

		// Remove new Tag
		if (SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].status != SaveGame.CharacterShop.enumCharacterStatus.c_None) 
		{
			SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].status = SaveGame.CharacterShop.enumCharacterStatus.c_None;
			HudAvatarManager._this.listAvatar [GetCurrentScreenIndex(indexChar)].status.gameObject.SetActive (false);
			SaveGame._this.DataSave ();
		}
	}

    public void HudCharacterUpdate()
    {
        if(lastPage != HorizontalScrollSnap._currentPage)
        {
            lastPage = HorizontalScrollSnap._currentPage;
            // The title is refreshed with the skin saved for the character on the new page, not
            // with CurrentSkin.
            ChangeTitle(HorizontalScrollSnap._currentPage, SaveGame._this.GetCharacterSkinShopChoosingIndex(listCharacter[HorizontalScrollSnap._currentPage].indexChar));
            HudAvatarManager._this.AvatarConfig(GetIndexCharFormScreen(HorizontalScrollSnap._currentPage));

        }

        // Dragging or a horizontal speed above 20 marks the model stale, so a new load starts once
        // the scroll settles.
        if(HorizontalScrollSnap._pointerDown || Mathf.Abs(HorizontalScrollSnap._scroll_rect.velocity.x) > 20)
        {
            StateLoadModel = 0;
        }

        if(CanLoadModel())
        {
            // State 0 loads whatever page the snap rests on. State 1 from SetTargetPage loads only
            // when the requested page is reached, so pages passed on the way are not loaded.
            if (StateLoadModel == 0 || TargetPage == HorizontalScrollSnap._currentPage)
            {
                StateLoadModel = 1;
                TargetPage = -1;
                // CurrentSkin is reset to the saved skin of the page being loaded, discarding any
                // previewed skin.
                CurrentSkin = SaveGame._this.dataSaveDetail.listCharacterShop[listCharacter[HorizontalScrollSnap._currentPage].indexChar].indexSkin;
                StartCoroutine(LoadModel(GetIndexCharFormScreen(HorizontalScrollSnap._currentPage)));
            }
        }

        float widthScreen = Screen.width / 2f;
		
        for (int index = 0; index < listCharacter.Count; index++)
        {
            //#1
            float positionX = listCharacter[index].transform.position.x;
            float widthObject = GetWorldCornersWidth(listCharacter[index].Rect);
            // difference is |positionX + widthObject/2 - Screen.width/2| in world units, measured
            // from the page's transform position.
            float difference = Mathf.Abs(positionX - widthScreen + widthObject / 2);
            // Maps distance to a scale in 0.6..1. With widthObject 400: difference 0 gives 1.0,
            // difference 200 gives 0.8, and difference 400 or more gives 0.6 after clamping.
            float percentScale = 0.6f + 0.4f * ((widthObject - difference) / widthObject);
            if (percentScale < 0.6f)
            {
                percentScale = 0.6f;
            }
            if (percentScale > 1f)
            {
                percentScale = 1f;
            }
            listCharacter[index].characterBody.transform.localScale = new Vector3(percentScale, percentScale, 1f);
            listCharacter[index].characterModel.transform.localScale = new Vector3(percentScale, percentScale, 1f);


            //#2
            Color color;
            // Same distance mapped to brightness in 0.7..1; difference 200 of width 400 gives
            // 0.85.
            percentScale = 0.7f + 0.3f * ((widthObject - difference) / widthObject);
            if(index == HorizontalScrollSnap._currentPage)
            {
                // Relic panel alpha uses the unclamped ratio, rescaled from 0.5..1 to 0..1.
                // Difference 0 gives 1, difference 100 of 400 gives 0.5, difference 200 gives 0,
                // and larger distances give negative values.
                float relicPercent = ((widthObject - difference) / widthObject - 0.5f) / 0.5f;
                _relicCanvasGroup.alpha = relicPercent;
            }
            if (percentScale < 0.7f)
            {
                percentScale = 0.7f;
            }
            if (percentScale > 1f)
            {
                percentScale = 1f;
            }
            // Multiplying Color.white scales alpha as well as RGB, so off-centre pages are also
            // partly transparent.
            color = Color.white * percentScale;
            listCharacter[index].characterBody.color = color;
            listCharacter[index].ColorModel.color = color;
        }

        //#3
        float x = HorizontalScrollSnap._scroll_rect.horizontalNormalizedPosition;
        Vector3 position = new Vector3 ((Screen.width/2f), HudAvatarManager._this.contentPanel.position.y, HudAvatarManager._this.contentPanel.position.z);
        float wList = HudAvatarManager._this.GetWList();
        Vector3 offsetList = new Vector3 ((x * wList) - (wList/2), 0, 0);
        HudAvatarManager._this.contentPanel.position = position - offsetList;
    }

    /// <summary>
    /// Returns the world x of corner 0, which GetWorldCorners fills as bottom-left.
    /// </summary>
    float GetWorldCornersX(RectTransform obj)
    {
        Vector3[] fourCornersArray = new Vector3[4]; 
        obj.GetWorldCorners(fourCornersArray);
        return fourCornersArray[0].x;
    }

    /// <summary>
    /// World-space width: top-right corner (index 2) x minus bottom-left corner (index 0) x.
    /// </summary>
    float GetWorldCornersWidth(RectTransform obj)
    {
        Vector3[] fourCornersArray = new Vector3[4]; 
        obj.GetWorldCorners(fourCornersArray);
        return fourCornersArray[2].x - fourCornersArray[0].x;
    }



	/// <summary>
	/// Resets the load state to 0 and clears the target. Points the snap at the chosen character's
	/// screen, refreshes its title, and scales only that page with the HudCharacterUpdate formula.
	/// It then tells the snap to apply the starting screen and spawns skins if HudSkinManager
	/// exists.
	/// </summary>
	public void SetStarPost()
	{
		StateLoadModel = 0;
		TargetPage = -1;
		lastPage = -1;
		HorizontalScrollSnap.StartingScreen = GetCurrentScreenIndex();
		CurrentSkin = SaveGame._this.GetCharacterSkinShopChoosingIndex(listCharacter[HorizontalScrollSnap.StartingScreen].indexChar);
		ChangeTitle (HorizontalScrollSnap.StartingScreen, SaveGame._this.GetCharacterSkinShopChoosingIndex(listCharacter[HorizontalScrollSnap.StartingScreen].indexChar));

		//#1
		float positionX = listCharacter[HorizontalScrollSnap.StartingScreen].transform.position.x;
		float widthObject = GetWorldCornersWidth(listCharacter[HorizontalScrollSnap.StartingScreen].Rect);
		float difference = Mathf.Abs(positionX - Screen.width / 2f + widthObject / 2);
		float percentScale = 0.6f + 0.4f * ((widthObject - difference) / widthObject);
		if(percentScale < 0.6f)
		{
			percentScale =0.6f;
		}
		if(percentScale > 1f)
		{
			percentScale = 1f;
		}
		listCharacter[HorizontalScrollSnap.StartingScreen].characterBody.transform.localScale = new Vector3(percentScale, percentScale, 1f);
		listCharacter[HorizontalScrollSnap.StartingScreen].characterModel.transform.localScale = new Vector3(percentScale, percentScale, 1f);

		HorizontalScrollSnap.StartScreenChange();

		if (HudSkinManager._this != null) {
			HudSkinManager._this.SpawnSkin (listCharacter[HorizontalScrollSnap.StartingScreen].indexChar, true);
		}
	}

    /// <summary>
    /// Takes the first review row whose character_id equals indexChar. Its relic_id indexes both
    /// the relic sheet and the saved relic list. With no match, the relic widgets keep their
    /// previous content.
    /// </summary>
    void SetRelicInfo(int indexChar)
    {
        int idRelic = -1;
        for(int i = 0; i < GameDesign.Instance._FileSkyDance_Relic._SheetReview.totalData; ++i)
        {
            GameDesign.FileSkyDance_Relic.SheetReview.PropertyDetail detail
                = GameDesign.Instance._FileSkyDance_Relic._SheetReview._propertyDetail[i];
            if (indexChar == detail.character_id)
            {
                idRelic = detail.relic_id;
                break;
            }
        }

        if(idRelic != -1)
        {  
            GameDesign.FileSkyDance_Relic.SheetRelics.PropertyDetail relicDetail
             = GameDesign.Instance._FileSkyDance_Relic._SheetRelics._propertyDetail[idRelic];

            relicName.text = relicDetail.relic;
            
            // An active relic shows its model through RelicHudObject and hides the icon, lock and
            // quest text.
            if (SaveGame._this.dataSaveDetail._listRelic[idRelic]._state == SaveGame.Relic.StateRelic.Relic_Active)
            {
                relicQuest.gameObject.SetActive(false);
                RelicHudObject._this.InitRelicHudCharacterShop(idRelic);
                relicIcon.gameObject.SetActive(false);
                relicMode.gameObject.SetActive(true);
                relicLock.gameObject.SetActive(false);
            }
            else
            {   
                relicLock.gameObject.SetActive(true);

                relicIcon.gameObject.SetActive(true);
                relicMode.gameObject.SetActive(false);
                // An inactive relic shows the gray icon at 60% alpha with the lock marker.
                relicIcon.sprite = RelicHudObject._this._listRelic[idRelic]._iconGray;
                Color color = relicIcon.color;
                color.a = 0.6f;
                relicIcon.color = color;
                relicIcon.SetNativeSize();

                // Quest progress is shown only after the character has been bought.
                if (SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].state == SaveGame.CharacterShop.enumCharacterShopState.notYetBuy)
                {
                    relicQuest.gameObject.SetActive(false);
                }
                else
				{
					relicQuest.gameObject.SetActive(true);
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder ();
					float percent = SaveGame._this.GetPercentRelicQuest(idRelic);

					// The design quest string is used as a format with relicDetail.value as {0}
					// and a newline as {1}. Progress is then appended truncated to a whole
					// percent, so 0.456 becomes "(45%)".
					stringBuilder.AppendFormat(relicDetail.quest, relicDetail.value, "\n");
					stringBuilder.AppendFormat("({0}%)", (int)(percent * 100));
                    relicQuest.text = stringBuilder.ToString();
				}

            }


        }
    }


	/// <summary>
	/// Rebuilds every per-character HUD element for one screen and skin. This covers name, relic,
	/// body sprite, avatar sprite, skin list, prices, trophy count, auto-unlock of trophy
	/// characters, buy or play button, unlock panel and shop info text.
	/// </summary>
	public void ChangeTitle(int indexScreen, int skin)
	{
		Sprite[] sprites = Resources.LoadAll<Sprite> ("SceneGameplay/Ui/texture_packer/TrophyHud");
		GameDesign.FileDesign.SheetCharacter.PropertyDetail detail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail [listCharacter[indexScreen].indexChar];

		Name.text = detail.name;
        SetRelicInfo(listCharacter[indexScreen].indexChar);
		// The character's base prices apply to skin 0 and any skin number the switch below does
		// not list; skins 1 to 5 replace them with their own columns.
		coinBuy = detail.coinBuy;
		trophyBuy = detail.trophyBuy;
		
		listCharacter[indexScreen].characterBody.sprite = listCharacter[indexScreen].ListSkin [skin];
		listCharacter[indexScreen].characterBody.SetNativeSize();

		// Set Avatar animation
		if (SaveGame._this.dataSaveDetail.listCharacterShop [listCharacter [indexScreen].indexChar].state == SaveGame.CharacterShop.enumCharacterShopState.notYetBuy) {
			// Unbought characters get their avatar drawn from the gray sprite set.
			HudAvatarManager._this.listAvatar[indexScreen].ButtonAvatar.image.sprite = HudAvatarManager._this.SetSpriteAvatar (listCharacter[indexScreen].indexChar, skin, HudAvatarManager._this.SpriteAvatarGray);
		}else{
			HudAvatarManager._this.listAvatar[indexScreen].ButtonAvatar.image.sprite = HudAvatarManager._this.SetSpriteAvatar (listCharacter[indexScreen].indexChar, skin, HudAvatarManager._this.SpriteAvatar);
		}

		HudSkinManager._this.SpawnSkin (listCharacter[indexScreen].indexChar, true);

		switch (skin) {
		case 1:
			coinBuy = detail.skin01_coinBuy;
			trophyBuy = detail.skin01_trophyBuy;
			break;
		case 2:
			coinBuy = detail.skin02_coinBuy;
			trophyBuy = detail.skin02_trophyBuy;
			break;
		case 3:
			coinBuy = detail.skin03_coinBuy;
			trophyBuy = detail.skin03_trophyBuy;
			break;
		case 4:
			coinBuy = detail.skin04_coinBuy;
			trophyBuy = detail.skin04_trophyBuy;
			break;
		case 5:
			coinBuy = detail.skin05_coinBuy;
			trophyBuy = detail.skin05_trophyBuy;
			break;
		}
		// Format "n0" prints the integer with group separators and no decimals.
		BuyValue.text = coinBuy.ToString("n0");
		BuyValueLock.text = coinBuy.ToString ("n0");

		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder ();
		stringBuilder.AppendFormat ("{0}/{1}", SaveGame._this.dataSaveDetail.listCharacterShop [listCharacter[indexScreen].indexChar].currentTrophy, trophyBuy);
		TrophyPrice.text = stringBuilder.ToString ();
		// TrophyHud sprites are indexed by character index, not by screen position.
		IconTrophy.sprite = sprites [listCharacter[indexScreen].indexChar];

		// Resets the price widgets and puts the buy sprite on the button before the branches below
		// choose what to show.
		Money.SetActive (false);
		Trophy.SetActive(false);
		CoinBuy.SetActive(false);
		ButtonBuy.interactable = true;
		ButtonBuy.image.sprite = spriteBuy;
		ButtonBuy.image.SetNativeSize ();

		bool needSave = false;

		// Unlocks every unbought character whose coinBuy is negative (trophy-only) and whose
		// currentTrophy has reached trophyBuy, including skin 0. Saves once if any changed.
		// Because this runs before the button logic, a character unlocked here already shows Play.
		for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++) 
		{
			if (SaveGame._this.dataSaveDetail.listCharacterShop [i].state == SaveGame.CharacterShop.enumCharacterShopState.notYetBuy) 
			{
				GameDesign.FileDesign.SheetCharacter.PropertyDetail characterDetail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail [i];
				if (characterDetail.coinBuy < 0 && SaveGame._this.dataSaveDetail.listCharacterShop [i].currentTrophy >= characterDetail.trophyBuy) {
					SaveGame._this.dataSaveDetail.listCharacterShop [i].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
					SaveGame._this.dataSaveDetail.listCharacterShop [i].ListSkin [0].state = SaveGame.SkinCharacter.enumSkinState.unLock;
					needSave = true;
				}
			}			
		}
		if (needSave) {
			SaveGame._this.DataSave ();	
		}

		// Skinn Default
		bool Enough = false;
		// Character 0 with skin 0 always shows Play, whatever its saved state.
		if (listCharacter [indexScreen].indexChar == 0 && skin == 0) {
			Enough = true;

			ButtonBuy.gameObject.SetActive (true);
			ButtonBuy.interactable = true;
			ButtonBuy.image.sprite = spritePlay;
			ButtonBuy.image.SetNativeSize ();
		} 
		// Load new Skin
		else if (SaveGame._this.dataSaveDetail.listCharacterShop [listCharacter [indexScreen].indexChar].ListSkin [skin].state == SaveGame.SkinCharacter.enumSkinState.locked) 
		{  
            // A negative coin price means trophy-only, so the trophy panel is shown and the button
            // image hidden.
            if (coinBuy < 0)
            {

                Trophy.SetActive (true);
                ButtonBuy.interactable = false;
                ButtonBuy.image.gameObject.SetActive(false);
                Enough = false;

            }
			else if (SaveGame._this.dataSaveDetail.currentCoin < coinBuy) {
				Enough = false;

				ButtonBuy.gameObject.SetActive (false);
				Money.SetActive (true);
				CoinBuy.SetActive (true);
			} else {
				Enough = true;

				ButtonBuy.gameObject.SetActive (true);
				Money.SetActive (true);
			}
		} 
		// Character de mua skin
		else if (SaveGame._this.dataSaveDetail.listCharacterShop [listCharacter [indexScreen].indexChar].ListSkin [skin].state == SaveGame.SkinCharacter.enumSkinState.unLock) 
		{
			Enough = true;
			ButtonBuy.gameObject.SetActive (true);
			ButtonBuy.interactable = true;
			ButtonBuy.image.sprite = spritePlay;
			ButtonBuy.image.SetNativeSize ();
		} 
		// Skin da mua
		else 
		{
			Enough = true;

			ButtonBuy.gameObject.SetActive (true);
			ButtonBuy.interactable = true;
			ButtonBuy.image.sprite = spritePlay;
			ButtonBuy.image.SetNativeSize ();
		}

		// A non-default skin of an unbought character shows the unlock panel instead of any buy
		// control.
		if (SaveGame._this.dataSaveDetail.listCharacterShop [listCharacter [indexScreen].indexChar].state == SaveGame.CharacterShop.enumCharacterShopState.notYetBuy && skin != 0) 
		{
			PanelUnlock.SetActive (true);
			NameUnlock.text = detail.name;
			CoinBuy.SetActive (false);
			ButtonBuy.gameObject.SetActive (false);
		} 
		else 
		{
			PanelUnlock.SetActive (false);	

			if (Enough) {
				ButtonBuy.gameObject.SetActive (true);
			}
		}

		InfoPanel.gameObject.SetActive (false);


		// The info panel appears only for locked skins; shop_type 0 also shows text2, shop_type 1
		// leaves it hidden.
		if (SaveGame._this.dataSaveDetail.listCharacterShop [listCharacter [indexScreen].indexChar].ListSkin [skin].state == SaveGame.SkinCharacter.enumSkinState.locked) 
		{
			InfoPanel.gameObject.SetActive (true);
			text2.gameObject.SetActive (false);
		
			if (detail.shop_type == 0) 
			{
				text2.gameObject.SetActive (true);
				text3.text = " Characters Shop";
			} else if (detail.shop_type == 1) 
			{
				text3.text = "Characters Shop Only!";
			}
		}
	}

	/// <summary>
	/// After the overlay reaches 0.7 alpha, builds the model for the character at index but swaps
	/// sprite and model on page index+1, so index+1 must be a valid page.
	/// </summary>
	IEnumerator PlayNext(int index)
	{
		Loading.gameObject.SetActive(true);
		LeanTween.alphaCanvas (LoadingCanvar, 0.7f, 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete(() => {
			listCharacter[index+1].characterBody.gameObject.SetActive(false);
			HudCharacter3dModel._this.InitModel(listCharacter[index].indexChar, SaveGame._this.GetCharacterSkinShopChoosingIndex(listCharacter[index].indexChar));
			listCharacter[index+1].characterModel.gameObject.SetActive(true);
		});

		yield return new WaitForSeconds(0.5f);
		LeanTween.alphaCanvas (LoadingCanvar, 0, 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete (()=>{
			Loading.gameObject.SetActive(false);
		});

		yield return new WaitForSeconds(0.5f);
	}

	public void OnclickButtonBuy()
	{
		{
			// Buys or plays the character on the current page with CurrentSkin, which may be a
			// previewed skin set through LoadSkinInfo.
			HudManager._this.OnButtonCharacterBuyTouch(listCharacter[HorizontalScrollSnap._currentPage].indexChar, CurrentSkin) ;
            CharacterSoundPlay._this.PlaySoundButton();
		}
	}

	bool CanLoadModel()
	{
		// Uses the same speed limit of 20 as HudCharacterUpdate's stale check, so a stale state
		// and a permitted load never overlap.
		return !HorizontalScrollSnap._pointerDown && !HorizontalScrollSnap._lerp && Mathf.Abs(HorizontalScrollSnap._scroll_rect.velocity.x) <= 20;
	}

	/// <summary>
	/// State 1 blocks the state-0 path in HudCharacterUpdate during the GoToScreen animation; the
	/// model loads once the snap's current page equals TargetPage.
	/// </summary>
	public void SetTargetPage(int index)
	{
		TargetPage = index;
		StateLoadModel = 1;
		CurrentSkin = SaveGame._this.dataSaveDetail.listCharacterShop[listCharacter[index].indexChar].indexSkin;

		HorizontalScrollSnap.GoToScreen(TargetPage);
	}

	public void LoadSkinInfo(int skin)
	{
		CurrentSkin = skin;
		StartCoroutine(PlayChangeSkin());
	}

	/// <summary>
	/// Updates the skin selection before and after the swap. Under the loading overlay it rebuilds
	/// the 3D model and title with the previewed skin, then marks the load done.
	/// </summary>
	IEnumerator PlayChangeSkin()
	{
		HudSkinManager._this.UpdateSkinSelect(listCharacter[HorizontalScrollSnap._currentPage].indexChar, CurrentSkin);
		Loading.gameObject.SetActive(true);
		LeanTween.alphaCanvas (LoadingCanvar, 1, 0.5f);

		yield return new WaitForSeconds(0.5f);
		HudCharacter3dModel._this.InitModel(listCharacter[HorizontalScrollSnap._currentPage].indexChar, CurrentSkin);
		ChangeTitle(HorizontalScrollSnap._currentPage, CurrentSkin);
		HudSkinManager._this.UpdateSkinSelect(listCharacter[HorizontalScrollSnap._currentPage].indexChar, CurrentSkin);
		LeanTween.alphaCanvas (LoadingCanvar, 0, 0.5f);

		yield return new WaitForSeconds(0.5f);
		Loading.gameObject.SetActive(false);
		TargetPage = -1;
		StateLoadModel = 2;
	}
}
