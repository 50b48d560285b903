/*
 * Builds and refreshes a row of character avatar buttons from saved shop data. Init loads color
 * and gray sprite sheets and creates one HudAvatar per shop entry, in design-sheet sort_index
 * order. It stores each entry's shop index in avatarIndex, which the later methods use to reach
 * the shop entry. Init must run before UpdateStatusAvatar, GetWList or AvatarConfig, since they
 * index listAvatar.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class HudAvatarManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other components can reach the active instance.
	/// </summary>
	public static HudAvatarManager _this;

	public Sprite _new;

	public Sprite _limit;

	public Sprite _free;

	public HudAvatar Avatar;

	public List<HudAvatar> listAvatar;

	public ScrollRect scrollRect;

	public RectTransform contentPanel;

	public Sprite[] SpriteAvatar;

	public Sprite[] SpriteAvatarGray;

	private void Awake()
	{
		_this = this;
	}

	public void Init()
	{
		// SetSpriteAvatar searches both sheets by sprite name, so their sprites are expected to be
		// named M{char}_S{skin}.
		SpriteAvatar = Resources.LoadAll<Sprite>("SceneGameplay/Ui/texture_packer/avatar");
		SpriteAvatarGray = Resources.LoadAll<Sprite>("SceneGameplay/Ui/texture_packer/avatarGray");
		listAvatar = new List<HudAvatar>();
		int indexCharacterSort = 0;
		// Each pass of the outer loop places one button. Pass indexCharacterSort finds the shop
		// entry with that sort_index, so a button's position in listAvatar equals its sort_index.
		while (indexCharacterSort < SaveGame._this.dataSaveDetail.listCharacterShop.Count)
		{
			for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
			{
				// sort_index is read from the design sheet at the same index i used for the shop
				// list, so the two lists are treated as parallel.
				if (indexCharacterSort != GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i].sort_index)
				{
					continue;
				}
				HudAvatar hudAvatar = Instantiate(Avatar);
				hudAvatar.transform.SetParent(transform, false);
				listAvatar.Add(hudAvatar);
				// Exactly one button is added per pass, so listAvatar[indexCharacterSort] is the
				// button just created.
				listAvatar[indexCharacterSort].avatarIndex = i;
				listAvatar[indexCharacterSort].status.gameObject.SetActive(false);
				if (SaveGame._this.dataSaveDetail.listCharacterShop[i].status != SaveGame.CharacterShop.enumCharacterStatus.c_None)
				{
					listAvatar[indexCharacterSort].status.gameObject.SetActive(true);
					switch (SaveGame._this.dataSaveDetail.listCharacterShop[i].status)
					{
					case SaveGame.CharacterShop.enumCharacterStatus.c_New:
						listAvatar[indexCharacterSort].status.sprite = _new;
						break;
					case SaveGame.CharacterShop.enumCharacterStatus.c_Free:
						listAvatar[indexCharacterSort].status.sprite = _free;
						break;
					case SaveGame.CharacterShop.enumCharacterStatus.c_Limited:
						listAvatar[indexCharacterSort].status.sprite = _limit;
						break;
					}
				}
				if (SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.notYetBuy)
				{
					// A character that is not yet bought shows the gray version of its currently
					// chosen skin.
					listAvatar[indexCharacterSort].ButtonAvatar.image.sprite = SetSpriteAvatar(i, SaveGame._this.GetCharacterSkinShopChoosingIndex(i), SpriteAvatarGray);
				}
				else
				{
					listAvatar[indexCharacterSort].ButtonAvatar.image.sprite = SetSpriteAvatar(i, SaveGame._this.GetCharacterSkinShopChoosingIndex(i), SpriteAvatar);
				}
				indexCharacterSort++;
				// Stops scanning once the matching entry is placed, so the outer loop moves on to
				// the next sort_index.
				break;
			}
		}
		// Highlights the character shown on the current scroll page once all buttons exist.
		AvatarConfig(HudCharacterManager._this.GetIndexCharFormScreen(HudCharacterManager._this.HorizontalScrollSnap._currentPage));
	}

	public void UpdateStatusAvatar()
	{
		for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
		{
			listAvatar[i].status.gameObject.SetActive(false);
			// Button i sits at sort position i, so the shop entry is looked up through avatarIndex
			// rather than i.
			if (SaveGame._this.dataSaveDetail.listCharacterShop[listAvatar[i].avatarIndex].status != SaveGame.CharacterShop.enumCharacterStatus.c_None)
			{
				listAvatar[i].status.gameObject.SetActive(true);
				switch (SaveGame._this.dataSaveDetail.listCharacterShop[listAvatar[i].avatarIndex].status)
				{
				case SaveGame.CharacterShop.enumCharacterStatus.c_New:
					listAvatar[i].status.sprite = _new;
					break;
				case SaveGame.CharacterShop.enumCharacterStatus.c_Free:
					listAvatar[i].status.sprite = _free;
					break;
				case SaveGame.CharacterShop.enumCharacterStatus.c_Limited:
					listAvatar[i].status.sprite = _limit;
					break;
				}
			}
		}
	}

	public Sprite SetSpriteAvatar(int indexChar, int indexSkin, Sprite[] list)
	{
		for (int i = 0; i < list.Length; i++)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Names are 1-based, so character index 2 with skin index 0 gives M3_S1.
			stringBuilder.AppendFormat("M{0}_S{1}", indexChar + 1, indexSkin + 1);
			if (list[i].name.Equals(stringBuilder.ToString()))
			{
				return list[i];
			}
		}
		// With no name match, the first sprite of the sheet is returned.
		return list[0];
	}

	public float GetWList()
	{
		// Returns the horizontal world-space distance between the first and last button pivots,
		// ignoring button width; with one button it is 0.
		return listAvatar[listAvatar.Count - 1].ButtonRect.position.x - listAvatar[0].ButtonRect.position.x;
	}

	public void AvatarConfig(int indexChar)
	{
		for (int i = 0; i < listAvatar.Count; i++)
		{
			if (indexChar == listAvatar[i].avatarIndex)
			{
				listAvatar[i].ButtonRect.localScale = new Vector3(1f, 1f, 1f);
				// The selected button is full scale and 60 wide, and every other button shrinks to
				// 0.75 scale and 50 wide.
				listAvatar[i].layout.preferredWidth = 60f;
			}
			else
			{
				listAvatar[i].ButtonRect.localScale = new Vector3(0.75f, 0.75f, 1f);
				listAvatar[i].layout.preferredWidth = 50f;
			}
			// Sprites are reassigned here as well, so a purchase or skin change shows once the
			// selection is refreshed.
			if (SaveGame._this.dataSaveDetail.listCharacterShop[listAvatar[i].avatarIndex].state == SaveGame.CharacterShop.enumCharacterShopState.notYetBuy)
			{
				listAvatar[i].ButtonAvatar.image.sprite = SetSpriteAvatar(listAvatar[i].avatarIndex, SaveGame._this.GetCharacterSkinShopChoosingIndex(listAvatar[i].avatarIndex), SpriteAvatarGray);
			}
			else
			{
				listAvatar[i].ButtonAvatar.image.sprite = SetSpriteAvatar(listAvatar[i].avatarIndex, SaveGame._this.GetCharacterSkinShopChoosingIndex(listAvatar[i].avatarIndex), SpriteAvatar);
			}
		}
	}
}
