/*
 * Checks that attachments are placed on blocks and collected by a tap, and that collect flights,
 * started by messages from the app, move the HUD totals after frames run. Each test starts its own
 * TestGame and reads the texts and the recorded calls to the app.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Attachments on blocks and the collect flights: red packet, coin, daily chest, piggy bank, quick coin.
/// </summary>
public class CollectTests
{
    [Fact]
    public void RedPacketGoesOnOneBlockAndATapCollectsIt()
    {
        TestGame game = new TestGame();
        game.StartLevel(2);
        // Only one red packet can be on the board at a time: the first request answers 1 and the
        // second answers 3.
        game.Send("OnReceiveShowCashRedPacketPropEvent", "{'is_need_guide':false}");
        game.Send("OnReceiveShowCashRedPacketPropEvent", "{'is_need_guide':false}");
        Assert.Equal(new[] { "RedPacketCreateResult(1)", "RedPacketCreateResult(3)" }, game.Calls.FindAll(call => call.StartsWith("RedPacketCreateResult")));
        Blocker blocker = LevelManager.Instance.RedPacketBlocker;
        Assert.True(blocker.RedPacket_obj.activeSelf);

        // Tapping the tile that holds the packet collects it and hides its object.
        game.Tap(blocker.SelfTiled.Row, blocker.SelfTiled.Col);

        Assert.Contains("CollectRedPacketProp()", game.Calls);
        Assert.Null(LevelManager.Instance.RedPacketBlocker);
        Assert.False(blocker.RedPacket_obj.activeSelf);
        // All 100 blocks are still there, so the tap only collected the packet and cleared no
        // blocks.
        Assert.Equal(100, game.Map.GetLastBlockerNum());
    }

    [Fact]
    public void NoRedPacketOnABoardOfFifteenBlocksOrFewer()
    {
        TestGame game = new TestGame();
        // Level 1 has 12 blocks, no more than 15, so the request answers 2 and no packet is
        // placed.
        game.StartLevel(1);
        game.Send("OnReceiveShowCashRedPacketPropEvent", "{'is_need_guide':false}");
        Assert.Contains("RedPacketCreateResult(2)", game.Calls);
        Assert.Null(LevelManager.Instance.RedPacketBlocker);
    }

    [Fact]
    public void CoinAndDailyChestAreCollectedByATapAndTellTheApp()
    {
        TestGame game = new TestGame();
        game.StartLevel(2);
        game.Send("OnReceiveShowCoinPropEvent", "{'is_need_guide':false}");
        game.Send("CheckDailyChest", "false");
        Blocker coin = LevelManager.Instance.CoinBlocker;
        Blocker chest = LevelManager.Instance.DailyChestBlocker;
        // The coin and the chest are put on different blocks, so each one gets its own tap.
        Assert.NotEqual(coin.ID, chest.ID);

        game.Tap(coin.SelfTiled.Row, coin.SelfTiled.Col);
        // Each tap tells the app what it collected. The coin is removed from its block and the
        // chest holder is cleared.
        game.Tap(chest.SelfTiled.Row, chest.SelfTiled.Col);

        Assert.Contains("CollectCoinProp()", game.Calls);
        Assert.Contains("CollectDailyChestProp()", game.Calls);
        Assert.Equal(ENCollectType.enNone, coin.AttachmentType);
        Assert.Null(LevelManager.Instance.DailyChestBlocker);
    }

    [Fact]
    public void CollectFlightsEndInTheHudTotals()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        game.Send("OnReceiveCollectAnimDataEvent", "{'type':1,'totalCoin':20000}");
        game.Send("OnReceiveCollectAnimDataEvent", "{'type':2,'totalCoin':3.5}");
        // No frame has run yet, so the coin text still shows its starting value.
        Assert.Equal("12345", game.Text("Coin_Text"));

        // One second is 50 frames, enough for both flights to land. The red packet total is shown
        // with two decimals (3.5 becomes "3.50").
        PlayerLoop.Run(1f);

        Assert.Equal("20000", game.Text("Coin_Text"));
        Assert.Equal("≈2元", game.Text("MoneyCoin_Text"));
        Assert.Equal("3.50", game.Text("RedPacket_Text"));
    }

    [Fact]
    public void PiggyBankShowsItsBubbleAndTheCoinsFlownIn()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        game.Send("OnShowStorageCoinBubbleEvent", "{'text':'存了 88 金币'}");
        // The bubble text from the message is shown as it was sent.
        Assert.Equal("存了 88 金币", game.Text("Dialog_txt"));

        game.Send("OnShowCollectStorageCoinAnimEvent", "{'total_coin':88}");
        // After the flight the piggy coin text shows the total that was sent, and the bubble is
        // hidden.
        PlayerLoop.Run(3f);

        Assert.Equal("88", game.Text("Coin_txt"));
        Assert.False(game.Hud.PiggyRoot.Dialog_obj.activeSelf);
    }

    [Fact]
    public void QuickCoinRewardFliesIntoTheCoinTotal()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        game.Send("OnSendQuickCoinEnterInfoEvent", "{'is_show':true}");
        // Showing the entrance gives the reward flight a target rect.
        Assert.NotNull(game.Hud.QuickCoinMono.GetQuickCoinRect());

        game.Send("OnShowQuickCoinRewardAnimEvent", "{'reward_value':100}");
        PlayerLoop.Run(1f);

        // The reward of 100 is added to the starting 12345, giving 12445.
        Assert.Equal("12445", game.Text("Coin_Text"));
    }
}
