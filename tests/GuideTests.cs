/*
 * Each test builds a fresh TestGame, drives it with level starts, taps, button clicks and
 * simulated seconds, then checks which hint, guide or begin and end screen objects are active and
 * which bridge calls reached the app's side. TestGame clears each type's static m_Instance and
 * every dispatcher listener when it is built, so a second game inside one test starts over. It
 * differs only by the answers it is given: name and reply pairs that override settings.json.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Popup hints, guides and the level's begin and end screens.
/// </summary>
public class GuideTests
{
    [Fact]
    public void ClearSizeShowsItsHintInTheFontSetTheAppChose()
    {
        TestGame game = new TestGame();
        // The third argument is merged over the default sound config, so font_type becomes 1
        // instead of 2; with it the six-block clear shows its hint from the OldHints set, not the
        // new Hints set.
        game.StartLevel(2, "{}", "{'font_type':1}");
        game.Tap(0, 0);
        UICtrlPopupHints hints = UIManager.Instance.GetUI<UICtrlPopupHints>();
        Assert.True(hints.OldHints[(int)ENDestroyHints.enFabulous].activeSelf);
        Assert.False(hints.Hints[(int)ENDestroyHints.enFabulous].activeSelf);

        // Here font_type 2 comes from the effect-optimize answer rather than the sound config, and
        // clearing the ten 3s at row 2, col 5 should light a hint in the Hints_b set.
        game = new TestGame(null, "GetEffectOptimizeInfo", "{'score_multiple':1,'font_type':2,'level_show_switch':false}");
        game.StartLevel(2);
        game.Tap(2, 5);
        hints = UIManager.Instance.GetUI<UICtrlPopupHints>();
        Assert.Equal("Good_b", System.Array.Find(hints.Hints_b, hint => hint.activeSelf).name);
    }

    [Fact]
    public void LevelEndShowsCongratulationsBelowThreeStarsAndWonderfulAtThree()
    {
        TestGame game = new TestGame();
        game.PlayLevelOne();
        UICtrlPopupHints hints = UIManager.Instance.GetUI<UICtrlPopupHints>();
        Assert.True(hints.CongratulationsImg_obj.activeSelf);
        Assert.False(hints.WonderfulImg_obj.activeSelf);

        // With star thresholds of 50, 100 and 200 the same three taps reach three stars, so
        // Wonderful shows in place of Congratulations.
        game = new TestGame(null, "GetStarTargetScoreValueList", "50,100,200");
        game.PlayLevelOne();
        hints = UIManager.Instance.GetUI<UICtrlPopupHints>();
        Assert.True(hints.WonderfulImg_obj.activeSelf);
        Assert.False(hints.CongratulationsImg_obj.activeSelf);
    }

    [Fact]
    public void GuideLevelShowsTheHandOnAGroupAndOnlyATapThereClearsIt()
    {
        TestGame game = new TestGame();
        game.StartLevel(1, "{'is_guide_level':true,'is_game_guide_level':false}");
        Assert.Contains("ShowChessMatchGuideSuccess()", game.Calls);
        Assert.True(UIManager.Instance.GetUI<UICtrlGuide>().gameObject.activeSelf);
        Tiled guided = LevelManager.Instance.DestroyBaseTileds[0];
        // Picks a tile outside the guided group whose right neighbour has the same ID, so the tap
        // below hits a group that could be cleared on an unguided board.
        Tiled other = System.Array.Find(game.Map.TiledArray, tiled => !LevelManager.Instance.DestroyBaseTileds.Contains(tiled)
            && tiled.GetNeighborRight()?.Blocker?.ID == tiled.Blocker.ID);

        game.Tap(other.Row, other.Col);
        // The count stays at 100, so a tap on any group but the guided one is ignored while the
        // guide is up.
        Assert.Equal(100, game.Map.GetLastBlockerNum());

        game.Tap(guided.Row, guided.Col);
        // Clearing the guided group hides the guide and resets the user's guide type.
        Assert.True(game.Map.GetLastBlockerNum() < 100);
        Assert.False(UIManager.Instance.GetUI<UICtrlGuide>().gameObject.activeSelf);
        Assert.Equal(ENGuideType.enNone, User.Instance.GuideType);
    }

    [Fact]
    public void GuideClicksDoWhatTheGuideLeadsTo()
    {
        TestGame game = new TestGame();
        game.StartLevel(1, "{'cash_page_guide_needed':true}");
        Assert.Contains("ShowWithdrawGuideSuccess()", game.Calls);
        game.Click("Guide_btn");
        // The guide button reports its own click first, then the action it leads to, so the last
        // two calls are checked in that order.
        Assert.Equal(new[] { "ClickWithdrawGuide()", "ClickCoinValue(true)" }, game.Calls.GetRange(game.Calls.Count - 2, 2));

        game.Send("ShowDailyTaskGuide");
        Assert.Contains("ShowDailyTaskGuideSuccess()", game.Calls);
        game.Click("Guide_btn");
        Assert.Equal(new[] { "ClickDailyTaskGuide()", "GoToTaskPage()" }, game.Calls.GetRange(game.Calls.Count - 2, 2));
        Assert.False(UIManager.Instance.GetUI<UICtrlGuide>().gameObject.activeSelf);

        game = new TestGame();
        // On a guide level the same button clears the guided group instead of opening a page.
        game.StartLevel(1, "{'is_guide_level':true,'is_game_guide_level':false}");
        game.Click("Guide_btn");
        Assert.True(game.Map.GetLastBlockerNum() < 100);
    }

    [Fact]
    public void NoTouchCountdownShowsTheWeakHandAndTheNextTouchHidesIt()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        // After 8.1 seconds with no touch the countdown has run out and the weak hand shows,
        // reported to the app as type 1.
        PlayerLoop.Run(8.1f);
        Assert.Contains("ShowHandGuideSuccess(1)", game.Calls);
        Assert.True(game.Hud.WeakGuideRoot_obj.activeSelf);

        game.Tap(0, 6);

        Assert.Contains("HideHandGuide()", game.Calls);
        Assert.False(game.Hud.WeakGuideRoot_obj.activeSelf);
        Assert.Equal(ENGuideType.enNone, User.Instance.GuideType);
    }

    [Fact]
    public void WelfareGuideClosesOnTheNextTouchAndLaterGuidesShowAgain()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        game.Send("OnReceiveNewUserWelfarEvent", "{'new_user_welfare_target':5,'is_need_guide':true}");
        Assert.True(game.Hud.NewuserWelfareGuideRoot_obj.activeSelf);

        game.Tap(0, 6);
        PlayerLoop.Run(1.1f);

        Assert.False(game.Hud.NewuserWelfareGuideRoot_obj.activeSelf);
        Assert.Equal(ENGuideType.enNone, User.Instance.GuideType);
        // With the welfare guide closed the guide type is back to none, so a later hand-guide
        // message from the app shows again.
        game.Send("OnShowHandGuideDataEvent", "{'show_type':2}");
        Assert.Contains("ShowHandGuideSuccess(2)", game.Calls);
    }

    [Fact]
    public void IdleBoardPlaysTipsOnAGroupThatCanBeCleared()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        // After three idle seconds the tip animation plays on the group holding (0,0) and (1,1)
        // but not on the tile at (0,2).
        PlayerLoop.Run(3f);
        Assert.True(game.Tile(0, 0).Blocker.Anim.isPlaying);
        Assert.True(game.Tile(1, 1).Blocker.Anim.isPlaying);
        Assert.False(game.Tile(0, 2).Blocker.Anim.isPlaying);
    }

    [Fact]
    public void LevelNumberShowsAtTheStartAndRemainingBlocksAtTheEnd()
    {
        TestGame game = new TestGame(null, "IsLastChessRewardEnable", "true");
        game.StartLevel(3);
        Assert.Equal("第3关", UIManager.Instance.GetUI<UICtrlBeginLevel>().Level_txt.text);

        game = new TestGame(null, "IsLastChessRewardEnable", "true");
        game.PlayLevelOne();
        UICtrlEndScoreTips tips = UIManager.Instance.GetUI<UICtrlEndScoreTips>();
        // Level one ends with one lone block; with the last-block reward enabled the end tips show
        // that count and a 500 bonus.
        Assert.Equal("剩余1个", tips.Count_txt.text);
        Assert.Equal("+500", tips.Score_txt.text);
        Assert.Equal("UpgradeLevel(1, 705)", game.Calls[game.Calls.Count - 1]);
    }
}
