/*
 * Singleton player state with two kinds of data. The first is a few integer flags (max level,
 * accumulated cores, guide-shown markers) kept in PlayerPrefs and mirrored in the m_Data
 * dictionary. The second is JSON payloads passed to the On... handlers, each parsed by
 * JsonConvertHelper, cached in a field and then announced through EventDispatcher or forwarded to
 * LevelManager or AppFacade. m_GuideType is shared across handlers: most of them claim a guide
 * only while it is enNone, so the first guide to arrive holds the slot until something assigns
 * GuideType again. Payload getters return null until their handler or Get... method has run, and
 * dictionary values reach disk only through UpdatePlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// 用户
/// </summary>
public class User
{
    /// <summary>
    /// Created lazily by Instance, but the constructor also assigns it, so any direct new User()
    /// replaces the current singleton.
    /// </summary>
    private static User m_Instance;

    /// <summary>
    /// 单例
    /// </summary>
    public static User Instance
    {
        get
        {
            // The first access builds the user, which loads the stored flags from PlayerPrefs in
            // Init.
            if (m_Instance == null)
            {
                m_Instance = new User();
            }
            return m_Instance;
        }
    }


    /// <summary>
    /// 顶部横条距离偏移量
    /// </summary>
    public int TopOffset { get; set; }


    // 用户数据

    // 最大到达关卡
    private const string s_maxLevel = "MaxLevel";
    // 所有累计核心
    private const string s_allCore = "AllCore";

    /// <summary>
    /// Keys for per-blocker guide markers; Register gives each a default of 0, and
    /// GetShowEffectGuide returns the stored integer unchanged.
    /// </summary>
    private const string s_showAreaGuide = "ShowAreaGuide";
    private const string s_showSameColorGuide = "ShowSameColorGuide";
    private const string s_showSquareGuide = "ShowSquareGuide";

    private const string s_showBubbleGuide = "ShowBubbleGuide";
    /// <summary>
    /// Inverted flag: true when the stored int is 0 (also when the key is absent, since GetInt
    /// without a default returns 0); setting true writes 0 and false writes 1. It bypasses m_Data,
    /// so the bubble entry cached by Init does not follow these writes.
    /// </summary>
    public bool GetBubbleGuideSymbol
    {
        get
        {
            return UnityEngine.PlayerPrefs.GetInt(s_showBubbleGuide) == 0;
        }
        set
        {
            UpdatePlayerPrefs(s_showBubbleGuide, value ? 0 : 1, ENPlayerPrefs.enInt);
        }
    }


    // 用户数据
    private Dictionary<string, int> m_Data = new Dictionary<string, int>();
    // 当前引导类型
    private ENGuideType m_GuideType = ENGuideType.enNone;

    /// <summary>
    /// ColorNum starts at 4 until a status or next-level payload overrides it; Init runs last so
    /// m_Data is filled before any property is read.
    /// </summary>
    public User()
    {
        m_Instance = this;
        m_IsReceivedData = false;
        m_ColorNum = 4;
        TopOffset = AndroidManager.GetTopOffsetValue();


        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Each key may be registered once per dictionary: Register uses Dictionary.Add, so calling
        // Init a second time on the same instance throws on the duplicate key.
        Register(s_maxLevel, 1, ENPlayerPrefs.enInt);
        Register(s_allCore, 0, ENPlayerPrefs.enInt);
        Register(s_showAreaGuide, 0, ENPlayerPrefs.enInt);
        Register(s_showSameColorGuide, 0, ENPlayerPrefs.enInt);
        Register(s_showSquareGuide, 0, ENPlayerPrefs.enInt);
        Register(s_showBubbleGuide, 0, ENPlayerPrefs.enInt);
    }

    /// <summary>
    /// Reads the stored value, falling back to the default, writes it back and saves so the key
    /// exists on disk, then caches it. Example: on a first run MaxLevel is stored and cached as 1.
    /// Types other than enInt are ignored.
    /// </summary>
    private void Register(string key, object defaultv, ENPlayerPrefs enType)
    {
        if (enType == ENPlayerPrefs.enInt)
        {
            int value = UnityEngine.PlayerPrefs.GetInt(key, (int)defaultv);
            UnityEngine.PlayerPrefs.SetInt(key, value);
            UnityEngine.PlayerPrefs.Save();
            m_Data.Add(key, value);
        }
    }

    /// <summary>
    /// Writes only int values but saves for any type; m_Data is not touched, so callers keep the
    /// dictionary in step themselves.
    /// </summary>
    private void UpdatePlayerPrefs(string key, object v, ENPlayerPrefs enType)
    {
        if (enType == ENPlayerPrefs.enInt)
        {
            UnityEngine.PlayerPrefs.SetInt(key, (int)v);
        }
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// Persists the in-memory marker for one blocker type, read back through GetShowEffectGuide, so
    /// the value must be set with SetShowEffectGuide first. Other blocker types do nothing.
    /// </summary>
    public void OnShowEffectGuide(ENBlockerType type)
    {
        if (type == ENBlockerType.enArea)
        {
            UpdatePlayerPrefs(s_showAreaGuide, GetShowEffectGuide(ENBlockerType.enArea), ENPlayerPrefs.enInt);
        }
        else if (type == ENBlockerType.enSameColor)
        {
            UpdatePlayerPrefs(s_showSameColorGuide, GetShowEffectGuide(ENBlockerType.enSameColor), ENPlayerPrefs.enInt);
        }
        else if (type == ENBlockerType.enSquare)
        {
            UpdatePlayerPrefs(s_showSquareGuide, GetShowEffectGuide(ENBlockerType.enSquare), ENPlayerPrefs.enInt);
        }
    }

    /// <summary>
    /// MaxLevel and AllCore setters change memory only; this is where those two values are written
    /// to PlayerPrefs.
    /// </summary>
    public void OnGameEnd()
    {
        UpdatePlayerPrefs(s_maxLevel, MaxLevel, ENPlayerPrefs.enInt);
        UpdatePlayerPrefs(s_allCore, AllCore, ENPlayerPrefs.enInt);
    }

    /// <summary>
    /// Resets memory first and then storage. The bubble guide key is reset only on disk, which
    /// makes GetBubbleGuideSymbol true again because it reads PlayerPrefs directly.
    /// </summary>
    public void ClearPlayerPrefs()
    {
        MaxLevel = 1;
        AllCore = 0;
        SetShowEffectGuide(ENBlockerType.enArea, 0);
        SetShowEffectGuide(ENBlockerType.enSameColor, 0);
        SetShowEffectGuide(ENBlockerType.enSquare, 0);

        UpdatePlayerPrefs(s_maxLevel, MaxLevel, ENPlayerPrefs.enInt);
        UpdatePlayerPrefs(s_allCore, AllCore, ENPlayerPrefs.enInt);
        UpdatePlayerPrefs(s_showAreaGuide, 0, ENPlayerPrefs.enInt);
        UpdatePlayerPrefs(s_showSameColorGuide, 0, ENPlayerPrefs.enInt);
        UpdatePlayerPrefs(s_showSquareGuide, 0, ENPlayerPrefs.enInt);
        UpdatePlayerPrefs(s_showBubbleGuide, 0, ENPlayerPrefs.enInt);
    }


    /// <summary>
    /// 最大到达关卡
    /// </summary>
    public int MaxLevel
    {
        // Returns 0 only if the key is missing; after Init it holds at least the registered
        // default of 1.
        get
        {
            int value;

            if (m_Data.TryGetValue(s_maxLevel, out value))
            {
                return value;
            }

            return 0;
        }
        // Updates the cached value or adds it if absent; nothing is saved until OnGameEnd or
        // ClearPlayerPrefs.
        set
        {
            int result;
            if (m_Data.TryGetValue(s_maxLevel, out result))
            {
                m_Data[s_maxLevel] = value;
            }
            else
            {
                m_Data.Add(s_maxLevel, value);
            }
        }
    }

    /// <summary>
    /// 所有累计核心
    /// </summary>
    public int AllCore
    {
        // Same pattern as MaxLevel, with 0 as both the registered default and the missing-key
        // result.
        get
        {
            int value;

            if (m_Data.TryGetValue(s_allCore, out value))
            {
                return value;
            }

            return 0;
        }
        set
        {
            int result;
            if (m_Data.TryGetValue(s_allCore, out result))
            {
                m_Data[s_allCore] = value;
            }
            else
            {
                m_Data.Add(s_allCore, value);
            }
        }
    }

    /// <summary>
    /// TryGetValue sets value to 0 when the key is missing, so both unknown blocker types and
    /// missing keys yield 0.
    /// </summary>
    public int GetShowEffectGuide(ENBlockerType type)
    {
        int value = 0;
        switch (type)
        {
            case ENBlockerType.enArea:
                m_Data.TryGetValue(s_showAreaGuide, out value);
                return value;
            case ENBlockerType.enSameColor:
                m_Data.TryGetValue(s_showSameColorGuide, out value);
                return value;
            case ENBlockerType.enSquare:
                m_Data.TryGetValue(s_showSquareGuide, out value);
                return value;
            default:
                return value;
        }
    }

    /// <summary>
    /// Memory-only update; OnShowEffectGuide or ClearPlayerPrefs must run to store it.
    /// </summary>
    public void SetShowEffectGuide(ENBlockerType type, int value)
    {
        switch (type)
        {
            case ENBlockerType.enArea:
                int result;
                if (m_Data.TryGetValue(s_showAreaGuide, out result))
                {
                    m_Data[s_showAreaGuide] = value;
                }
                else
                {
                    m_Data.Add(s_showAreaGuide, value);
                }
                break;
            case ENBlockerType.enSameColor:
                int result1;
                if (m_Data.TryGetValue(s_showSameColorGuide, out result1))
                {
                    m_Data[s_showSameColorGuide] = value;
                }
                else
                {
                    m_Data.Add(s_showSameColorGuide, value);
                }
                break;
            case ENBlockerType.enSquare:
                int result2;
                if (m_Data.TryGetValue(s_showSquareGuide, out result2))
                {
                    m_Data[s_showSquareGuide] = value;
                }
                else
                {
                    m_Data.Add(s_showSquareGuide, value);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 是否接收到数据，用于保证数据先更新再加载场景
    /// </summary>
    public bool IsReceivedData
    {
        // Set true by OnReceiveGameStatusEvent; code that loads a scene can wait on it so status
        // data is in place first.
        get { return m_IsReceivedData; }
        set
        {
            m_IsReceivedData = value;
        }
    }
    private bool m_IsReceivedData;

    /// <summary>
    /// Number of colours; overwritten by color_count_type from GameStatusData and
    /// LoadNextLevelData.
    /// </summary>
    private int m_ColorNum;
    public int ColorNum
    {
        get { return m_ColorNum; }
    }

    /// <summary>
    /// 当前引导类型
    /// </summary>
    public ENGuideType GuideType
    {
        // Assigning any real guide restarts the touch-helper countdown. The receive handlers below
        // write m_GuideType directly and so skip this reset.
        get { return m_GuideType; }
        set
        {
            if (value != ENGuideType.enNone)
            {
                // 重置计时
                TiledMapTouchHelper.Instance.ResetTimeCountDown();
            }
            m_GuideType = value;
        }
    }


    /// <summary>
    /// Null until OnReceiveGameStatusEvent has parsed a payload.
    /// </summary>
    private GameStatusData m_GameStatusData;
    public GameStatusData GameStatusData
    {
        get { return m_GameStatusData; }
    }

    /// <summary>
    /// Fields are updated before the notification so listeners read fresh values. A guide is chosen
    /// only if none is active, and the cash-page guide wins over the level guide: with both flags
    /// true the result is enGetMoney.
    /// </summary>
    public void OnReceiveGameStatusEvent(string jsonData)
    {

        m_GameStatusData = JsonConvertHelper.Convert<GameStatusData>(jsonData);

        m_ColorNum = m_GameStatusData.color_count_type;


        m_IsReceivedData = true;

        if (m_GuideType == ENGuideType.enNone)
        {
            if (m_GameStatusData.cash_page_guide_needed)
            {
                m_GuideType = ENGuideType.enGetMoney;
            }
            else if (m_GameStatusData.is_guide_level)
            {
                m_GuideType = ENGuideType.enLevel;
            }
        }

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_GameStatus);
    }

    private CashRedPacketData m_CashRedPacketData;
    public CashRedPacketData CashRedPacketData
    {
        get { return m_CashRedPacketData; }
    }
    public void OnReceiveCashRedPacketEvent(string jsonData)
    {
        // Cached for the CashRedPacketData getter before listeners are told.
        m_CashRedPacketData = JsonConvertHelper.Convert<CashRedPacketData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_CashRedPacket);
    }

    private RefreshCoinData m_RefreshCoinData;
    public RefreshCoinData RefreshCoinData
    {
        get { return m_RefreshCoinData; }
    }

    public void OnReceiveRefreshCoinEvent(string jsonData)
    {
        // The parsed coin_value travels as the event argument, so listeners need not read the
        // cached object.
        m_RefreshCoinData = JsonConvertHelper.Convert<RefreshCoinData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_RefreshCoinValue, m_RefreshCoinData.coin_value);
    }

    private NewUserWelfarData m_NewUserWelfarData;
    public NewUserWelfarData NewUserWelfarData { get => m_NewUserWelfarData; set => m_NewUserWelfarData = value; }

    public void OnReceiveNewUserWelfarEvent(string jsonData)
    {
        m_NewUserWelfarData = JsonConvertHelper.Convert<NewUserWelfarData>(jsonData);


        EventDispatcher.Notify(GlobalEventsName.Events_Receive_NewUserWelfare);
    }

    private ShowCashRedPacketPropData m_ShowCashRedPacketPropData;
    /// <summary>
    /// LevelManager is called in every case. isNeedGuide is true only when the payload asks for a
    /// guide and no other guide currently holds the slot, which is then taken as enRedPacket.
    /// </summary>
    public void OnReceiveShowCashRedPacketPropEvent(string jsonData)
    {
        m_ShowCashRedPacketPropData = JsonConvertHelper.Convert<ShowCashRedPacketPropData>(jsonData);

        bool isNeedGuide = false;
        if (m_ShowCashRedPacketPropData.is_need_guide)
        {
            if (m_GuideType == ENGuideType.enNone)
            {
                isNeedGuide = true;
                m_GuideType = ENGuideType.enRedPacket;
            }
        }

        LevelManager.Instance.OnCheckCreateRedPacket(isNeedGuide);
    }

    private ShowCoinPropData m_ShowCoinPropData;
    /// <summary>
    /// Same rule as the red-packet prop: a coin guide is requested only if the payload asks and no
    /// guide is active.
    /// </summary>
    public void OnReceiveShowCoinPropEvent(string jsonData)
    {
        m_ShowCoinPropData = JsonConvertHelper.Convert<ShowCoinPropData>(jsonData);

        bool isNeedGuide = false;
        if (m_ShowCoinPropData.is_need_guide)
        {
            if (m_GuideType == ENGuideType.enNone)
            {
                isNeedGuide = true;
                m_GuideType = ENGuideType.enCoin;
            }
        }

        LevelManager.Instance.OnCheckCreateCoin(isNeedGuide);
    }

    private CollectAnimData m_CollectAnimData;
    public void OnReceiveCollectAnimDataEvent(string jsonData)
    {
        // The payload's integer type is cast straight to ENCollectType and passed with totalCoin
        // to LevelManager.
        m_CollectAnimData = JsonConvertHelper.Convert<CollectAnimData>(jsonData);

        LevelManager.Instance.OnReceiveCollectAnim((ENCollectType)m_CollectAnimData.type, m_CollectAnimData.totalCoin);
    }



    LoadNextLevelData m_LoadNextLevelData;
    public LoadNextLevelData LoadNextLevelData
    {
        get { return m_LoadNextLevelData; }
    }

    /// <summary>
    /// Colour count and guide type are updated before AppFacade starts the next level, so the load
    /// sees them. The withdraw guide is claimed as enGetMoney only when no guide is active.
    /// </summary>
    public void OnReceiveLoadNextLevelDataEvent(string jsonData)
    {
        m_LoadNextLevelData = JsonConvertHelper.Convert<LoadNextLevelData>(jsonData);

        m_ColorNum = m_LoadNextLevelData.color_count_type;

        if (m_LoadNextLevelData.is_need_withdraw_guide)
        {
            if (m_GuideType == ENGuideType.enNone)
            {
                m_GuideType = ENGuideType.enGetMoney;
            }
        }

        AppFacade.Instance.OnLoadNextLevel(m_LoadNextLevelData.total_coin);
    }

    private RedPacketRainData m_RedPacketRainData;
    /// <summary>
    /// Countdown seconds are passed as the event argument.
    /// </summary>
    public void OnReceiveRedPacketRainDataEvent(string jsonData)
    {
        m_RedPacketRainData = JsonConvertHelper.Convert<RedPacketRainData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnRedPacketRain, m_RedPacketRainData.count_down_sec);
    }
    private BonusDogsEntranceData m_bonusDogsEntranceData;
    /// <summary>
    /// Today's bonus value is passed as the event argument.
    /// </summary>
    public void OnReceiveBonusDogsEntranceDataEvent(string jsonData)
    {
        m_bonusDogsEntranceData = JsonConvertHelper.Convert<BonusDogsEntranceData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnBonusDogsEntrance, m_bonusDogsEntranceData.today_bonus_value);
    }
    private BounsDogsCollectAniData m_bonusDogsCollectAniData;
    /// <summary>
    /// Progress value is passed as the event argument.
    /// </summary>
    public void OnReceiveBonusDogsCollectAniDataEvent(string jsonData)
    {
        m_bonusDogsCollectAniData = JsonConvertHelper.Convert<BounsDogsCollectAniData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnBonusDogsCollectAni, m_bonusDogsCollectAniData.bonus_dog_progress);
    }
    private RefreshTaskCountData m_RefreshTaskCountData;
    /// <summary>
    /// Task count is passed as the event argument.
    /// </summary>
    public void OnReceiveRefreshTaskCountDataEvent(string jsonData)
    {
        m_RefreshTaskCountData = JsonConvertHelper.Convert<RefreshTaskCountData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnRefreshTaskCount, m_RefreshTaskCountData.task_count);
    }

    private ShowHandGuideData m_ShowHandGuideData;
    /// <summary>
    /// The guide type is WEAK_GUIDE_TYPE_BASE plus show_type. It is accepted only when no guide is
    /// active and the sum is not enRefreshDailyChest; otherwise the payload is cached but nothing
    /// is notified.
    /// </summary>
    public void OnShowHandGuideDataEvent(string jsonData)
    {
        m_ShowHandGuideData = JsonConvertHelper.Convert<ShowHandGuideData>(jsonData);
        if (m_GuideType == ENGuideType.enNone && (UICtrlGame.WEAK_GUIDE_TYPE_BASE + m_ShowHandGuideData.show_type) != (int)ENGuideType.enRefreshDailyChest)
        {
            m_GuideType = (ENGuideType)(UICtrlGame.WEAK_GUIDE_TYPE_BASE + m_ShowHandGuideData.show_type);
            EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnShowHandGuide);
        }

    }
    private BubbleValueData m_bubbleValueData;
    public BubbleValueData BubbleValueData
    {
        get => m_bubbleValueData;
    }
    /// <summary>
    /// Text and value are sent as the two typed event arguments; listeners must subscribe with the
    /// same &lt;string, int&gt; signature.
    /// </summary>
    public void OnReceiveAddBubbleEvent(string jsonData)
    {
        m_bubbleValueData = JsonConvertHelper.Convert<BubbleValueData>(jsonData);

        EventDispatcher.Notify<string, int>(GlobalEventsName.Events_Receive_OnAddBubbleEvent, m_bubbleValueData.text, m_bubbleValueData.value);
    }

    private LuckyBagData m_luckyBagData;

    public LuckyBagData LuckyBagData
    {
        get => m_luckyBagData;
    }
    /// <summary>
    /// Parsed payload is cached for the LuckyBagData getter before the event fires.
    /// </summary>
    public void OnRefreshUpgradeLuckyBagEvent(string jsonData)
    {
        m_luckyBagData = JsonConvertHelper.Convert<LuckyBagData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnLuckyBagEvent);
    }

    private GetMoneyOptimizeData m_getmoneyoptimizeData;

    public GetMoneyOptimizeData GetMoneyOptimizeData
    {
        get => m_getmoneyoptimizeData;
    }

    public void OnShowWithdrawTipEvent(string jsonData)
    {
        m_getmoneyoptimizeData = JsonConvertHelper.Convert<GetMoneyOptimizeData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnShowWithdrawTipEvent);
    }

    private GetSoundConfigData m_GetSoundConfigData;
    public GetSoundConfigData GetSoundConfigData
    {
        get => m_GetSoundConfigData;
    }
    /// <summary>
    /// Listeners are notified first; then game volume is set to 1 or 0 from game_sound_status.
    /// Other code reads this object, so the hint popup's sound choice depends on it having arrived.
    /// </summary>
    public void OnGetSoundConfigEvent(string jsonData)
    {
        m_GetSoundConfigData = JsonConvertHelper.Convert<GetSoundConfigData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnGetSoundConfigEvent);

        AudioManager.Instance.SetSoundVolume(m_GetSoundConfigData.game_sound_status ? 1 : 0);
    }

    private GetMultipleEnterData m_GetMultipleEnterData;
    public GetMultipleEnterData GetMultipleEnterData
    {
        get => m_GetMultipleEnterData;
    }
    public void OnShowMultipleEnterEvent(string jsonData)
    {
        m_GetMultipleEnterData = JsonConvertHelper.Convert<GetMultipleEnterData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnMultipleEnterEvent);
    }
    private RankSystemData m_RankSystemData;
    public RankSystemData RankSystemData
    {
        get => m_RankSystemData;
    }

    public void OnRefreshRankInfoEvent(string jsonStr)
    {
        m_RankSystemData = JsonConvertHelper.Convert<RankSystemData>(jsonStr);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnGetRankInfoEvent);
    }

    RefreshDailyChestData m_refreshDailyChestData;
    public RefreshDailyChestData RefreshDailyChestData
    {
        get => m_refreshDailyChestData;
    }
    public void OnRefreshDailyChestEntryEvent(string jsonStr)
    {
        m_refreshDailyChestData = JsonConvertHelper.Convert<RefreshDailyChestData>(jsonStr);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnRefreshDailyChestEvent);
    }

    private LimitTimeActivityData m_limitTimeActData;
    public LimitTimeActivityData LimitTimeActivityData
    {
        get => m_limitTimeActData;
    }

    public void OnRefreshLimitTimePassActivityEnterEvent(string jsondata)
    {
        m_limitTimeActData = JsonConvertHelper.Convert<LimitTimeActivityData>(jsondata);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnLimitTimeActivityEvent);
    }

    private PropOptimizeInfoData m_PropOptimizeInfoData;
    public PropOptimizeInfoData PropOptimizeInfoData { get => m_PropOptimizeInfoData; }
    /// <summary>
    /// Pulled synchronously from AndroidManager rather than pushed through an event, and no
    /// notification is sent.
    /// </summary>
    public void GetPropOptimizeInfo()
    {
        m_PropOptimizeInfoData = JsonConvertHelper.Convert<PropOptimizeInfoData>(AndroidManager.GetPropOptimizeInfo());
    }

    private EffectOptimizeInfoData m_EffectOptimizeInfoData;
    public EffectOptimizeInfoData EffectOptimizeInfoData { get => m_EffectOptimizeInfoData; }
    /// <summary>
    /// Must run before EffectOptimizeInfoData is read; the hint popup dereferences it for font_type
    /// and pass_effect_switch.
    /// </summary>
    public void GetEffectOptimizeInfo()
    {
        m_EffectOptimizeInfoData = JsonConvertHelper.Convert<EffectOptimizeInfoData>(AndroidManager.GetEffectOptimizeInfo());
    }

    private BubbleGuideInfoData m_bubbleGuideInfoData;

    public BubbleGuideInfoData BubbleGuideInfoData { get => m_bubbleGuideInfoData; }
    /// <summary>
    /// Also a synchronous pull from AndroidManager with no event.
    /// </summary>
    public void GetBubbleInfoData()
    {
        m_bubbleGuideInfoData = JsonConvertHelper.Convert<BubbleGuideInfoData>(AndroidManager.GetBubbleGuide());
    }

    private UpgradeRedPacketData m_upgradeRedPacketdata;

    public UpgradeRedPacketData UpgradeRedPacketData { get => m_upgradeRedPacketdata; }

    /// <summary>
    /// Parsed payload is cached before listeners are notified.
    /// </summary>
    public void OnReceiveUpgradeRedPacket(string str)
    {
        m_upgradeRedPacketdata = JsonConvertHelper.Convert<UpgradeRedPacketData>(str);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnReceiveUpgradeRedPacket);
    }

    private StorageCoinBubbleData m_storageCoinBubbleData;
    public StorageCoinBubbleData StorageCoinBubbleData { get => m_storageCoinBubbleData; }

    /// <summary>
    /// 储蓄罐气泡
    /// </summary>
    /// <param name="str"></param>
    public void OnShowStorageCoinBubbleEvent(string str)
    {
        // The piggy-bank bubble payload is cached and the getter is ready before listeners run.
        m_storageCoinBubbleData = JsonConvertHelper.Convert<StorageCoinBubbleData>(str);
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnShowStorageCoinBubbleEvent);
    }

    private ShowCollectStorageCoinAnimEventData m_showCollectStorageCoinAnimEventData;

    public ShowCollectStorageCoinAnimEventData ShowCollectStorageCoinAnimEventData { get => m_showCollectStorageCoinAnimEventData; }

    /// <summary>
    /// 播放收取储蓄罐动画
    /// </summary>
    /// <param name="str"></param>
    public void OnShowCollectStorageCoinAnimEvent(string str)
    {
        m_showCollectStorageCoinAnimEventData = JsonConvertHelper.Convert<ShowCollectStorageCoinAnimEventData>(str);
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnShowCollectStorageCoinAnimEventData);
    }


    /// <summary>
    /// 关闭引导
    /// </summary>
    /// <param name="str"></param>
    public void OnReceiveBackCloseBubbleGuide(string str)
    {
        // Only a notification is relayed; no payload is parsed or cached.
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnReceiveAndroidBackCloseBubbleGuide);
    }


    private SendQuickCoinEnterInfoEventData m_sendQuickCoinEnterInfoEventData;

    public SendQuickCoinEnterInfoEventData SendQuickCoinEnterInfoEventData
    {
        get => m_sendQuickCoinEnterInfoEventData;

        set => m_sendQuickCoinEnterInfoEventData = value;
    }

    /// <summary>
    /// 极速金币活动入口信息
    /// </summary>
    /// <param name="str"></param>
    public void OnSendQuickCoinEnterInfoEvent(string str)
    {
        // Both this setter and the handler write the same field; the latest write wins.
        m_sendQuickCoinEnterInfoEventData = JsonConvertHelper.Convert<SendQuickCoinEnterInfoEventData>(str);
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnSendQuickCoinEnterInfoEvent);
    }

    private ShowQuickCoinRewardAnimEventData m_showQuickCoinRewardAnimEventData;

    /// <summary>
    /// 极速金币动画
    /// </summary>

    public ShowQuickCoinRewardAnimEventData ShowQuickCoinRewardAnimEventData
    {
        get => m_showQuickCoinRewardAnimEventData;

        set => m_showQuickCoinRewardAnimEventData = value;
    }

    public void OnShowQuickCoinRewardAnimEvent(string str)
    {
        // Cached before listeners run, like the other receive handlers.
        m_showQuickCoinRewardAnimEventData = JsonConvertHelper.Convert<ShowQuickCoinRewardAnimEventData>(str);
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnShowQuickCoinRewardAnimEvent);
    }
}
