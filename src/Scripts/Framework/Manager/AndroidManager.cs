/*
 * Bridges the game to the Android app through Unity's AndroidJavaObject: each public method
 * forwards to the Java method of the same name on the app's current activity. Notifications go
 * through the void Call, and queries for switches, unlock levels, scores or JSON configuration go
 * through the typed Call<T>. The activity is looked up on first use and cached, so every later
 * call reuses that one object. Nothing here catches errors, so whatever a Java call raises reaches
 * the game code that made the call.
 */
using UnityEngine;

/// <summary>与 Android App 的桥接：每个方法调用 App 当前 Activity 上的同名 Java 方法</summary>
public static class AndroidManager
{
    /// <summary>
    /// Null until the Activity getter first runs. It is only assigned there, so once set it stays
    /// for the rest of the run.
    /// </summary>
    private static AndroidJavaObject m_Activity;

    /// <summary>App 当前的 Activity，首次使用时获取</summary>
    private static AndroidJavaObject Activity
    {
        get
        {
            if (m_Activity == null)
            {
                // currentActivity is a static field on Unity's Java player class that holds the
                // activity hosting the player.
                m_Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }
            return m_Activity;
        }
    }

    /// <summary>
    /// Arguments go over the bridge in the order given, so their count, order and types must match
    /// the Java method's signature. For example, ClickDisappear sends an int and then a bool.
    /// </summary>
    private static void Call(string method, params object[] args)
    {
        Activity.Call(method, args);
    }

    /// <summary>
    /// T must match the Java return type. The methods below use int, bool and string only.
    /// </summary>
    private static T Call<T>(string method, params object[] args)
    {
        return Activity.Call<T>(method, args);
    }

    /// <summary>告知 App：点击了广告任务入口</summary>
    public static void AdTaskEnterClick()
    {
        Call("AdTaskEnterClick");
    }

    /// <summary>告知 App：点击了金币数值（fromGuide：是否由提现引导触发）</summary>
    public static void ClickCoinValue(bool fromGuide)
    {
        Call("ClickCoinValue", fromGuide);
    }

    /// <summary>告知 App：点击了每日宝箱入口</summary>
    public static void ClickDailyChestEntry()
    {
        Call("ClickDailyChestEntry");
    }

    /// <summary>告知 App：点击了每日任务引导</summary>
    public static void ClickDailyTaskGuide()
    {
        Call("ClickDailyTaskGuide");
    }

    /// <summary>告知 App：一次点击消除了 destroyNum 个方块，以及是否显示道具提示</summary>
    public static void ClickDisappear(int destroyNum, bool isShowPropTips)
    {
        // Sends two values in one call, destroyNum first and then isShowPropTips.
        Call("ClickDisappear", destroyNum, isShowPropTips);
    }

    /// <summary>告知 App：点击了漂浮宝箱</summary>
    public static void ClickFloatTreasureBox()
    {
        Call("ClickFloatTreasureBox");
    }

    /// <summary>告知 App：点击了段位系统入口</summary>
    public static void ClickRankSystem()
    {
        Call("ClickRankSystem");
    }

    /// <summary>告知 App：点击了提现引导</summary>
    public static void ClickWithdrawGuide()
    {
        Call("ClickWithdrawGuide");
    }

    /// <summary>告知 App：点击消除已结束，剩余方块数 count 与清除类型 clearType（自动清除时为 0，否则为剩余附件数）</summary>
    public static void GameClickDisappearFinished(int count, int clearType)
    {
        // The summary explains clearType: 0 after an automatic clear, otherwise the number of
        // attachments left.
        Call("GameClickDisappearFinished", count, clearType);
    }

    /// <summary>向 App 询问炸弹道具的开放关卡</summary>
    public static int GetBombActivateLevel()
    {
        return Call<int>("GetBombActivateLevel");
    }

    /// <summary>向 App 获取气泡引导信息（JSON）</summary>
    public static string GetBubbleGuide()
    {
        // Returns the raw JSON text. Parsing it is left to the caller.
        return Call<string>("GetBubbleGuide");
    }

    /// <summary>向 App 获取特效优化配置（JSON）</summary>
    public static string GetEffectOptimizeInfo()
    {
        return Call<string>("GetEffectOptimizeInfo");
    }

    /// <summary>向 App 获取渠道（产品）编号</summary>
    public static int GetFlavorId()
    {
        return Call<int>("GetFlavorId");
    }

    /// <summary>向 App 询问是否使用新的金币转分数飞行特效</summary>
    public static bool GetGoldToScoreSwitch()
    {
        return Call<bool>("GetGoldToScoreSwitch");
    }

    /// <summary>向 App 询问剩余 remainingCount 个方块时的结算奖励值</summary>
    public static int GetLastChessRewardValue(int remainingCount)
    {
        // Passes remainingCount to the Java method and returns its int as is. This class does no
        // range checking.
        return Call<int>("GetLastChessRewardValue", remainingCount);
    }

    /// <summary>向 App 询问导弹道具的开放关卡</summary>
    public static int GetMissileActivateLevel()
    {
        return Call<int>("GetMissileActivateLevel");
    }

    /// <summary>向 App 询问无操作多久后出现提示引导</summary>
    public static int GetNoTouchIntervalTime()
    {
        return Call<int>("GetNoTouchIntervalTime");
    }

    /// <summary>向 App 获取道具优化配置（JSON）</summary>
    public static string GetPropOptimizeInfo()
    {
        return Call<string>("GetPropOptimizeInfo");
    }

    /// <summary>向 App 询问同色道具的开放关卡</summary>
    public static int GetSameColorActivateLevel()
    {
        return Call<int>("GetSameColorActivateLevel");
    }

    /// <summary>向 App 获取该关卡三个星级的目标分数（逗号分隔）</summary>
    public static string GetStarTargetScoreValueList(int maxLevel)
    {
        // The result comes back as one comma-separated string, and splitting it into three star
        // targets is left to the caller.
        return Call<string>("GetStarTargetScoreValueList", maxLevel);
    }

    /// <summary>向 App 获取顶部横条的偏移量</summary>
    public static int GetTopOffsetValue()
    {
        return Call<int>("GetTopOffsetValue");
    }

    /// <summary>请 App 打开分红狗页面</summary>
    public static void GoToBonusDog()
    {
        Call("GoToBonusDog");
    }

    /// <summary>请 App 打开现金红包页面</summary>
    public static void GoToCashRedPacketPage()
    {
        Call("GoToCashRedPacketPage");
    }

    /// <summary>请 App 打开新人福利页面</summary>
    public static void GoToNewUserWelfarePage()
    {
        Call("GoToNewUserWelfarePage");
    }

    /// <summary>请 App 打开个人信息页面</summary>
    public static void GoToProfilePage()
    {
        Call("GoToProfilePage");
    }

    /// <summary>请 App 打开任务页面</summary>
    public static void GoToTaskPage()
    {
        Call("GoToTaskPage");
    }

    /// <summary>向 App 询问炸弹道具是否开启</summary>
    public static bool HasBombEffect()
    {
        return Call<bool>("HasBombEffect");
    }

    /// <summary>向 App 询问升级时是否播放语音</summary>
    public static bool HasLevelUpgradeVoice()
    {
        return Call<bool>("HasLevelUpgradeVoice");
    }

    /// <summary>向 App 询问导弹道具是否开启</summary>
    public static bool HasMissileProp()
    {
        return Call<bool>("HasMissileProp");
    }

    /// <summary>向 App 询问同色道具是否开启</summary>
    public static bool HasSameColorProp()
    {
        return Call<bool>("HasSameColorProp");
    }

    /// <summary>向 App 询问是否开启音效</summary>
    public static bool hasSoundEffect()
    {
        // Unlike its neighbours, this method name starts with a lower-case letter. The string must
        // match the Java method exactly, because Java looks up methods by name.
        return Call<bool>("hasSoundEffect");
    }

    /// <summary>告知 App：手指引导已隐藏</summary>
    public static void HideHandGuide()
    {
        Call("HideHandGuide");
    }

    /// <summary>向 App 询问是否开启关卡结束时的剩余方块奖励</summary>
    public static bool IsLastChessRewardEnable()
    {
        return Call<bool>("IsLastChessRewardEnable");
    }

    /// <summary>告知 App：点击了抽奖入口</summary>
    public static void LotteryClick()
    {
        Call("LotteryClick");
    }

    /// <summary>告知 App：点击了声音设置开关（0 为设置按钮本身）</summary>
    public static void OnSoundConfigClick(int soundType, bool enabled)
    {
        // A soundType of 0 stands for the settings button itself, as opposed to one of the sound
        // switches.
        Call("OnSoundConfigClick", soundType, enabled);
    }

    /// <summary>告知 App：游戏开始（是否为重玩）</summary>
    public static void OnStartGame(bool isReplay)
    {
        Call("OnStartGame", isReplay);
    }

    /// <summary>告知 App：生成了一个道具</summary>
    public static void PropCreate(int propType, int curIndex, int lastBlockerNum)
    {
        Call("PropCreate", propType, curIndex, lastBlockerNum);
    }

    /// <summary>告知 App：红包生成结果：1 已生成，2 方块数不足，3 已有红包，4 无可用方块</summary>
    public static void RedPacketCreateResult(int code)
    {
        // The code follows the summary's table, where 1 means created and 2 to 4 are the reasons
        // nothing was created.
        Call("RedPacketCreateResult", code);
    }

    /// <summary>告知 App：点击了红包雨入口（canReceive：倒计时已结束，可领取）</summary>
    public static void RedPacketRainClick(bool canReceive)
    {
        Call("RedPacketRainClick", canReceive);
    }

    /// <summary>告知 App：红包雨倒计时结束</summary>
    public static void RedPacketRainComplete()
    {
        Call("RedPacketRainComplete");
    }

    /// <summary>告知 App 金币图标的屏幕位置</summary>
    public static void SetCoinIconPosition(int x, int y)
    {
        // Both coordinates are ints in screen space, so callers must round any float positions
        // before passing them.
        Call("SetCoinIconPosition", x, y);
    }

    /// <summary>告知 App 储蓄罐图标的屏幕位置</summary>
    public static void SetStorageIconPosition(int x, int y)
    {
        Call("SetStorageIconPosition", x, y);
    }

    /// <summary>告知 App：消除引导已展示</summary>
    public static void ShowChessMatchGuideSuccess()
    {
        Call("ShowChessMatchGuideSuccess");
    }

    /// <summary>告知 App：每日任务引导已展示</summary>
    public static void ShowDailyTaskGuideSuccess()
    {
        Call("ShowDailyTaskGuideSuccess");
    }

    /// <summary>告知 App：手指引导已展示（App 下发的 show_type）</summary>
    public static void ShowHandGuideSuccess(int showType)
    {
        Call("ShowHandGuideSuccess", showType);
    }

    /// <summary>告知 App：红包道具引导已展示</summary>
    public static void ShowRedPacketPropGuideSuccess()
    {
        Call("ShowRedPacketPropGuideSuccess");
    }

    /// <summary>告知 App：提现引导已展示</summary>
    public static void ShowWithdrawGuideSuccess()
    {
        Call("ShowWithdrawGuideSuccess");
    }

    /// <summary>告知 App：通关升级（通关的关卡与本关核心数）</summary>
    public static void UpgradeLevel(int level, int levelCore)
    {
        Call("UpgradeLevel", level, levelCore);
    }

    /// <summary>告知 App：点击了升级福袋</summary>
    public static void UpgradeLuckyBagClick()
    {
        Call("UpgradeLuckyBagClick");
    }

    /// <summary>告知 App：点击并收集了方块上的红包</summary>
    public static void CollectRedPacketProp()
    {
        Call("CollectRedPacketProp");
    }

    /// <summary>告知 App：点击并收集了方块上的金币</summary>
    public static void CollectCoinProp()
    {
        Call("CollectCoinProp");
    }

    /// <summary>告知 App：点击并收集了方块上的每日宝箱</summary>
    public static void CollectDailyChestProp()
    {
        Call("CollectDailyChestProp");
    }

    /// <summary>告知 App：点击了界面上的双倍卡入口</summary>
    public static void ClickDoubleCard()
    {
        Call("ClickDoubleCard");
    }

    /// <summary>告知 App：点击了限时活动入口</summary>
    public static void ClickLimitTimeActivity()
    {
        Call("ClickLimitTimeActivity");
    }

    /// <summary>告知 App：点击了升级红包入口</summary>
    public static void ClickUpgradeRedPacket()
    {
        Call("ClickUpgradeRedPacket");
    }
}
