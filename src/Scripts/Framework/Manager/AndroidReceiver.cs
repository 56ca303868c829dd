/*
 * Receives the messages the Android app sends with UnitySendMessage to the GameObject named NAME.
 * Unity calls the public method whose name matches the message and passes a single string
 * argument. Most handlers forward that JSON string unchanged to the User method of the same name.
 * The rest either raise an EventDispatcher event with no payload or with one parsed bool, or call
 * LevelManager, User or UIManager directly. None of the handlers parses JSON itself.
 */
using UnityEngine;

/// <summary>
/// 接收安卓端 UnitySendMessage 的消息（挂在名为 AndroidReceiver 的物体上）
/// </summary>
public class AndroidReceiver : MonoBehaviour
{
    /// <summary>
    /// The app addresses messages by object name, so this must equal the name of the object
    /// carrying this component. Lookups such as GameObject.Find(NAME) also depend on it.
    /// </summary>
    public const string NAME = "AndroidReceiver";

    /// <summary>
    /// Messages reach a method through its name only. Renaming any handler in this class cuts off
    /// the matching message from the app, and the compiler gives no warning.
    /// </summary>
    public void OnReceiveGameStatusEvent(string json)
    {
        User.Instance.OnReceiveGameStatusEvent(json);
    }

    public void OnReceiveCashRedPacketEvent(string json)
    {
        User.Instance.OnReceiveCashRedPacketEvent(json);
    }

    public void OnReceiveRefreshCoinEvent(string json)
    {
        User.Instance.OnReceiveRefreshCoinEvent(json);
    }

    public void OnReceiveNewUserWelfarEvent(string json)
    {
        User.Instance.OnReceiveNewUserWelfarEvent(json);
    }

    public void OnReceiveShowCashRedPacketPropEvent(string json)
    {
        User.Instance.OnReceiveShowCashRedPacketPropEvent(json);
    }

    public void OnReceiveShowCoinPropEvent(string json)
    {
        User.Instance.OnReceiveShowCoinPropEvent(json);
    }

    public void OnReceiveCollectAnimDataEvent(string json)
    {
        User.Instance.OnReceiveCollectAnimDataEvent(json);
    }

    public void OnReceiveLoadNextLevelDataEvent(string json)
    {
        User.Instance.OnReceiveLoadNextLevelDataEvent(json);
    }

    public void OnReceiveRedPacketRainDataEvent(string json)
    {
        User.Instance.OnReceiveRedPacketRainDataEvent(json);
    }

    public void OnReceiveBonusDogsEntranceDataEvent(string json)
    {
        User.Instance.OnReceiveBonusDogsEntranceDataEvent(json);
    }

    public void OnReceiveBonusDogsCollectAniDataEvent(string json)
    {
        User.Instance.OnReceiveBonusDogsCollectAniDataEvent(json);
    }

    public void OnReceiveRefreshTaskCountDataEvent(string json)
    {
        User.Instance.OnReceiveRefreshTaskCountDataEvent(json);
    }

    public void OnShowHandGuideDataEvent(string json)
    {
        User.Instance.OnShowHandGuideDataEvent(json);
    }

    public void OnReceiveAddBubbleEvent(string json)
    {
        User.Instance.OnReceiveAddBubbleEvent(json);
    }

    public void OnRefreshUpgradeLuckyBagEvent(string json)
    {
        User.Instance.OnRefreshUpgradeLuckyBagEvent(json);
    }

    public void OnShowWithdrawTipEvent(string json)
    {
        User.Instance.OnShowWithdrawTipEvent(json);
    }

    public void OnGetSoundConfigEvent(string json)
    {
        User.Instance.OnGetSoundConfigEvent(json);
    }

    public void OnShowMultipleEnterEvent(string json)
    {
        User.Instance.OnShowMultipleEnterEvent(json);
    }

    public void OnRefreshRankInfoEvent(string json)
    {
        User.Instance.OnRefreshRankInfoEvent(json);
    }

    public void OnRefreshDailyChestEntryEvent(string json)
    {
        User.Instance.OnRefreshDailyChestEntryEvent(json);
    }

    public void OnRefreshLimitTimePassActivityEnterEvent(string json)
    {
        User.Instance.OnRefreshLimitTimePassActivityEnterEvent(json);
    }

    public void OnReceiveUpgradeRedPacket(string json)
    {
        User.Instance.OnReceiveUpgradeRedPacket(json);
    }

    public void OnShowStorageCoinBubbleEvent(string json)
    {
        User.Instance.OnShowStorageCoinBubbleEvent(json);
    }

    public void OnShowCollectStorageCoinAnimEvent(string json)
    {
        User.Instance.OnShowCollectStorageCoinAnimEvent(json);
    }

    public void OnReceiveBackCloseBubbleGuide(string json)
    {
        User.Instance.OnReceiveBackCloseBubbleGuide(json);
    }

    public void OnSendQuickCoinEnterInfoEvent(string json)
    {
        User.Instance.OnSendQuickCoinEnterInfoEvent(json);
    }

    public void OnShowQuickCoinRewardAnimEvent(string json)
    {
        User.Instance.OnShowQuickCoinRewardAnimEvent(json);
    }

    /// <summary>
    /// Handlers from here on take no payload and only raise the matching GlobalEventsName event for
    /// whoever has subscribed.
    /// </summary>
    public void ShowFloatTreasureBox()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_ShowFloatTreasureBox);
    }

    public void RemoveNewUserWelfare()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_RemoveNewUserWelfare);
    }

    public void HideRedPacketRain()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_HideRedPacketRain);
    }

    public void ShowLotteryState(string state)
    {
        // The message text must parse as a bool, "true" or "false" in any letter case. Any other
        // text makes bool.Parse throw before the event is raised.
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_ShowLotteryState, bool.Parse(state));
    }

    public void ShowReceiveCoinBtn()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnReceiveCoinBtnShow);
    }

    public void HideReceiveCoinBtn()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnReceiveCoinBtnHide);
    }

    public void HideBonusDogsEntrance()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnHideBonusDogsEntrance);
    }

    public void ShowDailyTaskGuide()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_ShowDailyTaskGuide);
    }

    public void ReLoadingGame()
    {
        // Raises Events_ReLoadingGame, the one event sent from here that lacks the Events_Receive_
        // prefix.
        EventDispatcher.Notify(GlobalEventsName.Events_ReLoadingGame);
    }

    public void ReplayGame()
    {
        LevelManager.Instance.ReplayGame();
    }

    public void CheckDailyChest(string needGuide)
    {
        // Like ShowLotteryState, this handler parses needGuide with bool.Parse, so any text other
        // than true or false throws.
        LevelManager.Instance.OnCheckDailyChest(bool.Parse(needGuide));
    }

    public void ClearPlayerPrefs()
    {
        User.Instance.ClearPlayerPrefs();
    }

    public void QuitGame()
    {
        // Reaches the game screen through UIManager and asks it to quit, with no event in between.
        UIManager.Instance.GetUI<UICtrlGame>().OnQuitGame();
    }
}
