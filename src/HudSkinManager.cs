/*
 * Builds and refreshes a row of skin buttons for one character from the save. SpawnSkin destroys
 * the previous buttons and instantiates one copy of the Skin template per saved skin, but only
 * when the character has more than one skin. UpdateAvatarSkin and UpdateSkinSelect then restyle
 * those buttons in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin button. Its index is the position assigned by SpawnSkin.
/// </summary>
public class HudSkinCharacter : MonoBehaviour
{
   public RectTransform Skin;
   public Button        Button;
   public Image         Glow;
   public Image         Avatar;
   public Image         Trock;
   public int           index;

   /// <summary>
   /// Uses the index of the skin passed in, not this object's own index, and hands it to
   /// HudCharacterManager.LoadSkinInfo.
   /// </summary>
   public void OnButtonClickSkin(HudSkinCharacter skin)
   {
      HudCharacterManager._this.LoadSkinInfo(skin.index);
      Debug.Log("Changle Skin " + skin.index);
   }
}

public class HudSkinManager : MonoBehaviour
{
   public static HudSkinManager _this;

   public RectTransform SkinGroup;
   public CanvasGroup   SkinGroupCanvas;
   public HudSkinCharacter Skin;

   /// <summary>
   /// Stays null until the first SpawnSkin call, so both Update methods need SpawnSkin to have run
   /// for the same character.
   /// </summary>
   List<HudSkinCharacter> listSkin;
   int  currentChar;

   IEnumerator CoroutineEffect;

   // Use this for initialization
   void Awake()
   {
      _this = this;
   }

   void Start()
   {
      CoroutineEffect    = null;
   }

   public void SpawnSkin(int indexChar, bool setGroupActive)
   {
      currentChar = indexChar;
      if (listSkin == null)
      {
         listSkin = new List<HudSkinCharacter>();
      }
      else
      {
         for (var i = 0; i < listSkin.Count; i++)
         {
            // Unity's Destroy takes effect at the end of the frame, so the old buttons stay
            // visible until then.
            Destroy(listSkin[i].gameObject);
         }

         listSkin.Clear();
         listSkin = new List<HudSkinCharacter>();

      }

      // A character with one skin or none gets no picker. When setGroupActive is false, the group's
      // visibility is left as it was.
      if (SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].ListSkin.Count > 1)
         {
            if (setGroupActive)
            {
               SkinGroup.gameObject.SetActive(true);
            }

            for (var i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].ListSkin.Count; i++)
            {
               // SetParent with worldPositionStays false keeps the template's local layout. The
               // index is set to the loop position.
               HudSkinCharacter m_skin = Instantiate(Skin);
               m_skin.transform.SetParent(this.transform, false);
               m_skin.transform.localScale = Vector3.one;
               listSkin.Add(m_skin);
               listSkin[i].index = i;
               // The skin in the chossing state gets the glow and a 1.2 scale; all others get no
               // glow and a 1.0 scale.
               if (SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].ListSkin[i].state ==
                   SaveGame.SkinCharacter.enumSkinState.chossing)
               {
                  listSkin[i].Glow.gameObject.SetActive(true);
                  listSkin[i].Skin.localScale = new Vector3(1.2f, 1.2f, 1f);
               }
               else
               {
                  listSkin[i].Glow.gameObject.SetActive(false);
                  listSkin[i].Skin.localScale = new Vector3(1f, 1f, 1f);
               }

               // A locked skin shows the grey avatar and a black Trock; other skins show the
               // normal avatar and a white Trock.
               if (SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].ListSkin[i].state ==
                   SaveGame.SkinCharacter.enumSkinState.locked)
               {
                  listSkin[i].Avatar.sprite = HudAvatarManager._this.SetSpriteAvatar(indexChar, 
                  i, HudAvatarManager._this.SpriteAvatarGray);
                  listSkin[i].Trock.color = Color.black;
               }
               else
               {
                  listSkin[i].Avatar.sprite = HudAvatarManager._this.SetSpriteAvatar(indexChar, 
                  i, HudAvatarManager._this.SpriteAvatar);
                  listSkin[i].Trock.color = Color.white;
               }
				
            }
         }
         else
         {
            if (setGroupActive)
            {
               SkinGroup.gameObject.SetActive(false);
            }
         }
   }

   /// <summary>
   /// Loops over listSkin.Count while reading ListSkin of the given character, so the counts must
   /// match the last spawn.
   /// </summary>
   public void UpdateAvatarSkin(int index)
   {
      {
         for (var i = 0; i < listSkin.Count; i++)
         {
            if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[i].state ==
                SaveGame.SkinCharacter.enumSkinState.locked)
            {
               listSkin[i].Avatar.sprite = HudAvatarManager._this.SetSpriteAvatar(index, 
                  i, HudAvatarManager._this.SpriteAvatarGray);
               listSkin[i].Trock.color = Color.black;
            }
            else
            {
               listSkin[i].Avatar.sprite = HudAvatarManager._this.SetSpriteAvatar(index, 
                  i, HudAvatarManager._this.SpriteAvatar);
               listSkin[i].Trock.color = Color.white;
            }
         }
      }
   }

   /// <summary>
   /// The selected slot always gets the 1.2 scale, but it glows only when it is chossing or unLock.
   /// A selected locked skin is enlarged without a glow.
   /// </summary>
   public void UpdateSkinSelect(int index, int skin)
   {
      {
         for (var i = 0; i < listSkin.Count; i++)
         {
            if (skin == i)
            {
               if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[i].state ==
                   SaveGame.SkinCharacter.enumSkinState.chossing||
                   SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[i].state ==
                   SaveGame.SkinCharacter.enumSkinState.unLock)
               {
                  listSkin[i].Glow.gameObject.SetActive(true);
               }
               else
               {
                  listSkin[i].Glow.gameObject.SetActive(false);
               }
            }
            else
            {
               listSkin[i].Glow.gameObject.SetActive(false);
            }

            if (skin == i)
            {
               listSkin[i].Skin.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
               listSkin[i].Skin.localScale = new Vector3(1f, 1f, 1f);
            }
         }
      }
   }
}
