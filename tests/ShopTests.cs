/*
 * Exercises the shop screen through HudShopManager. It covers items built from design data and the
 * save, tab scrolling and highlighting, in-app purchases answered through the Store hooks, the
 * social-page reward, quest skips, the treasure box, restoring purchases and the timed triple-coin
 * offer. Items are addressed by the host references in the table below. Tests edit SaveGame fields
 * directly and then call ConfigButton, which lays the items out again from the save.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : Play
{
    // HudShopItem#n in the scene: MustHave rows 0, 1, 7, 100 are #0-#3, SingleUse 0-3 are #4-#7, Coins 2-6 are
    // #8-#12 and Other 0 is #13.
    const string Triple = "HudShopItem#0", Starter = "HudShopItem#1", Double = "HudShopItem#2", Social = "HudShopItem#3";
    const string Treasure = "HudShopItem#4", Coins2 = "HudShopItem#8", Restore = "HudShopItem#13";
    /// <summary>
    /// Quest(1) is HudShopItem#5, which is SingleUse row 1 in the table above.
    /// </summary>
    static string Quest(int slot) { return "HudShopItem#" + (4 + slot); }
    static HudShopItem Item(string reference) { return (HudShopItem)Host.Find(reference); }
    static SaveGame.DataSaveDetail Save { get { return SaveGame._this.dataSaveDetail; } }
    static HudShopManager Shop { get { return HudShopManager._this; } }
    static string Click(string item) { return "call HudShopManager OnClicked " + item; }

    /// <summary>
    /// The balance is set after Start and then ConfigButton runs, so the buy buttons' interactable
    /// state reflects the new amount.
    /// </summary>
    void StartWithCoins(int coins)
    {
        Start();
        Save.currentCoin = coins;
        Run("call HudShopManager ConfigButton");
    }

    [Fact]
    public void ItemsAreSetUpFromTheDesignAndTheSave()
    {
        Start();
        Assert.Equal("Pile of Coins", Item(Coins2).TitleText.text);
        Assert.Equal("2,000", Item(Coins2).ValueText.text);
        Assert.Equal("$0.99", Item(Coins2).PriceText.text);
        Assert.True(Item(Triple).gameObject.activeSelf);
        // With the triple offer showing, the double-coin item stays hidden, and so does Coins row
        // 6 (#12).
        Assert.False(Item(Double).gameObject.activeSelf);
        Assert.False(Item("HudShopItem#12").gameObject.activeSelf);
        Assert.Equal("Survive for 00:20", Item(Quest(1)).QuestText.text);
        Assert.Equal("1,000", Item(Quest(1)).QuestCoin.text);
        Assert.True(Shop.ButtonMustHave.gameObject.activeSelf);
        Assert.True(Shop.ButtonSingleUse.gameObject.activeSelf);
        // The quest reads "Survive for 00:20", so a stored value of 10 shows as 50%.
        Save.questValue[(int)QuestHudManager.enumTypeQuest.survice_01] = 10;
        Run("call HudShopManager ConfigButton");
        Assert.Equal("50%", Item(Quest(1)).QuestPercent.text);

        // When every must-have is owned and every quest is complete, the must-have group and the
        // single-use tab both hide.
        Save.isDoubleCoin = Save.isHasStarterPack = Save.isLikeFB = true;
        Save.questState = new[] { SaveGame.enumQuestState.Complete, SaveGame.enumQuestState.Complete, SaveGame.enumQuestState.Complete };
        Run("call HudShopManager ConfigButton");
        Assert.False(Shop.MustHaveItemGroup.activeSelf);
        Assert.False(Shop.ButtonSingleUse.gameObject.activeSelf);
    }

    [Fact]
    public void ATabTapScrollsToItsGroupAndTheHighlightFollowsTheScroll()
    {
        Start("call HudShopManager OnButtonTagCoinsClick", "frames 40");
        // The coins tab scrolls the view to -1600. The tapped tab becomes non-interactable to mark
        // it, while the others stay interactable.
        Assert.Equal(-1600, Shop.ViewSroll.position.x, 1);
        Assert.False(Shop.ButtonCoin.interactable);
        Assert.True(Shop.ButtonMustHave.interactable);
        Run("call HudShopManager OnButtonTagOtherClick", "frames 40");
        Assert.False(Shop.ButtonOther.interactable);
        Run("call HudShopManager OnButtonTagSingleClick", "frames 40");
        Assert.False(Shop.ButtonSingleUse.interactable);
        Run("call HudShopManager OnButtonTagMustHaveClick", "frames 40");
        Assert.False(Shop.ButtonMustHave.interactable);
        Assert.True(Shop.ButtonSingleUse.interactable);
    }

    [Fact]
    public void AnIAPItemAsksTheStoreWhichAnswersUnpaidUnlessATestApproves()
    {
        // Without an approval for the product id, the click pays nothing.
        Start(Click(Coins2));
        Assert.Equal(0, Save.currentCoin);

        Store.ApprovePurchase("com.example.game.coins1");
        Run(Click(Coins2));
        Assert.Equal(2000, Save.currentCoin);
        Store.ApprovePurchase("com.example.game.starterpack");
        Store.ApprovePurchase("com.example.game.triplecoin");
        Run(Click(Starter), Click(Triple));
        // The 2000 coins from the first pack plus the starter pack and triple coin together come
        // to 7000. Once triple coin is owned, the double-coin item stays hidden as well.
        Assert.Equal(7000, Save.currentCoin);
        Assert.True(Save.isHasStarterPack && Save.isDoubleCoin);
        Assert.False(Item(Starter).gameObject.activeSelf || Item(Triple).gameObject.activeSelf || Item(Double).gameObject.activeSelf);
    }

    [Fact]
    public void TheSocialPageRewardsOnlyAfterAPauseOfOverThreeSeconds()
    {
        // Pausing and resuming at once gives no reward. Only the second attempt, with more than
        // three seconds of real time in between, pays out.
        Start(Click(Social), "pause", "resume");
        Assert.Equal("https://www.facebook.com/example.game.page", Application.lastOpenedURL);
        Assert.False(Save.isLikeFB);

        Run(Click(Social), "pause");
        Thread.Sleep(3100);
        Run("resume");
        Assert.True(Save.isLikeFB);
        // The reward marks the like, makes character 14 bought and hides the social item.
        Assert.Equal(SaveGame.CharacterShop.enumCharacterShopState.bough, Save.listCharacterShop[14].state);
        Assert.False(Item(Social).gameObject.activeSelf);
    }

    [Fact]
    public void AQuestSkipTakesItsCoinsAndTheThirdMovesToTheNextGroup()
    {
        StartWithCoins(2500);
        // Each skip costs 1000, so two skips take 2500 down to 500. The third skip then lacks the
        // coins and leaves its quest in progress.
        Run(Click(Quest(1)), Click(Quest(2)));
        Assert.Equal(500, Save.currentCoin);
        Assert.Equal(SaveGame.enumQuestState.Complete, Save.questState[1]);
        Assert.False(Item(Quest(1)).gameObject.activeSelf);
        Run(Click(Quest(3)));
        Assert.Equal(500, Save.currentCoin);
        Assert.Equal(SaveGame.enumQuestState.InProgress, Save.questState[2]);

        // With 1000 coins the third skip clears the group. This logs the analytics event, advances
        // the group to 1, raises the score multiplier to 2, resets every quest to in progress and
        // shows the next group's price of 1,200.
        Save.currentCoin = 1000;
        Assert.Contains("Analytics user_skip_quest challenge=0, quest_id=jump_03", Run(Click(Quest(3))));
        Assert.Equal(1, Save.currentQuestGroup);
        Assert.Equal(2, Save.currentMultiScore);
        Assert.All(Save.questState, q => Assert.Equal(SaveGame.enumQuestState.InProgress, q));
        Assert.Equal("1,200", Item(Quest(1)).QuestCoin.text);
    }

    [Fact]
    public void TheTreasureBoxCostsFiveHundredCoinsAndHoldsACharacter()
    {
        StartWithCoins(499);
        // At 499, one coin short, the button is disabled and a click changes nothing.
        Assert.False(Item(Treasure).ButtonBuy.interactable);
        Run(Click(Treasure));
        Assert.Equal(499, Save.currentCoin);

        StartWithCoins(600);
        Assert.True(Item(Treasure).ButtonBuy.interactable);
        // 600 - 500 leaves 100. Two characters are now bought: the one owned from the first start
        // and the one from the box.
        Run(Click(Treasure));
        Assert.Equal(100, Save.currentCoin);
        Assert.Equal(2, Save.listCharacterShop.Count(c => c.state == SaveGame.CharacterShop.enumCharacterShopState.bough));

        StartWithCoins(600);
        // When every character is already owned, the box takes no coins.
        Save.listCharacterShop.ForEach(c => c.state = SaveGame.CharacterShop.enumCharacterShopState.bough);
        Run(Click(Treasure));
        Assert.Equal(600, Save.currentCoin);
    }

    [Fact]
    public void RestoringPurchasesGivesBackWhatIsKeptForGoodAndPaysNoCoins()
    {
        // Restoring before anything has been bought sets nothing.
        Start(Click(Restore));
        Assert.False(Save.isDoubleCoin);

        foreach (var id in new[] { "com.example.game.coins1", "com.example.game.starterpack", "com.example.game.triplecoin" })
            Store.ApprovePurchase(id);
        Run(Click(Coins2), Click(Starter), Click(Triple));
        Assert.Equal(7000, Save.currentCoin);
        // Restore gives back the owned-for-good flags but not the coin pack. Running it twice
        // still leaves 7000.
        Save.isDoubleCoin = Save.isHasStarterPack = false;
        Run(Click(Restore), Click(Restore));
        Assert.True(Save.isDoubleCoin && Save.isHasStarterPack);
        Assert.Equal(7000, Save.currentCoin);
    }

    [Fact]
    public void TheTripleCoinOfferCountsDownAndTheBoxesPulse()
    {
        Start("frames 10");
        // The offer title counts down in hours, minutes and seconds from just under a day.
        Assert.Matches(@"^23:59:\d\d$", Item(Triple).TitleText.text);
        float first = Item(Social).BoxGL.alpha;
        Run("frames 9");
        float low = Item(Social).BoxGL.alpha;
        Run("frames 10");
        // The box alpha starts below 1, falls, then rises again, which is the pulse.
        Assert.True(first < 1 && low < first && Item(Social).BoxGL.alpha > low);

        // Moving the offer's time into the past swaps the triple item for the double one on the
        // next frame.
        Save.timeBuyDoubleCoin = DateTime.Now.AddSeconds(-1);
        Run("frames 1");
        Assert.False(Item(Triple).gameObject.activeSelf);
        Assert.True(Item(Double).gameObject.activeSelf);
    }
}
