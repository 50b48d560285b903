/*
 * Tests for the character shop: card and avatar order, scrolling between pages, skin taps, buying
 * with coins, unlocking by trophies, and the relic panel. Every check reads state through
 * singletons such as SaveGame._this, HudCharacterManager._this and HudAvatarManager._this. Restart
 * edits the save, writes it to disk and starts again, so the shop builds from the edited data. The
 * model names in the tests number characters from 1: character index 3 loads Man_4, and index 13
 * loads Man_14.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

public class CharacterShopTests : Play
{
    static SaveGame.DataSaveDetail Save { get { return SaveGame._this.dataSaveDetail; } }
    static HudCharacterManager Shop { get { return HudCharacterManager._this; } }
    /// <summary>
    /// Reads the page from the single HorizontalScrollSnap that Find returns.
    /// </summary>
    static int Page { get { return Find<HorizontalScrollSnap>()._currentPage; } }
    static HudCharacterModel[] Cards { get { return Shop.GetComponentsInChildren<HudCharacterModel>(); } }
    static HudAvatar Avatar(int page) { return HudAvatarManager._this.listAvatar[page]; }

    /// <summary>
    /// The first Start makes SaveGame._this and its data exist. The change is then written by
    /// DataSave before the second Start, which runs two frames so the shop is laid out from the
    /// saved values.
    /// </summary>
    void Restart(System.Action<SaveGame.DataSaveDetail> change)
    {
        Start();
        change(Save);
        SaveGame._this.DataSave();
        Start("frames 2");
    }

    [Fact]
    public void CardsAndAvatarsFollowSortIndexAndOpenOnTheChosenCharacter()
    {
        Restart(s => s.indexCharacterChoosing = 2);
        // Cards follow sort order, not index order. Character 2 sits at position 1, so choosing it
        // opens on page 1, and the avatars must line up with the cards one for one.
        Assert.Equal(new[] { 0, 2, 1, 3, 5, 4, 6, 7, 9, 8, 10, 11, 12, 13, 14 }, Cards.Select(c => c.indexChar));
        Assert.Equal(Cards.Select(c => c.indexChar), HudAvatarManager._this.listAvatar.Select(a => a.avatarIndex));
        Assert.Equal(1, Page);
        Assert.Equal("Pilot", Shop.Name.text);
        Assert.Equal(3, HudSkinManager._this.GetComponentsInChildren<HudSkinCharacter>().Length);
    }

    [Fact]
    public void EachFrameTheShopFollowsThePageAndLoadsTheModelOnceSettled()
    {
        // Ten frames after SetTargetPage, the name still shows another card. Page 3 (Diver, 1,500)
        // is only reached after 60 more frames, and its 3D model after a further 70.
        Start("frames 70", "call HudCharacterManager SetTargetPage 3", "frames 10");
        Assert.Equal("Skater", Shop.Name.text);
        Run("frames 60");
        Assert.Equal(3, Page);
        Assert.Equal("Diver", Shop.Name.text);
        Assert.Equal("1,500", Shop.BuyValue.text);
        Run("frames 70");
        Assert.Equal("Man_4_Skin_1(Clone)", HudCharacter3dModel._this._currentModel.name);
        // The settled card shows its 3D model and hides its 2D body at full scale. The next card
        // is shrunk to 0.6 and tinted to 0.7 of white. The centred avatar has scale 1 and the
        // first avatar has 0.75.
        Assert.True(Cards[3].characterModel.gameObject.activeSelf);
        Assert.False(Cards[3].characterBody.gameObject.activeSelf);
        Assert.Equal(Vector3.one, Cards[3].characterBody.transform.localScale);
        Assert.Equal(0.6f, Cards[4].characterBody.transform.localScale.x, 3);
        Assert.Equal(Color.white * 0.7f, Cards[4].characterBody.color);
        Assert.Equal(Vector3.one, Avatar(3).ButtonRect.localScale);
        Assert.Equal(0.75f, Avatar(0).ButtonRect.localScale.x);
    }

    [Fact]
    public void TappingAnAvatarGoesToItsPage()
    {
        Start("call HudAvatar#4 ChooseAvatar HudAvatar#4", "frames 90");
        Assert.Equal(4, Page);
        Assert.Equal("Robot", Shop.Name.text);
        // Screen.width is 720, so the chosen avatar must be centred within 300 to 420 pixels.
        Assert.InRange(Avatar(4).ButtonRect.position.x, Screen.width / 2f - 60, Screen.width / 2f + 60);
        // 25 + 13 * 50 + 10 + 25 = 710, checked to three decimal places.
        Assert.Equal(25 + 13 * 50 + 10 + 25, HudAvatarManager._this.GetWList(), 3);
    }

    [Fact]
    public void TappingASkinShowsItWithItsPriceAndState()
    {
        // On page 0 (Man_1), skin 2 loads Skin_3. Its price is 500, and the coin display replaces
        // the buy button.
        Start("call HudSkinCharacter#2 OnButtonClickSkin HudSkinCharacter#2", "frames 40");
        Assert.Equal("500", Shop.BuyValue.text);
        Assert.False(Shop.ButtonBuy.gameObject.activeSelf);
        Assert.True(Shop.CoinBuy.activeSelf);
        Assert.Equal("Man_1_Skin_3(Clone)", HudCharacter3dModel._this._currentModel.name);

        // Avatar 1 is the Pilot card. Tapping its skin 1 opens the unlock panel named after that
        // character instead of showing a price.
        Run("call HudAvatar#1 ChooseAvatar HudAvatar#1", "frames 90", "call HudSkinCharacter#1 OnButtonClickSkin HudSkinCharacter#1", "frames 40");
        Assert.True(Shop.PanelUnlock.activeSelf);
        Assert.Equal("Pilot", Shop.NameUnlock.text);
    }

    [Fact]
    public void TheBuyButtonBuysWhenCoinsSufficeElseDoesNothingAndChoosesWhatIsOwned()
    {
        // 1200 coins buy Pilot, character 2, leaving 200. That balance must reach the save, the
        // top HUD and SaveGame.xml on disk.
        Restart(s => s.currentCoin = 1200);
        Run("call HudAvatar#1 ChooseAvatar HudAvatar#1", "frames 90", "call HudCharacterManager OnclickButtonBuy");
        Assert.Equal(200, Save.currentCoin);
        Assert.Equal(SaveGame.CharacterShop.enumCharacterShopState.bough, Save.listCharacterShop[2].state);
        Assert.Same(Shop.spritePlay, Shop.ButtonBuy.image.sprite);
        Assert.Equal("200", TopHud._this.TextCoin.text);
        Assert.Contains("<currentCoin>200</currentCoin>", File.ReadAllText(Path.Combine(DataPath, "SaveGame.xml")));

        // Diver costs 1,500 and only 200 coins remain, so nothing changes and the character stays
        // notYetBuy.
        Run("call HudAvatar#3 ChooseAvatar HudAvatar#3", "frames 90", "call HudCharacterManager OnclickButtonBuy");
        Assert.Equal(200, Save.currentCoin);
        Assert.Equal(SaveGame.CharacterShop.enumCharacterShopState.notYetBuy, Save.listCharacterShop[3].state);

        // Pressing the button on an owned character chooses it: its first skin becomes chossing,
        // and the world model becomes Man_3. The fresh Start proves that the choice was saved.
        Run("call HudAvatar#1 ChooseAvatar HudAvatar#1", "frames 90", "call HudCharacterManager OnclickButtonBuy");
        Assert.Equal(2, Save.indexCharacterChoosing);
        Assert.Equal(SaveGame.SkinCharacter.enumSkinState.chossing, Save.listCharacterShop[2].ListSkin[0].state);
        Assert.Equal("Man_3_Skin_1(Clone)", WorldCharacter._this._currentCharacterModel.name);
        Start();
        Assert.Equal(2, SaveGame._this.GetCharacterShopChoosingIndex());
    }

    [Fact]
    public void ATrophyOnlyCharacterIsOwnedOnceItsTrophiesReachTheTarget()
    {
        // The trophy target for character 13 is 10. With 9 trophies it stays notYetBuy with a gray
        // avatar. With 10 it is owned on load, and the button plays instead of buying.
        Restart(s => s.listCharacterShop[13].currentTrophy = 9);
        Assert.Equal(SaveGame.CharacterShop.enumCharacterShopState.notYetBuy, Save.listCharacterShop[13].state);
        Assert.Contains(Avatar(13).ButtonAvatar.image.sprite, HudAvatarManager._this.SpriteAvatarGray);

        Restart(s => s.listCharacterShop[13].currentTrophy = 10);
        Assert.Equal(SaveGame.CharacterShop.enumCharacterShopState.bough, Save.listCharacterShop[13].state);
        Assert.Contains(Avatar(13).ButtonAvatar.image.sprite, HudAvatarManager._this.SpriteAvatar);
        Run("call HudAvatar#13 ChooseAvatar HudAvatar#13", "frames 90");
        Assert.True(Shop.ButtonBuy.gameObject.activeSelf);
        Assert.Same(Shop.spritePlay, Shop.ButtonBuy.image.sprite);
        Run("call HudCharacterManager OnclickButtonBuy");
        Assert.Equal("Man_14_Skin_1(Clone)", WorldCharacter._this._currentCharacterModel.name);
    }

    [Fact]
    public void TheRelicPanelShowsTheCharactersRelicByItsState()
    {
        Start("call HudCharacterManager ChangeTitle 2 0");
        Assert.Equal("Golden Shoe", Shop.relicName.text);
        Assert.False(Shop.relicQuest.gameObject.activeSelf);
        Assert.Equal("RelicGray0", Shop.relicIcon.sprite.name);

        // Once character 1 is owned, the quest text appears. Progress 456 shows as 45%, because
        // 456 of 1000 is 45.6 and the percentage is cut, not rounded.
        Save.listCharacterShop[1].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
        Save._listRelic[0]._progress = 456;
        Run("call HudCharacterManager ChangeTitle 2 0");
        Assert.Equal("Run 1000 meters\nin one game(45%)", Shop.relicQuest.text);

        // An active relic turns on relic mode and shows only the first relic's 3D model.
        Save._listRelic[0]._state = SaveGame.Relic.StateRelic.Relic_Active;
        Run("call HudCharacterManager ChangeTitle 2 0");
        Assert.True(Shop.relicMode.gameObject.activeSelf);
        Assert.True(RelicHudObject._this._listRelic[0]._model.activeSelf);
        Assert.False(RelicHudObject._this._listRelic[1]._model.activeSelf);
    }
}
