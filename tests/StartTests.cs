/*
 * Checks the start-up path, the routing of the app's messages, and the framework helpers: event
 * dispatcher, interceptable coroutine, resource pool and list-clearing scope. The game tests read
 * TestGame's recorded bridge calls and HUD texts, while the helper tests drive their types
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FSGameFrameWork;
using SoftMasking;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the Android bridge and the framework.
/// </summary>
public class StartTests
{
    [Fact]
    public void StatusThenNextLevelStartsTheLevelAndShowsItOnTheHud()
    {
        TestGame game = new TestGame();
        // Construction runs one frame, in which the game asks the app for exactly these five
        // values in this order.
        Assert.Equal(new[] { "GetTopOffsetValue()", "GetPropOptimizeInfo()", "GetEffectOptimizeInfo()", "GetBubbleGuide()", "GetGoldToScoreSwitch()" }, game.Calls);

        game.StartLevel(1);

        Assert.Equal(ENPlayState.enPlay, LevelManager.Instance.PlayState);
        Assert.Equal(12, game.Map.GetLastBlockerNum());
        Assert.Equal("1", game.Text("NewCurrentLevel_txt"));
        Assert.Equal("0", game.Text("NewCurrentScore_txt"));
        Assert.Contains("OnStartGame(false)", game.Calls);
        Assert.Contains("GetStarTargetScoreValueList(1)", game.Calls);
    }

    [Fact]
    public void NextLevelWaitsForTheGameStatus()
    {
        TestGame game = new TestGame();
        // Next-level data sent before any game status leaves the board empty, though the coin
        // total already shows.
        game.Send("OnReceiveLoadNextLevelDataEvent", "{'color_count_type':4,'total_coin':500,'highest_level':1}");
        PlayerLoop.Run(3f);
        Assert.Equal(0, game.Map.GetLastBlockerNum());
        Assert.Equal("500", game.Text("Coin_Text"));

        // The status that follows starts the level, so it does not have to come first as it does
        // in StartLevel.
        game.Send("OnReceiveGameStatusEvent", "{'color_count_type':4,'is_game_guide_level':true,'is_new_ui':true,'highest_level':1}");
        PlayerLoop.Run(3f);
        Assert.Equal(ENPlayState.enPlay, LevelManager.Instance.PlayState);
    }

    [Fact]
    public void ReceiverRoutesTheAppsEventsAndCalls()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);

        game.Send("ShowLotteryState", "true");
        game.Send("ShowFloatTreasureBox");
        game.Send("ShowReceiveCoinBtn");
        Assert.True(game.Hud.Lottery_Root_obj.activeSelf);
        Assert.True(game.Hud.TreasureBox.gameObject.activeSelf);
        Assert.True(game.Hud.ReceiveCoin_Root_obj.activeSelf);

        game.Send("HideReceiveCoinBtn");
        game.Send("ShowLotteryState", "false");
        Assert.False(game.Hud.ReceiveCoin_Root_obj.activeSelf);
        Assert.False(game.Hud.Lottery_Root_obj.activeSelf);

        // The receiver's method names map onto HUD objects; QuitGame hides the whole HUD root.
        game.Send("QuitGame");
        Assert.False(game.Hud.Root.activeSelf);
    }

    [Fact]
    public void DispatcherIsTypedAndForgetsRemovedListeners()
    {
        List<long> got = new List<long>();
        Action<long> listener = got.Add;
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_RefreshCoinValue, listener);
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_RefreshCoinValue, 7L);
        // The listener takes a long, so notifying with an int fails with a cast error instead of
        // being converted.
        Assert.Throws<InvalidCastException>(() => EventDispatcher.Notify(GlobalEventsName.Events_Receive_RefreshCoinValue, 7));
        // An event keeps one delegate type, so a parameterless listener on it is refused.
        Assert.Throws<ArgumentException>(() => EventDispatcher.AddListener(GlobalEventsName.Events_Receive_RefreshCoinValue, () => { }));

        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_RefreshCoinValue, listener);
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_RefreshCoinValue, 8L);
        // After removal the 8 never arrives, so only the first value is recorded.
        Assert.Equal(new[] { 7L }, got);
    }

    [Fact]
    public void InterceptableEnumeratorHandsTheExceptionToItsCatchBlock()
    {
        Exception caught = null;
        InterceptableEnumerator routine = new InterceptableEnumerator(Throwing());
        routine.RegisterCatchBlock(e => caught = e);

        // The first step yields normally; the second throws inside Throwing, which goes to the
        // catch block and ends the routine with false instead of escaping.
        Assert.True(routine.MoveNext());
        Assert.False(routine.MoveNext());
        Assert.IsType<InvalidOperationException>(caught);
    }

    private static IEnumerator Throwing()
    {
        yield return null;
        throw new InvalidOperationException();
    }

    [Fact]
    public void PoolHandsBackAPushedObjectOnlyAfterItsDelay()
    {
        new TestGame();
        GameObject first = ResourcePool.Instance.Pop(GlobalResPath.SquareNormalBang);
        // A pushed object waits out its delay, one second here, before it can be handed out again,
        // so this pop gives another object.
        ResourcePool.Instance.Push(GlobalResPath.SquareNormalBang, first, 1f);
        Assert.NotSame(first, ResourcePool.Instance.Pop(GlobalResPath.SquareNormalBang));

        PlayerLoop.Run(1.1f);
        Assert.False(first.activeSelf);
        // After the delay the object is inactive and the next pop returns it.
        Assert.Same(first, ResourcePool.Instance.Pop(GlobalResPath.SquareNormalBang));
    }

    [Fact]
    public void ClearListAtExitClearsTheListWhenDisposed()
    {
        List<int> list = new List<int> { 1, 2 };
        // Disposing the scope clears the list; inside it the list is left untouched.
        using (new ClearListAtExit<int>(list))
        {
            Assert.Equal(2, list.Count);
        }
        Assert.Empty(list);
    }
}
