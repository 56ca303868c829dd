/*
 * Checks the game HUD against the app's side. Messages sent into the receiver must set the
 * matching texts, fills, sprites and visible objects, and each HUD button must make one bridge
 * call. The sound switches must follow the sound config and toggle, and the head image must load
 * from a URL. Each test starts level 1 first, so the HUD exists before any message arrives. Texts
 * are found by object name among the scene's Text components.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The HUD: the app's messages, the buttons and the sound settings.
/// </summary>
public class HudTests
{
    [Fact]
    public void CoinAndRedPacketValuesShowWithTheirMoneyText()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        game.Send("OnReceiveRefreshCoinEvent", "{'coin_value':12345678}");
        game.Send("OnReceiveCashRedPacketEvent", "{'enabled':true,'total':12.5}");

        Assert.Equal("12345678", game.Text("Coin_Text"));
        // Coins convert at 10000 to one yuan and the result is cut, not rounded: 12345678 gives
        // 1234.5678, shown as 1234.56.
        Assert.Equal("≈1234.56元", game.Text("MoneyCoin_Text"));
        Assert.Equal(new Vector2(154 + 18, 84), game.Hud.CoinTxt_rect.sizeDelta);
        // The red packet total shows with two decimals, so 12.5 reads 12.50.
        Assert.Equal("12.50", game.Text("RedPacket_Text"));
    }

    [Fact]
    public void AppMessagesDriveTheirHudTextsAndObjects()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        game.Send("OnReceiveNewUserWelfarEvent", "{'new_user_welfare_target':30.6,'could_take_tasks_count':1,'is_new_ui':true,'new_ui_cash_count':'1.5'}");
        game.Send("OnReceiveBonusDogsEntranceDataEvent", "{'today_bonus_value':2.5}");
        game.Send("OnReceiveBonusDogsCollectAniDataEvent", "{'bonus_dog_progress':0.45}");
        game.Send("OnReceiveRefreshTaskCountDataEvent", "{'task_count':3}");
        game.Send("OnRefreshUpgradeLuckyBagEvent", "{'isShow':true,'isShowProgress':true,'currentLevel':2,'targetLevel':5}");
        game.Send("OnRefreshDailyChestEntryEvent", "{'enable':true,'lastCount':2}");
        game.Send("OnReceiveUpgradeRedPacket", "{'is_show':true,'total':8.88}");
        game.Send("OnRefreshLimitTimePassActivityEnterEvent", "{'is_show':true}");
        game.Send("OnShowMultipleEnterEvent", "{'is_show':true,'count_down_sec':10}");
        game.Send("OnShowWithdrawTipEvent", "{'tip_msg':'可提现'}");
        game.Send("OnReceiveAddBubbleEvent", "{'text':'金币','value':20}");

        // The welfare target 30.6 shows as 30, so the fraction is dropped.
        Assert.Equal("30", game.Text("NewuserWelfareNum_txt"));
        Assert.Equal("可领<color=#008E4A>1.5</color>元", game.Text("NewuerWelfareCanReceiveRoot_txt_new"));
        Assert.Equal("2.5", game.Text("BonusDogsEntranceValue_txt"));
        // Progress 0.45 shows as a percentage with two decimals.
        Assert.Equal("45.00%", game.Text("BonusDogsCollectAniProgress_txt"));
        Assert.Equal("3", game.Text("DailyMissionCorner_txt"));
        Assert.Equal("第2/5关", game.Text("LuckyBag_txt"));
        // The lucky bag fill is current level over target level: 2 / 5 = 0.4.
        Assert.Equal(0.4f, game.Hud.LuckyBagSlider_img.fillAmount);
        Assert.Equal("2", game.Text("LuckyBoxCorner_txt"));
        Assert.Equal("8.88", game.Text("Value_txt"));
        Assert.True(game.Hud.LimitTimeActMono.Root_obj.activeSelf);
        // The ten-second countdown shows as minutes and seconds.
        Assert.Equal("00:10", game.Text("Time_txt"));
        Assert.Equal("可提现", game.Text("Tip_txt"));
        Assert.Equal("金币+20", game.Text("Bubbles[0]"));

        // After 10.1 seconds the multiple card's countdown has run out and its root hides, and the
        // withdraw tip has hidden by then too.
        PlayerLoop.Run(10.1f);
        Assert.False(game.Hud.DoubleCardMono.Root_obj.activeSelf);
        Assert.False(game.Hud.GetmoneyOptimizeMono.Tip_obj.activeSelf);
    }

    [Fact]
    public void RedPacketRainCountsDownThenTellsTheApp()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        game.Send("OnReceiveRedPacketRainDataEvent", "{'count_down_sec':5}");
        Assert.Equal("00:05", game.Text("RedPackageRain_TimeCount_txt"));
        // A click while the rain is still counting down reports false.
        game.Click("RedPackageRain_Click_btn");
        Assert.Contains("RedPacketRainClick(false)", game.Calls);

        PlayerLoop.Run(5.1f);

        Assert.Contains("RedPacketRainComplete()", game.Calls);
        // When the five seconds run out the app is told the rain is complete and the receive
        // signal shows; a click after that reports true.
        Assert.True(game.Hud.RedPackageRain_ReceiveSignal_obj.activeSelf);
        game.Click("RedPackageRain_Click_btn");
        Assert.Equal("RedPacketRainClick(true)", game.Calls[game.Calls.Count - 1]);
    }

    [Fact]
    public void RankMessageShowsTheRankNameAndStarProgress()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        game.Send("OnRefreshRankInfoEvent", "{'have_rank_system':true,'rank_name':'黄金','color_id':9,'progress_bar_visitable':true,'current_star_count':3,'target_star_count':5}");

        Assert.Equal("黄金", game.Text("RankSystem_HeadRank_txt"));
        Assert.Equal("3/5", game.Text("RankSystem_RankSymbol_progress_txt"));
        // With 3 of 5 stars the fill width should be 120, checked to three decimal places.
        Assert.Equal(120f, game.Hud.RankSystem_RankSymbol_sliceProgress.Fill_rect.sizeDelta.x, 3);
        Assert.Same(game.Hud.RankSystem_Sprites[5].SymbolSprite, game.Hud.RankSystem_RankSymbol_img.sprite);
        // With a rank system the old level info group hides; the message below, without one,
        // brings it back and hides the rank head.
        Assert.False(game.Hud.OldLevelInfoGroup_obj.activeSelf);

        game.Send("OnRefreshRankInfoEvent", "{'have_rank_system':false}");
        Assert.True(game.Hud.OldLevelInfoGroup_obj.activeSelf);
        Assert.False(game.Hud.RankSystem_HeadRank_obj.activeSelf);
    }

    [Fact]
    public void EachHudButtonMakesItsBridgeCall()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        UICtrlGame hud = game.Hud;
        (Button, string)[] buttons =
        {
            (hud.Head, "GoToProfilePage()"), (hud.TreasureBox, "ClickFloatTreasureBox()"), (hud.RedPacket, "GoToCashRedPacketPage()"),
            (hud.NewuserWelfare, "GoToNewUserWelfarePage()"), (hud.Task, "GoToTaskPage()"), (hud.Coin, "ClickCoinValue(false)"),
            (hud.Lottery_Click_btn, "LotteryClick()"), (hud.ReceiveCoin_btn, "AdTaskEnterClick()"), (hud.LuckyBox_btn, "ClickDailyChestEntry()"),
            (hud.BonusDogsEntrance_btn, "GoToBonusDog()"), (hud.LuckyBag_btn, "UpgradeLuckyBagClick()"), (hud.SoundSetting, "OnSoundConfigClick(0, true)"),
            (hud.SoundSetting_Screen, "OnSoundConfigClick(0, false)"), (hud.RankSystem_RankPanel_Btn, "ClickRankSystem()"),
            (hud.DoubleCardMono.Card_btn, "ClickDoubleCard()"), (hud.LimitTimeActMono.Activity_btn, "ClickLimitTimeActivity()"),
            (hud.RedPackageMono.RedPackage_btn, "ClickUpgradeRedPacket()"),
        };
        // Calls only grow, so after each invoke the newest entry is the one that button made; the
        // two sound buttons differ only in their second argument.
        foreach ((Button button, string call) in buttons)
        {
            button.onClick.Invoke();
            Assert.Equal(call, game.Calls[game.Calls.Count - 1]);
        }
    }

    [Fact]
    public void SoundSwitchesAreBuiltFromTheConfigAndToggle()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        // Passing true also collects inactive switches, so all four are found whatever is hidden.
        UICtrlSoundSwitch[] switches = game.Hud.SoundGroup.GetComponentsInChildren<UICtrlSoundSwitch>(true);
        Assert.Equal(new[] { "背景音效", "游戏音效", "游戏震动", "语音提示" }, System.Array.ConvertAll(switches, s => s.Title.text));
        // The second switch starts open because game_sound_status is true in the default config.
        Assert.True(switches[1].Open.activeSelf);

        switches[1].Switch.onClick.Invoke();

        // Closing it reports config 2 as off, and the AudioManager's source is muted.
        Assert.Equal("OnSoundConfigClick(2, false)", game.Calls[game.Calls.Count - 1]);
        Assert.True(switches[1].Off.activeSelf);
        Assert.Equal(0f, GameObject.Find("AudioManager").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void HeadImageIsDownloadedFromAFileUrl()
    {
        string png = Path.Combine(Path.GetTempPath(), "papacrush-head.png");
        byte[] header = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 32, 8, 6, 0, 0, 0 };
        File.WriteAllBytes(png, header);
        TestGame game = new TestGame();

        // A file URL keeps the download local; the file is written to the temp folder just before.
        game.StartLevel(1, "{'head_image_url':'file://" + png + "'}");

        Assert.Equal(64, game.Hud.HeadImg.texture.width);
        // Once the texture is set the head image's tint is white.
        Assert.Equal(Color.white, game.Hud.HeadImg.color);
    }
}
