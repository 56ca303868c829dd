/// <summary>
/// EventDispatcher 的事件名（值即常量名）
/// </summary>
public static class GlobalEventsName
{
    /// <summary>
    /// Each value is spelled exactly like its constant's name. Notifiers and subscribers therefore
    /// match as long as both use these constants rather than literal strings.
    /// </summary>
    public const string Events_CloseGuide = "Events_CloseGuide";
    public const string Events_DestroyBlocker = "Events_DestroyBlocker";
    public const string Events_EnterGame = "Events_EnterGame";
    public const string Events_GuideDailyMissionBtnClick = "Events_GuideDailyMissionBtnClick";
    public const string Events_GuideReceiveBtnClick = "Events_GuideReceiveBtnClick";
    public const string Events_OnBubbleGuideChangeSorting = "Events_OnBubbleGuideChangeSorting";
    public const string Events_OnBubbleGuideResetSorting = "Events_OnBubbleGuideResetSorting";
    public const string Events_OnGetMoneyBtnAniStop = "Events_OnGetMoneyBtnAniStop";
    public const string Events_OnPiggyFlyEndDone = "Events_OnPiggyFlyEndDone";
    public const string Events_OnQuickFlyEffectDone = "Events_OnQuickFlyEffectDone";
    public const string Events_OnSquareBang = "Events_OnSquareBang";
    public const string Events_OnWeakGuideChecked = "Events_OnWeakGuideChecked";
    /// <summary>
    /// AndroidReceiver.ReLoadingGame raises this event when the app asks the game to reload.
    /// </summary>
    public const string Events_ReLoadingGame = "Events_ReLoadingGame";
    public const string Events_Receive_CashRedPacket = "Events_Receive_CashRedPacket";
    public const string Events_Receive_GameStatus = "Events_Receive_GameStatus";
    /// <summary>
    /// AndroidReceiver raises this event with no argument when the app sends HideRedPacketRain.
    /// </summary>
    public const string Events_Receive_HideRedPacketRain = "Events_Receive_HideRedPacketRain";
    public const string Events_Receive_NewUserWelfare = "Events_Receive_NewUserWelfare";
    public const string Events_Receive_OnAddBubbleEvent = "Events_Receive_OnAddBubbleEvent";
    public const string Events_Receive_OnBonusDogsCollectAni = "Events_Receive_OnBonusDogsCollectAni";
    public const string Events_Receive_OnBonusDogsEntrance = "Events_Receive_OnBonusDogsEntrance";
    public const string Events_Receive_OnGetRankInfoEvent = "Events_Receive_OnGetRankInfoEvent";
    public const string Events_Receive_OnGetSoundConfigEvent = "Events_Receive_OnGetSoundConfigEvent";
    /// <summary>
    /// AndroidReceiver raises this event with no argument when the app sends HideBonusDogsEntrance.
    /// </summary>
    public const string Events_Receive_OnHideBonusDogsEntrance = "Events_Receive_OnHideBonusDogsEntrance";
    public const string Events_Receive_OnLimitTimeActivityEvent = "Events_Receive_OnLimitTimeActivityEvent";
    public const string Events_Receive_OnLoadNextLevel = "Events_Receive_OnLoadNextLevel";
    public const string Events_Receive_OnLuckyBagEvent = "Events_Receive_OnLuckyBagEvent";
    public const string Events_Receive_OnMultipleEnterEvent = "Events_Receive_OnMultipleEnterEvent";
    public const string Events_Receive_OnReceiveAndroidBackCloseBubbleGuide = "Events_Receive_OnReceiveAndroidBackCloseBubbleGuide";
    /// <summary>
    /// This constant and the next one form a pair. AndroidReceiver raises them from
    /// HideReceiveCoinBtn and ShowReceiveCoinBtn, each with no payload.
    /// </summary>
    public const string Events_Receive_OnReceiveCoinBtnHide = "Events_Receive_OnReceiveCoinBtnHide";
    public const string Events_Receive_OnReceiveCoinBtnShow = "Events_Receive_OnReceiveCoinBtnShow";
    public const string Events_Receive_OnReceiveUpgradeRedPacket = "Events_Receive_OnReceiveUpgradeRedPacket";
    public const string Events_Receive_OnRedPacketRain = "Events_Receive_OnRedPacketRain";
    public const string Events_Receive_OnRefreshDailyChestEvent = "Events_Receive_OnRefreshDailyChestEvent";
    public const string Events_Receive_OnRefreshTaskCount = "Events_Receive_OnRefreshTaskCount";
    public const string Events_Receive_OnSendQuickCoinEnterInfoEvent = "Events_Receive_OnSendQuickCoinEnterInfoEvent";
    public const string Events_Receive_OnShowCollectStorageCoinAnimEventData = "Events_Receive_OnShowCollectStorageCoinAnimEventData";
    public const string Events_Receive_OnShowHandGuide = "Events_Receive_OnShowHandGuide";
    public const string Events_Receive_OnShowQuickCoinRewardAnimEvent = "Events_Receive_OnShowQuickCoinRewardAnimEvent";
    public const string Events_Receive_OnShowStorageCoinBubbleEvent = "Events_Receive_OnShowStorageCoinBubbleEvent";
    public const string Events_Receive_OnShowWithdrawTipEvent = "Events_Receive_OnShowWithdrawTipEvent";
    public const string Events_Receive_RefreshCoinValue = "Events_Receive_RefreshCoinValue";
    public const string Events_Receive_RefreshRedPacketValue = "Events_Receive_RefreshRedPacketValue";
    /// <summary>
    /// AndroidReceiver raises this event when the app sends RemoveNewUserWelfare.
    /// </summary>
    public const string Events_Receive_RemoveNewUserWelfare = "Events_Receive_RemoveNewUserWelfare";
    /// <summary>
    /// AndroidReceiver raises this event when the app sends ShowDailyTaskGuide, with no payload.
    /// </summary>
    public const string Events_Receive_ShowDailyTaskGuide = "Events_Receive_ShowDailyTaskGuide";
    /// <summary>
    /// AndroidReceiver raises this event when the app sends ShowFloatTreasureBox.
    /// </summary>
    public const string Events_Receive_ShowFloatTreasureBox = "Events_Receive_ShowFloatTreasureBox";
    /// <summary>
    /// This is the only event AndroidReceiver raises with an argument: the bool it parses from the
    /// message text. Subscribers must expect that bool.
    /// </summary>
    public const string Events_Receive_ShowLotteryState = "Events_Receive_ShowLotteryState";
    public const string Events_ShowHint = "Events_ShowHint";
    public const string Events_ShowSuccessHint = "Events_ShowSuccessHint";
}
