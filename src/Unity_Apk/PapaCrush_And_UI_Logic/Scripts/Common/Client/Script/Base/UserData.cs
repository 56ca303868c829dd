/*
 * Plain data classes, one for each message or query result exchanged with the Android side; each
 * summary names the event or AndroidManager call the class belongs to. They hold only public
 * fields and no logic, and [Serializable] lets Unity serialize them. The snake_case and camelCase
 * field names are kept as they are, because renaming a field would change its serialized name.
 */
using System;

/// <summary>OnReceiveGameStatusEvent 的数据</summary>
[Serializable]
public class GameStatusData
{
    public int color_count_type;
    public bool cash_page_guide_needed;
    public bool is_guide_level;
    public bool is_game_guide_level;
    public int highest_level;
    public bool is_new_ui;
    public string head_image_url;
    /// <summary>
    /// This is an int, whereas the coin fields of RefreshCoinData and LoadNextLevelData are long;
    /// only those can hold values above int.MaxValue (2147483647).
    /// </summary>
    public int coin_value;
}

/// <summary>OnReceiveCashRedPacketEvent 的数据</summary>
[Serializable]
public class CashRedPacketData
{
    public bool enabled;
    /// <summary>
    /// A double, so fractional amounts are kept.
    /// </summary>
    public double total;
}

/// <summary>OnReceiveRefreshCoinEvent 的数据</summary>
[Serializable]
public class RefreshCoinData
{
    public long coin_value;
}

/// <summary>OnReceiveNewUserWelfarEvent 的数据</summary>
[Serializable]
public class NewUserWelfarData
{
    /// <summary>
    /// A float, whereas the cash amount in new_ui_cash_count below is a string.
    /// </summary>
    public float new_user_welfare_target;
    public bool is_need_guide;
    public bool is_start_take_task;
    public string tip_msg;
    public int could_take_tasks_count;
    public bool is_new_ui;
    /// <summary>
    /// Carried as text, unlike the double totals in the red packet classes.
    /// </summary>
    public string new_ui_cash_count;
}

/// <summary>OnReceiveShowCashRedPacketPropEvent 的数据</summary>
[Serializable]
public class ShowCashRedPacketPropData
{
    public bool is_need_guide;
}

/// <summary>OnReceiveShowCoinPropEvent 的数据</summary>
[Serializable]
public class ShowCoinPropData
{
    public bool is_need_guide;
}

/// <summary>OnReceiveCollectAnimDataEvent 的数据</summary>
[Serializable]
public class CollectAnimData
{
    /// <summary>
    /// Holds ENCollectType values: 1 coin, 2 red packet, 3 daily chest, 4 piggy storage, with 0 as
    /// enNone.
    /// </summary>
    public int type;
    /// <summary>
    /// A double, unlike the integer coin totals in the other classes.
    /// </summary>
    public double totalCoin;
}

/// <summary>OnReceiveLoadNextLevelDataEvent 的数据</summary>
[Serializable]
public class LoadNextLevelData
{
    public int color_count_type;
    public bool is_need_withdraw_guide;
    /// <summary>
    /// A long, like RefreshCoinData.coin_value.
    /// </summary>
    public long total_coin;
    public int highest_level;
}

/// <summary>OnReceiveRedPacketRainDataEvent 的数据</summary>
[Serializable]
public class RedPacketRainData
{
    /// <summary>
    /// Whole seconds; TimeUtils.GetFormatCountDownStr turns 90 into 01:30.
    /// </summary>
    public int count_down_sec;
}

/// <summary>OnReceiveBonusDogsEntranceDataEvent 的数据</summary>
[Serializable]
public class BonusDogsEntranceData
{
    public float today_bonus_value;
}

/// <summary>OnReceiveBonusDogsCollectAniDataEvent 的数据</summary>
[Serializable]
public class BounsDogsCollectAniData
{
    public float bonus_dog_progress;
}

/// <summary>OnReceiveRefreshTaskCountDataEvent 的数据</summary>
[Serializable]
public class RefreshTaskCountData
{
    public int task_count;
}

/// <summary>OnShowHandGuideDataEvent 的数据</summary>
[Serializable]
public class ShowHandGuideData
{
    /// <summary>
    /// ENGuideType places weak guides at 100 plus this value, so show_type 1 matches enWeak_Destory
    /// (101).
    /// </summary>
    public int show_type;
}

/// <summary>OnReceiveAddBubbleEvent 的数据</summary>
[Serializable]
public class BubbleValueData
{
    public string text;
    public int value;
}

/// <summary>OnRefreshUpgradeLuckyBagEvent 的数据</summary>
[Serializable]
public class LuckyBagData
{
    public bool isShow;
    public bool isShowProgress;
    public int currentLevel;
    public int targetLevel;
}

/// <summary>OnShowWithdrawTipEvent 的数据</summary>
[Serializable]
public class GetMoneyOptimizeData
{
    public string tip_msg;
}

/// <summary>OnGetSoundConfigEvent 的数据</summary>
[Serializable]
public class GetSoundConfigData
{
    public bool game_sound_status;
    public bool sound_config_ui_switch;
    public bool background_sound_status;
    public bool shock_status;
    public bool prompt_sound_ui_switch;
    public bool prompt_sound_status;
    public bool multi_sound_switch;
    /// <summary>
    /// The same field also appears in EffectOptimizeInfoData; ENFontType defines 1 as old and 2 as
    /// new.
    /// </summary>
    public int font_type;
}

/// <summary>OnShowMultipleEnterEvent 的数据</summary>
[Serializable]
public class GetMultipleEnterData
{
    public bool is_show;
    /// <summary>
    /// Also whole seconds, like RedPacketRainData.count_down_sec.
    /// </summary>
    public int count_down_sec;
}

/// <summary>OnRefreshRankInfoEvent 的数据</summary>
[Serializable]
public class RankSystemData
{
    public bool have_rank_system;
    public string rank_name;
    public int color_id;
    public bool progress_bar_visitable;
    public int current_star_count;
    public int target_star_count;
}

/// <summary>OnRefreshDailyChestEntryEvent 的数据</summary>
[Serializable]
public class RefreshDailyChestData
{
    public bool enable;
    public int lastCount;
}

/// <summary>OnRefreshLimitTimePassActivityEnterEvent 的数据</summary>
[Serializable]
public class LimitTimeActivityData
{
    public bool is_show;
}

/// <summary>AndroidManager.GetPropOptimizeInfo() 返回的数据</summary>
[Serializable]
public class PropOptimizeInfoData
{
    public bool prop_count_optimize_enable;
    /// <summary>
    /// These two ints are plain counts, and no range is enforced here.
    /// </summary>
    public int prop_count_optimize_max_props_count;
    public int prop_count_optimize_min_piece_count;
    public bool same_color_prop_optimize_enable;
    public int auto_clear_type;
}

/// <summary>AndroidManager.GetEffectOptimizeInfo() 返回的数据</summary>
[Serializable]
public class EffectOptimizeInfoData
{
    /// <summary>
    /// An int, so only whole multiples can be expressed.
    /// </summary>
    public int score_multiple;
    public bool click_number_switch;
    public int font_type;
    public bool pass_effect_switch;
    public bool level_show_switch;
}

/// <summary>AndroidManager.GetBubbleGuide() 返回的数据</summary>
[Serializable]
public class BubbleGuideInfoData
{
}

/// <summary>OnReceiveUpgradeRedPacket 的数据</summary>
[Serializable]
public class UpgradeRedPacketData
{
    public bool is_show;
    public double total;
}

/// <summary>OnShowStorageCoinBubbleEvent 的数据</summary>
[Serializable]
public class StorageCoinBubbleData
{
    public string text;
}

/// <summary>OnShowCollectStorageCoinAnimEvent 的数据</summary>
[Serializable]
public class ShowCollectStorageCoinAnimEventData
{
    /// <summary>
    /// An int, unlike the long total_coin in LoadNextLevelData.
    /// </summary>
    public int total_coin;
}

/// <summary>OnSendQuickCoinEnterInfoEvent 的数据</summary>
[Serializable]
public class SendQuickCoinEnterInfoEventData
{
    public bool is_show;
}

/// <summary>OnShowQuickCoinRewardAnimEvent 的数据</summary>
[Serializable]
public class ShowQuickCoinRewardAnimEventData
{
    public int reward_value;
}
