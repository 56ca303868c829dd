/*
 * Runs one level of a tap-to-clear block game from a single shared instance. InitLevelData resets
 * per-level state, computes the target score and star thresholds, and picks the LevelData that
 * builds the map. OnPrepareGame then moves through prepare, a camera fly-in advanced from
 * OnFixedUpdate, and play. During play, TryDestroy flood-fills the same-ID group around a tapped
 * tile into the shared DestroyBaseTileds/DestroyCols lists, sorts it by column and row, and starts
 * the FSDestroyBlockers state, which reads those lists. The class also places red packet, coin and
 * daily chest attachments on random base blockers and launches pooled score and coin fly
 * animations toward positions supplied by the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class LevelManager
{
    //-----------------------------【唯一实例】---------------------------------
    private static LevelManager m_Instance;
    //-----------------------------【基础分数】---------------------------------
    public const int DES_BASE_SCORE = 5;
    //-----------------------------【关卡状态】---------------------------------
    /// <summary>
    /// 关卡线
    /// </summary>
    private const int LEVEL_LINE = 25;
    /// <summary>
    /// 关卡系数
    /// </summary>
    private const int LEVEL_BASE_CORE1 = 800;
    /// <summary>
    /// 关卡系数
    /// </summary>
    private const int LEVEL_BASE_CORE2 = 35000;

    /// <summary>
    /// 每关特效消除基础分
    /// </summary>
    public int DesEffectScore = 100;

    /// <summary>
    /// 大于等于这个数量的消除后每个的鞭炮奖励分数减半
    /// </summary>
    public int SameCrushMax = 13;

    /// <summary>
    /// 奖励损耗范围
    /// </summary>
    public int SameCrushRange = 30;

    /// <summary>
    /// 超出的比率 超出的方块数 / 总方块数
    /// </summary>
    public float SameCrushPer = 0.5f;

    /// <summary>
    /// 红包生成限制规则 最后剩余方块数大于这个值时才生成
    /// </summary>
    public int RedPacketLimitRule = 15;

    /// <summary>
    /// 特效关卡镜子鞭炮合成，3,4,5
    /// </summary>
    public Dictionary<int, ComposeData> ComposeDatas = new Dictionary<int, ComposeData>();

    /// <summary>
    /// 当前合成的特效数量
    /// </summary>
    public Dictionary<int, int> CurComposeCounts = new Dictionary<int, int>();

    // 是否为新版飘分
    private bool m_isFlyEffectNew = true;
    //-----------------------------【地图-方块数据】---------------------------------
    private System.Random m_Random;
    /// <summary>
    /// Stays -1 until InitLevelData picks an index into the LevelData list for the current color
    /// count.
    /// </summary>
    private int m_LevelDataIdx;
    //-----------------------------【地图飞入】---------------------------------
    private bool m_IsFlyMap;
    /// <summary>
    /// Unit vector from the camera's start position toward the origin, fixed once in FlyAnima. With
    /// the start at x = 10.8 it is (-1, 0, 0).
    /// </summary>
    private Vector3 m_FlyDir;
    //-----------------------------【时空裂缝】---------------------------------
    private bool m_IsRePlay;//标记时空裂缝之后游戏开始不做地图飞入处理
    //-----------------------------【特效飘分】---------------------------------
    public Blocker RedPacketBlocker { get => m_RedPacketBlocker; set => m_RedPacketBlocker = value; }
    public Blocker CoinBlocker { get => m_CoinBlocker; set => m_CoinBlocker = value; }
    public Blocker DailyChestBlocker { get => m_DailyChestBlocker; set => m_DailyChestBlocker = value; }
    /// <summary>
    /// When set, CheckFly counts m_DelayFlyTimer up to m_DelayFlyTime before moving the camera.
    /// FlyAnima sets it under the same condition PrepareGame uses to open UICtrlBeginLevel.
    /// </summary>
    private bool m_DelayFlySwitch;
    private float m_DelayFlyTimer;
    /// <summary>
    /// 加载动画时长
    /// </summary>
    private float m_DelayFlyTime = 1.25f;
    /// <summary>
    /// Scratch list that each attachment placer rebuilds from the whole map. It only holds
    /// candidates for the length of one call.
    /// </summary>
    private List<Blocker> m_AllBlockers = new List<Blocker>();
    //-----------------------------【宝箱】---------------------------------
    private Blocker m_RedPacketBlocker;
    /// <summary>
    /// Each of these three references is the blocker now carrying that attachment, or null. A
    /// placer returns early while its own reference is set, and TryDestroy, InitLevelData and
    /// RebornGame set them back to null.
    /// </summary>
    private Blocker m_CoinBlocker;
    private Blocker m_DailyChestBlocker;
    //-----------------------------【关卡相关数据】---------------------------------
    /// <summary>
    /// 当前关卡分数
    /// </summary>
    private int m_CurLevelCore;
    /// <summary>
    /// Raised through AddCore and compared against StarScoreList by GetCurrentStarLevel.
    /// </summary>
    public int CurLevelCore { get => m_CurLevelCore; set => m_CurLevelCore = value; }
    /// <summary>
    /// 当前关卡步数
    /// </summary>
    private int m_CurLevelStep;
    /// <summary>
    /// Counts only taps that start a destruction. Taps that just collect an attachment, or hit a
    /// group smaller than two, leave it unchanged.
    /// </summary>
    public int CurLevelStep { get => m_CurLevelStep; }
    /// <summary>
    /// 当前关卡目标分数
    /// </summary>
    private int m_CurLevelTargetCore;
    /// <summary>
    /// Set once per level by the piecewise formula in InitLevelData.
    /// </summary>
    public int CurLevelTargetCore { get => m_CurLevelTargetCore; }
    private bool m_CurLevelTargetSuccess;
    public bool CurLevelTargetSuccess { get => m_CurLevelTargetSuccess; set => m_CurLevelTargetSuccess = value; }
    //-----------------------------【游戏状态】---------------------------------
    private ENPlayState m_PlayState;
    public ENPlayState PlayState { get => m_PlayState; }
    /// <summary>
    /// Created lazily on first access. The constructor also assigns m_Instance, so whichever object
    /// was constructed last is the one returned here.
    /// </summary>
    public static LevelManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LevelManager();
            }
            return m_Instance;
        }
    }
    public bool IsFlyEffectNew => m_isFlyEffectNew;
    //-----------------------------【消除统计】---------------------------------
    private TiledMap m_Map;
    public TiledMap Map { get => m_Map; }
    /// <summary>
    /// Distinct columns touched by the current group, in the order the flood fill reached them;
    /// Sort does not reorder this list.
    /// </summary>
    private List<int> m_DestroyCols = new List<int>();
    public List<int> DestroyCols { get => m_DestroyCols; set => m_DestroyCols = value; }
    /// <summary>
    /// Tiles of the current group. After Sort they run column by column, each column from highest
    /// Row to lowest. EndGame refills it with every tile that still holds a blocker.
    /// </summary>
    private List<Tiled> m_DestroyBaseTileds = new List<Tiled>();
    public List<Tiled> DestroyBaseTileds { get => m_DestroyBaseTileds; set => m_DestroyBaseTileds = value; }
    private List<Tiled> m_DestroyEffectTileds = new List<Tiled>();
    public List<Tiled> DestroyEffectTileds { get => m_DestroyEffectTileds; set => m_DestroyEffectTileds = value; }
    private Vector3 m_OldScoreFlyEnd;
    private Vector3 m_NewScoreFlyEnd;
    
    //金钱
    private Vector3 m_FlyCoinStart;
    private Vector3 m_FlyCoinEnd;
    //红包
    private Vector3 m_FlyRedPacketEnd;
    //小猪 猪猪币
    private Vector3 m_piggyFlyEnd;
    /// <summary>
    /// Chooses the score fly target by is_new_ui on every read, so OnReceiveSliderRectPos must have
    /// supplied both ends before score animations start.
    /// </summary>
    public Vector3 FlyEnd
    {
        get
        {
            if (User.Instance.GameStatusData.is_new_ui) return m_NewScoreFlyEnd;
            return m_OldScoreFlyEnd;
        }
    }

    public Vector3 PiggyFlyEnd => m_piggyFlyEnd;

    public Vector3 FlyCoinStart => m_FlyCoinStart;
    public Vector3 FlyCoinEnd => m_FlyCoinEnd;
    public Vector3 FlyRedPacketEnd => m_FlyRedPacketEnd;
    //-----------------------------【消除】---------------------------------
    private Tiled m_ClickTiled;
    public Tiled ClickTiled => m_ClickTiled;
    private ENBlockerType m_DestroyType;
    public ENBlockerType DestroyType => m_DestroyType;
    private ENCollectType m_AttachmentType;
    public ENCollectType AttachmentType { get => m_AttachmentType; set => m_AttachmentType = value; }
    /// <summary>
    /// Ticked every fixed step by OnFixedUpdate and emptied at the start of each destroying tap in
    /// TryDestroy.
    /// </summary>
    private List<EffectBase> m_Effects = new List<EffectBase>();
    //-----------------------------【首次鞭炮结算相关】---------------------------------
    /// <summary>
    /// 标记是否展示过道具道具飞入 如果展示过且开启了设置一次道具生成之后长时间未点击则显示道具tips则不需要等道具飞行完才显示tips
    /// 标志即表明首次展示过了
    /// </summary>
    private bool m_IsShowPropTips;
    private bool m_IsShowEffectGuide;
    public List<EffectBase> Effects { get => m_Effects; set => m_Effects = value; }
    public bool IsShowPropTips { get => m_IsShowPropTips; set => m_IsShowPropTips = value; }
    public bool IsShowEffectGuide { get => m_IsShowEffectGuide; set => m_IsShowEffectGuide = value; }
    //-----------------------------【星级】---------------------------------
    private List<int> m_starScoreList = new List<int>();
    public List<int> StarScoreList => m_starScoreList;
    //-----------------------------【特效数量限制相关】---------------------------------
    /// <summary>
    /// 合成中的特效
    /// </summary>
    private Blocker m_CurComposeEffect;
    public Blocker CurComposeEffect { get => m_CurComposeEffect; set => m_CurComposeEffect = value; }
    /// <summary>
    /// 当前生成的特效数量
    /// </summary>
    private int m_CurEffectCount;
    public int CurEffectCount { get => m_CurEffectCount; set => m_CurEffectCount = value; }
    /// <summary>
    /// 当前同色的数量
    /// </summary>
    private int m_CurSameColorCount;
    public int CurSameColorCount { get => m_CurSameColorCount; set => m_CurSameColorCount = value; }

    //-----------------------------【SORT】---------------------------------
    private Dictionary<int, List<Tiled>> m_colsGroup = new Dictionary<int, List<Tiled>>();
    private List<int> m_keys = new List<int>();
    //-------------------------------【流程】-------------------------------------
    public LevelManager()
    {
        // Assigning m_Instance here makes a directly constructed object the one Instance returns.
        // The TiledMapTouchHelper is created without keeping a reference; StartGame and OnUpdate
        // reach it through TiledMapTouchHelper.Instance. Keys 101–103 are seeded so InitLevelData
        // can reset them with the indexer.
        m_Instance = this;
        new TiledMapTouchHelper();
        m_Map = new TiledMap();
        m_LevelDataIdx = -1;
        m_IsRePlay = false;
        ResetRandom();
        // Replaces the true default with the platform switch. ShowScoreEffect passes this value to
        // each FlyAnimationNum.
        m_isFlyEffectNew = AndroidManager.GetGoldToScoreSwitch();
        CurComposeCounts.Add(101, 0);
        CurComposeCounts.Add(102, 0);
        CurComposeCounts.Add(103, 0);
    }
    /// <summary>
    /// Must run before the map is created, because it ends by initializing m_Map with the chosen
    /// LevelData. PrepareGame then builds the map through m_Map.Create.
    /// </summary>
    public void InitLevelData()
    {
        // Clears per-level progress, attachment holders and effect counters so nothing carries
        // over from the previous level.
        m_CurLevelTargetSuccess = false;
        m_CurLevelCore = 0;
        m_CurLevelStep = 0;
        m_RedPacketBlocker = null;
        m_CoinBlocker = null;
        m_DailyChestBlocker = null;
        m_IsShowEffectGuide = false;
        m_CurEffectCount = 0;
        m_CurSameColorCount = 0;
        CurComposeCounts[101] = 0;
        CurComposeCounts[102] = 0;
        CurComposeCounts[103] = 0;
        // Star thresholds are rebuilt only under the new UI. Otherwise StarScoreList keeps
        // whatever it held before.
        if (User.Instance.GameStatusData.is_new_ui)
        {
            m_starScoreList.Clear();
            // In the editor the platform bridge is not used, and fixed thresholds of 1000, 2000
            // and 3000 stand in.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                m_starScoreList.Add(1000);
                m_starScoreList.Add(2000);
                m_starScoreList.Add(3000);
            }
            else
            {
                try
                {
                    // Expects at least three comma-separated integers. For example,
                    // "500,1200,2500" yields thresholds 500, 1200 and 2500, and any extra values
                    // are ignored.
                    string starString = AndroidManager.GetStarTargetScoreValueList(User.Instance.MaxLevel);
                    var score = starString.Split(',');
                    m_starScoreList.Add(int.Parse(score[0]));
                    m_starScoreList.Add(int.Parse(score[1]));
                    m_starScoreList.Add(int.Parse(score[2]));
                }
                catch (Exception ex)
                {
                    // A missing part or a non-numeric part throws. The list is then cleared so no
                    // partial entries stay, and the editor defaults are used.
                    m_starScoreList.Clear();
                    m_starScoreList.Add(1000);
                    m_starScoreList.Add(2000);
                    m_starScoreList.Add(3000);
                    Debug.LogError("InitLevelData error msg = " + ex.Message + " stackTrace = " + ex.StackTrace);
                }
            }
        }

        // Quadratic growth up to level 25. For example, level 10 gives 800*10 + 9*25*10 = 10250,
        // and level 25 gives 20000 + 15000 = 35000, which equals LEVEL_BASE_CORE2, so the two
        // branches meet.
        if (User.Instance.MaxLevel <= LEVEL_LINE)
        {
            m_CurLevelTargetCore = LEVEL_BASE_CORE1 * User.Instance.MaxLevel + (User.Instance.MaxLevel - 1) * LEVEL_LINE * User.Instance.MaxLevel;
        }
        else
        {
            // Past level 25 the target grows by 2000 per level, plus a small quadratic term. Level
            // 26 gives 35000 + 2000 + 0 = 37000, and level 30 gives 35000 + 10000 + 10*5*4 =
            // 45200.
            m_CurLevelTargetCore = LEVEL_BASE_CORE2 + (User.Instance.MaxLevel - LEVEL_LINE) * 2000 + 10 * (User.Instance.MaxLevel - LEVEL_LINE) * (User.Instance.MaxLevel - LEVEL_LINE - 1);
        }

        int colorNum = User.Instance.ColorNum;
        // A color count with no level list falls back to the four-color list.
        if (!ResourceManager.Instance.AllLevelDatas.TryGetValue(colorNum, out List<LevelData> levels))
        {
            levels = ResourceManager.Instance.AllLevelDatas[4];
        }

        // Guide levels use fixed indices: 3 when the game-guide flag is off, 0 when it is on.
        if (User.Instance.GameStatusData.is_guide_level)
        {
            if (!User.Instance.GameStatusData.is_game_guide_level)
            {
                m_LevelDataIdx = 3;
            }
            else
            {
                m_LevelDataIdx = 0;
            }
        }
        else if (User.Instance.GameStatusData.is_game_guide_level && User.Instance.GameStatusData.highest_level <= 3 && User.Instance.LoadNextLevelData.highest_level <= 3)
        {
            // During the game guide, while both recorded highest levels are at most 3, the level
            // number maps straight to an index: level 1 gives 0, level 2 gives 1. The index is
            // clamped so it cannot drop below 0.
            m_LevelDataIdx = Mathf.Max(0, User.Instance.MaxLevel - 1);
        }
        else if (User.Instance.ColorNum == 4)
        {
            // Four-color play picks at random from index 3 up to the last entry, so indices 0–2
            // are never chosen here.
            m_LevelDataIdx = RandomRange(3, levels.Count);
        }
        else
        {
            m_LevelDataIdx = RandomRange(0, levels.Count);
        }
        // The index is used without a bounds check, so the chosen list must be long enough for the
        // fixed guide indices.
        m_Map.Init(levels[m_LevelDataIdx]);
    }

    private void ResetRandom()
    {
        // A random seed from Unity's generator feeds a separate System.Random, so RandomRange
        // draws from its own stream.
        int seed = UnityEngine.Random.Range(566, int.MaxValue);
        m_Random = new System.Random(seed);
    }
    /// <summary>
    /// Follows System.Random.Next: min is inclusive and max is exclusive, so RandomRange(0, n)
    /// returns 0 to n-1.
    /// </summary>
    public int RandomRange(int min, int max)
    {
        return m_Random.Next(min, max);
    }
    //-----------------------------【流程】---------------------------------
    public void OnPrepareGame()
    {
        SwitchState(ENPlayState.enPerpare);
    }
    public void OnStartGame()
    {
        SwitchState(ENPlayState.enPlay);
    }
    public void OnEndGame()
    {
        SwitchState(ENPlayState.enEnd);
    }

    /// <summary>
    /// Records the state before running its handler. PrepareGame re-enters SwitchState to move on
    /// to the fly-in, and CheckFly later calls OnStartGame to move on to play.
    /// </summary>
    private void SwitchState(ENPlayState state)
    {
        m_PlayState = state;
        switch (state)
        {
            case ENPlayState.enPerpare:
                PrepareGame();
                break;
            case ENPlayState.enFlayAnim:
                FlyAnima();
                break;
            case ENPlayState.enPlay:
                StartGame();
                break;
            case ENPlayState.enEnd:
                EndGame();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 准备游戏
    /// </summary>
    private void PrepareGame()
    {
        // The begin-level panel shows only from level 3 on. FlyAnima checks the same condition to
        // delay the camera while the panel is up.
        if (User.Instance.EffectOptimizeInfoData.level_show_switch && User.Instance.MaxLevel > 2)
        {
            UIManager.Instance.OpenUI<UICtrlBeginLevel>();
        }
        // Places the camera 10.8 units to the right, so the fly-in slides it back to the origin.
        CameraManager.Instance.Camera2D.transform.localPosition = Vector3.right * 10.8f;
        m_Map.Create();
        EventDispatcher.Notify(GlobalEventsName.Events_EnterGame);
        // Switching straight to the fly-in only arms the animation; CheckFly does the movement
        // frame by frame.
        SwitchState(ENPlayState.enFlayAnim);
    }

    /// <summary>
    /// 地图飞入动画
    /// </summary>
    private void FlyAnima()
    {
        m_IsFlyMap = true;
        m_DelayFlySwitch = User.Instance.EffectOptimizeInfoData.level_show_switch && User.Instance.MaxLevel > 2;
        m_DelayFlyTimer = 0;
        // Direction from the current camera position to the origin. It is computed once, so the
        // camera must not be moved elsewhere during the fly-in.
        m_FlyDir = (Vector3.zero - CameraManager.Instance.Camera2D.transform.localPosition).normalized;
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    private void StartGame()
    {
        // Gameplay systems are initialized only after the fly-in ends, because CheckFly is what
        // calls OnStartGame.
        FSManager.Instance.Init();
        TiledMapTouchHelper.Instance.Init();
        
        if (User.Instance.GuideType == ENGuideType.enLevel)
        {
            // 新手引导
            AppFacade.Instance.StartCoroutine(WaitShowGuide());
        }
        else
        {
            // 首页开始游戏
            MatchTipsManager.Instance.Start();
        }

        // Reports whether this start follows RebornGame, then clears the flag so only the next
        // start after a reborn carries it.
        AndroidManager.OnStartGame(m_IsRePlay);
        m_IsRePlay = false;

        #region 弱引导等待时长

        AskForGuideWaitTime();
        #endregion
    }

    private void AskForGuideWaitTime()
    {
        try
        {
            // The no-touch interval for the weak guide comes from the platform. If that call
            // throws, 5 is used and the error is logged.
            TiledMapTouchHelper.Instance.GuideWaitTime = AndroidManager.GetNoTouchIntervalTime();
        }
        catch (Exception e)
        {
            Debug.LogError($"获取弱引导等待时间失败，赋值为默认值5s,{e}");
            TiledMapTouchHelper.Instance.GuideWaitTime = 5;
        }

        // The countdown starts only after GuideWaitTime is assigned, whether from the platform or
        // from the fallback.
        TiledMapTouchHelper.Instance.StartTimeCountDown();
    }

    private IEnumerator WaitShowGuide()
    {
        // Waits briefly before TryShowGuide, so the guide opens one short delay after play begins
        // rather than inside StartGame.
        yield return new WaitForSeconds(0.01f);
        TryShowGuide();
    }
    /// <summary>
    /// 结束游戏
    /// </summary>
    private void EndGame()
    {
        // Gathers every tile still holding a blocker into the shared list and orders it with Sort,
        // so later readers see remaining blockers column by column.
        Tiled[] tileds = m_Map.TiledArray;
        m_DestroyBaseTileds.Clear();
        for (int i = 0; i < tileds.Length; i++)
        {
            if (tileds[i] != null && tileds[i].Blocker != null)
            {
                m_DestroyBaseTileds.Add(tileds[i]);
            }
        }
        Sort();
    }

    /// <summary>
    /// 检测地图飞入动作
    /// </summary>
    private void CheckFly()
    {
        // Runs every fixed step and does nothing until FlyAnima sets m_IsFlyMap.
        if (m_IsFlyMap)
        {
            if (m_DelayFlySwitch)
            {
                // The first step that finds the timer at or past 1.25 s turns the delay off and
                // moves the camera in that same step.
                if (m_DelayFlyTimer >= m_DelayFlyTime)
                {
                    m_DelayFlySwitch = false;
                }
                else
                {
                    m_DelayFlyTimer += Time.deltaTime;
                    return;
                }
            }
            // 15 units per second. From x = 10.8 the slide takes 0.72 s after any delay;
            // Time.deltaTime inside FixedUpdate is the fixed step length.
            float speed = 15;
            Vector3 curPos = CameraManager.Instance.Camera2D.transform.localPosition;
            float dis = Vector2.Distance(curPos, Vector3.zero);
            if (!Utils.IsZero(dis))
            {
                float temp = speed * Time.deltaTime;
                Vector3 nextPos = curPos + m_FlyDir * temp;
                // If this step would overshoot, the camera snaps to the origin, so it never passes
                // it and never moves back.
                if (temp >= dis)
                {
                    nextPos = Vector3.zero;
                }
                CameraManager.Instance.Camera2D.transform.localPosition = nextPos;
            }
            // Distance is measured in 2D, so z is ignored. Once it counts as zero per
            // Utils.IsZero, the position is pinned and play starts, only once, because m_IsFlyMap
            // is cleared first.
            dis = Vector2.Distance(CameraManager.Instance.Camera2D.transform.localPosition, Vector3.zero);
            if (Utils.IsZero(dis))
            {
                CameraManager.Instance.Camera2D.transform.localPosition = Vector3.zero;
                m_IsFlyMap = false;
                OnStartGame();
            }
        }
    }
    public void OnUpdate()
    {
        // Touch input is processed only in the play state. Falling, match tips and effects still
        // tick in OnFixedUpdate during other states.
        if (m_PlayState == ENPlayState.enPlay)
        {
            TiledMapTouchHelper.Instance.OnUpdate();
        }
    }
    public void OnFixedUpdate()
    {
        // Fixed order each step: camera fly-in, falling blocks, match tips, then every active
        // effect.
        CheckFly();
        FallingManager.Instance.Tick();
        MatchTipsManager.Instance.Tick();
        for (int i = 0; i < m_Effects.Count; i++)
        {
            m_Effects[i].Tick();
        }
    }
    /// <summary>
    /// 进入游戏判断是否存在新手引导
    /// </summary>
    public void TryShowGuide()
    {
        // The guide type is set before the state check, so it stays set even when no guide opens.
        User.Instance.GuideType = ENGuideType.enLevel;
        if (m_PlayState != ENPlayState.enPlay)
        {
            return;
        }
        // m_Map.CheckEnd gives a tile index to point the guide at, or -1, in which case no guide
        // opens.
        int index = m_Map.CheckEnd();
        if (index == -1)
        {
            return;
        }
        Tiled guideTiled = m_Map.GetTiled(index);
        if (guideTiled == null || guideTiled.Blocker == null)
        {
            return;
        }
        //计算可消除的方块
        m_DestroyBaseTileds.Clear();
        m_DestroyCols.Clear();
        // The same flood fill as a tap, written into the shared lists. A group of fewer than two
        // cannot be cleared, so no guide opens for it.
        CheckSameTiled(guideTiled, m_DestroyBaseTileds, m_DestroyCols);
        if (m_DestroyBaseTileds.Count < 2)
        {
            return;
        }
        for (int i = 0; i < m_DestroyBaseTileds.Count; i++)
        {
            // Moves the group's blockers onto the UI sorting layer before the guide panel opens at
            // the first tile's position.
            m_DestroyBaseTileds[i].Blocker.SetSortingLayer("UI");
        }
        UIManager.Instance.OpenUI<UICtrlGuide>(m_DestroyBaseTileds[0].Blocker.Position, ENGuideType.enLevel, false);
        AndroidManager.ShowChessMatchGuideSuccess();
    }
    /// <summary>
    /// 尝试消除方块
    /// </summary>
    /// <param name="tiled"></param>
    public void TryDestroy(Tiled tiled)
    {
        // Match tips stop on every tap, even one that hits an empty tile.
        MatchTipsManager.Instance.Stop();
        if (tiled == null || tiled.Blocker == null)
        {
            return;
        }
        // A blocker carrying an attachment only gives up that attachment. Its holder reference is
        // cleared, no group is destroyed, and no step is counted.
        if (tiled.Blocker.AttachmentType == ENCollectType.enRedPacket)
        {
            m_RedPacketBlocker = null;
            tiled.Blocker.DestroyAttachment(ENCollectType.enRedPacket, true);
            return;
        }
        if (tiled.Blocker.AttachmentType == ENCollectType.enCoin)
        {
            m_CoinBlocker = null;
            tiled.Blocker.DestroyAttachment(ENCollectType.enCoin, true);
            return;
        }
        if (tiled.Blocker.AttachmentType == ENCollectType.enDailyChest)
        {
            m_DailyChestBlocker = null;
            tiled.Blocker.DestroyAttachment(ENCollectType.enDailyChest, true);
            return;
        }
        // Clears the shared state from the previous tap. FSDestroyBlockers reads these lists and
        // fields, so they must describe only this tap.
        m_DestroyBaseTileds.Clear();
        m_DestroyEffectTileds.Clear();
        m_DestroyCols.Clear();
        m_ClickTiled = null;
        m_AttachmentType = ENCollectType.enNone;
        m_Effects.Clear();
        m_CurComposeEffect = null;
        m_IsShowPropTips = false;
        // enNone means nothing can be destroyed, so the tap leaves ClickTiled null and the step
        // count unchanged.
        m_DestroyType = CheckDestroyTileds(tiled);
        if (m_DestroyType == ENBlockerType.enNone)
        {
            return;
        }
        m_ClickTiled = tiled;
        // The step counts and the state machine starts only after the destroy lists have been
        // filled and sorted.
        m_CurLevelStep++;
        DestroyBlockers();
    }

    /// <summary>
    /// 计算可消除的方块
    /// </summary>
    /// <param name="tiled"></param>
    private ENBlockerType CheckDestroyTileds(Tiled tiled)
    {
        // Effect blockers skip the flood fill. The base lists stay empty, and the blocker's own
        // type tells the destroy state what to run.
        if (tiled.Blocker.IsEffectBlocker())
        {
            //消除特效方块
            return tiled.Blocker.BlockerType;
        }
        else
        {
            //消除基础方块
            //计算对应周围可消除的方块
            CheckSameTiled(tiled, m_DestroyBaseTileds, m_DestroyCols);
            // A single tile is not a match. The lists are emptied again so later readers see
            // nothing queued.
            if (m_DestroyBaseTileds.Count < 2)
            {
                m_DestroyBaseTileds.Clear();
                m_DestroyCols.Clear();
                return ENBlockerType.enNone;
            }
            for (int i = 0; i < m_DestroyBaseTileds.Count; i++)
            {
                // Marks the group before Sort. The attachment placers skip marked blockers, so
                // nothing is placed on a blocker that is about to go.
                m_DestroyBaseTileds[i].Blocker.MarkDestroy(ENBlockerType.enBase);
            }
            Sort();
            return ENBlockerType.enBase;
        }
    }
    public void CheckSameTiled(Tiled tiled, List<Tiled> tileds, List<int> cols)
    {
        // The start tile is added with no duplicate check, so callers pass empty lists. Every
        // other tile joins only if it is not already in the list and has the same Blocker.ID. The
        // start tile's own blocker must not be null.
        tileds.Add(tiled);
        cols.Add(tiled.Col);
        int blockerid = tiled.Blocker.ID;
        // Four recursive walks from the start tile. Each walk avoids stepping straight back the
        // way it came, and the Contains checks stop any loops.
        CheckLeft(tiled, blockerid, tileds, cols);
        CheckRight(tiled, blockerid, tileds, cols);
        CheckBottom(tiled, blockerid, tileds, cols);
        CheckTop(tiled, blockerid, tileds, cols);
    }
    private void CheckLeft(Tiled tiled, int blockerid, List<Tiled> tileds, List<int> cols)
    {
        // Recursive walk step: takes the left neighbor if it exists, holds a blocker, has not been
        // visited, and shares the ID. It then continues left, down and up from it, but not right,
        // the direction it came from.
        Tiled nextTiled = tiled.GetNeighborLeft();
        if (nextTiled == null)
        {
            return;
        }
        if (nextTiled.Blocker == null)
        {
            return;
        }
        // The visited check is a linear search of the list, so each added tile costs time
        // proportional to the group size.
        if (tileds.Contains(nextTiled))
        {
            return;
        }
        int nextblockerid = nextTiled.Blocker.ID;
        if (nextblockerid != blockerid)
        {
            return;
        }
        tileds.Add(nextTiled);
        if (!cols.Contains(nextTiled.Col))
        {
            cols.Add(nextTiled.Col);
        }
        CheckLeft(nextTiled, nextblockerid, tileds, cols);
        CheckBottom(nextTiled, nextblockerid, tileds, cols);
        CheckTop(nextTiled, nextblockerid, tileds, cols);
    }
    private void CheckRight(Tiled tiled, int blockerid, List<Tiled> tileds, List<int> cols)
    {
        Tiled nextTiled = tiled.GetNeighborRight();
        if (nextTiled == null)
        {
            return;
        }
        if (nextTiled.Blocker == null)
        {
            return;
        }
        if (tileds.Contains(nextTiled))
        {
            return;
        }
        int nextblockerid = nextTiled.Blocker.ID;
        if (nextblockerid != blockerid)
        {
            return;
        }
        tileds.Add(nextTiled);
        if (!cols.Contains(nextTiled.Col))
        {
            cols.Add(nextTiled.Col);
        }
        CheckRight(nextTiled, nextblockerid, tileds, cols);
        CheckBottom(nextTiled, nextblockerid, tileds, cols);
        CheckTop(nextTiled, nextblockerid, tileds, cols);
    }
    private void CheckBottom(Tiled tiled, int blockerid, List<Tiled> tileds, List<int> cols)
    {
        Tiled nextTiled = tiled.GetNeighborBottom();
        if (nextTiled == null)
        {
            return;
        }
        if (nextTiled.Blocker == null)
        {
            return;
        }
        if (tileds.Contains(nextTiled))
        {
            return;
        }
        int nextblockerid = nextTiled.Blocker.ID;
        if (nextblockerid != blockerid)
        {
            return;
        }
        tileds.Add(nextTiled);
        if (!cols.Contains(nextTiled.Col))
        {
            cols.Add(nextTiled.Col);
        }
        // Continues left, right and further down from the new tile, but not up, the direction it
        // came from.
        CheckLeft(nextTiled, nextblockerid, tileds, cols);
        CheckRight(nextTiled, nextblockerid, tileds, cols);
        CheckBottom(nextTiled, nextblockerid, tileds, cols);
    }
    private void CheckTop(Tiled tiled, int blockerid, List<Tiled> tileds, List<int> cols)
    {
        Tiled nextTiled = tiled.GetNeighborTop();
        if (nextTiled == null)
        {
            return;
        }
        if (nextTiled.Blocker == null)
        {
            return;
        }
        if (tileds.Contains(nextTiled))
        {
            return;
        }
        int nextblockerid = nextTiled.Blocker.ID;
        if (nextblockerid != blockerid)
        {
            return;
        }
        tileds.Add(nextTiled);
        if (!cols.Contains(nextTiled.Col))
        {
            cols.Add(nextTiled.Col);
        }
        // Continues left, right and further up from the new tile, but not down, the direction it
        // came from.
        CheckLeft(nextTiled, nextblockerid, tileds, cols);
        CheckRight(nextTiled, nextblockerid, tileds, cols);
        CheckTop(nextTiled, nextblockerid, tileds, cols);
    }
    /// <summary>
    /// 消除可消除的方块
    /// </summary>
    private void DestroyBlockers()
    {
        // Starts the FSDestroyBlockers state. Removal, scoring and any later steps run there,
        // using the shared lists TryDestroy has just filled.
        FSManager.Instance.Start(FSStateType.FSDestroyBlockers);
    }
    public void AddCore(int add)
    {
        // Raises both the user's running total and this level's score by the same amount.
        User.Instance.AllCore += add;
        m_CurLevelCore += add;
    }
    public void ShowScoreEffect(Tiled tiled,int score)
    {
        // Takes a pooled score object. The arrival callback pushes it back to the same pool path,
        // so every popped object is returned once its flight finishes.
        GameObject go = ResourcePool.Instance.Pop(GlobalResPath.FlyScorePath);
        FlyAnimationBase fs = go.GetComponent<FlyAnimationBase>();
        go.transform.position = tiled.Position;
        go.SetActive(true);
        CollectData data = new CollectData()
        {
            StartPos = tiled.Position,
            EndPos = FlyEnd,
            WaitFly = 0,
            NeedArrive = true,
            CallBack = () =>
            {
                ResourcePool.Instance.Push(GlobalResPath.FlyScorePath, go, 0f);
            }
        };
        fs.InitAnimation(score, data);
        // Only FlyAnimationNum takes the new/old display switch; other animation types keep their
        // default look.
        if (fs is FlyAnimationNum)
        {
            ((FlyAnimationNum)fs).ChangeState(m_isFlyEffectNew);
        }
    }
    public void ShowScoreEffect(List<Tiled> tileds, int core)
    {
        for (int i = 0; i < tileds.Count; i++)
        {
            GameObject go = ResourcePool.Instance.Pop(GlobalResPath.FlyScorePath);
            FlyAnimationBase fs = go.GetComponent<FlyAnimationBase>();
            go.transform.position = tileds[i].Position;
            go.SetActive(true);
            // Flights are staggered by 0.15 + 0.05*i seconds, so the first tile waits 0.15 s and
            // the third (i = 2) waits 0.25 s. Each tile shows the same per-tile score.
            CollectData data = new CollectData()
            {
                StartPos = tileds[i].Position,
                EndPos = FlyEnd,
                WaitFly = 0.15f + i * 0.05f,
                NeedArrive = true,
                CallBack = () =>
                {
                    ResourcePool.Instance.Push(GlobalResPath.FlyScorePath, go, 0f);
                }
            };
            fs.InitAnimation(core, data);
            if (fs is FlyAnimationNum)
            {
                ((FlyAnimationNum)fs).ChangeState(m_isFlyEffectNew);
            }
        }
    }
    public void ShowCore(List<Tiled> baseTileds, List<Tiled> effectTileds, int baseCore, int effectCore)
    {
        // Each group animates only when its list exists and its score is positive, so a zero
        // effect score shows nothing for the effect tiles.
        if (baseTileds != null && baseCore > 0)
        {
            ShowScoreEffect(baseTileds, baseCore);
        }
        if (effectTileds != null && effectCore > 0)
        {
            ShowScoreEffect(effectTileds, effectCore);
        }
    }
    public void RebornGame()
    {
        // Flags the next StartGame as a replay, tears down the map, drops the attachment holders,
        // and marks the app as not in game.
        m_IsRePlay = true;
        m_Map.OnDestroy();
        m_RedPacketBlocker = null;
        m_CoinBlocker = null;
        m_DailyChestBlocker = null;
        AppFacade.Instance.IsInGame = false;
    }
    public void ReplayGame()
    {
        // Does the same teardown as RebornGame, then asks the app to enter gameplay again.
        RebornGame();
        AppFacade.Instance.SwitchState(ENState.enGamePlay);
    }
    private void Sort()
    {
        // Groups the destroy list by column and rebuilds it in place. Null entries are dropped,
        // and within each column the tiles run from highest Row to lowest.
        m_keys.Clear();
        m_colsGroup.Clear();
        for (int i = 0; i < m_DestroyBaseTileds.Count; i++)
        {
            if (m_DestroyBaseTileds[i] == null) continue;
            int blockeridx = m_DestroyBaseTileds[i].Col;
            if (!m_colsGroup.TryGetValue(blockeridx, out List<Tiled> temp))
            {
                temp = new List<Tiled>();
                m_colsGroup.Add(blockeridx, temp);
                m_keys.Add(blockeridx);
            }
            temp.Add(m_DestroyBaseTileds[i]);
        }
        // Column order comes from Utils.QuickSort on the keys; rows inside each column are then
        // ordered by QuickSortByRow.
        Utils.QuickSort(m_keys, 0, m_keys.Count - 1);
        m_DestroyBaseTileds.Clear();
        for (int i = 0; i < m_keys.Count; i++)
        {
            if (m_colsGroup.TryGetValue(m_keys[i], out List<Tiled> ts))
            {
                QuickSortByRow(ts, 0, ts.Count - 1);
                m_DestroyBaseTileds.AddRange(ts);
            }
        }
    }
    private void QuickSortByRow(List<Tiled> list, int low, int high)
    {
        // In-place quicksort with the first element as pivot and reversed comparisons, which
        // orders by Row descending. Ranges of fewer than two tiles return at once.
        if (high <= low) return;
        int i = low;
        int j = high + 1;
        int key = list[low].Row;
        while (true)
        {
            // The left scan passes rows greater than the pivot and the right scan passes rows
            // smaller than it, so larger rows end up in front. For example, rows [2,5,1] become
            // [5,2,1].
            while (list[++i].Row > key) { if (i == high) break; }
            while (list[--j].Row < key) { if (j == low) break; }
            if (i >= j) break;
            var temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
        // Moves the pivot into its final slot j, then sorts each side of it on its own.
        var temp2 = list[low];
        list[low] = list[j];
        list[j] = temp2;
        QuickSortByRow(list, low, j - 1);
        QuickSortByRow(list, j + 1, high);
    }

    public void OnReceiveSliderRectPos(Vector3 scorepos,Vector3 coinStart, Vector3 coinFlyEnd, Vector3 redPacketEnd, Vector3 newScoreFlyEnd, Vector3 piggyFlyEnd)
    {
        // Stores every fly target in one call. FlyEnd, FlyCoinStart/FlyCoinEnd and
        // OnReceiveCollectAnim read these values, so animations started before this call aim at
        // zero vectors.
        m_OldScoreFlyEnd = scorepos;
        m_FlyCoinStart = coinStart;
        m_FlyCoinEnd = coinFlyEnd;
        m_FlyRedPacketEnd = redPacketEnd;
        m_NewScoreFlyEnd = newScoreFlyEnd;
        m_piggyFlyEnd = piggyFlyEnd;
    }

    /// <summary>
    /// 检查是否能生成红包
    /// </summary>
    public void OnCheckCreateRedPacket(bool needGuide)
    {
        // Each outcome reports its own result code: 3 when a red packet is already placed, 2 when
        // too few blockers remain, 4 when there is no candidate, and 1 on success.
        if (m_RedPacketBlocker != null)
        {
            AndroidManager.RedPacketCreateResult(3);
            return;
        }
        // RedPacketLimitRule is 15 by default, so a red packet needs at least 16 blockers left.
        if (m_Map.GetLastBlockerNum() <= RedPacketLimitRule)
        {
            AndroidManager.RedPacketCreateResult(2);
            return;
        }
        // Candidates are filtered by Blocker.ID, the same value the flood fill compares, so every
        // blocker sharing an ID with the coin or chest holder is skipped, not just the holder
        // itself.
        int noBlockerID = -1;
        if (m_CoinBlocker != null)
        {
            noBlockerID = m_CoinBlocker.ID;
        }

        int noDailyBlockerID = -1;
        if (m_DailyChestBlocker != null)
        {
            noDailyBlockerID = m_DailyChestBlocker.ID;
        }
        Tiled[] tileds = m_Map.TiledArray;
        m_AllBlockers.Clear();
        for (int i = 0; i < tileds.Length; i++)
        {
            Tiled tiled = tileds[i];
            // Only base blockers that are not marked for destruction are candidates.
            if (tiled == null || tiled.Blocker == null || tiled.Blocker.IsMarkDestroy || tiled.Blocker.ID == noBlockerID || tiled.Blocker.ID == noDailyBlockerID || !tiled.Blocker.IsBaseBlocker())
            {
                continue;
            }
            m_AllBlockers.Add(tiled.Blocker);
        }
        if (m_AllBlockers.Count == 0)
        {
            AndroidManager.RedPacketCreateResult(4);
            return;
        }
        // Picks uniformly among the candidates using the manager's own random stream.
        int index = RandomRange(0, m_AllBlockers.Count);
        m_RedPacketBlocker = m_AllBlockers[index];
        m_RedPacketBlocker.CreateAttachment(ENCollectType.enRedPacket);
        AndroidManager.RedPacketCreateResult(1);
        if (needGuide)
        {
            User.Instance.GuideType = ENGuideType.enRedPacket;
            // The last argument is true when the red packet sits in column 5 or lower.
            UIManager.Instance.OpenUI<UICtrlGuide>(m_RedPacketBlocker.Position, ENGuideType.enRedPacket, m_RedPacketBlocker.SelfTiled.Col <= 5);
            AndroidManager.ShowRedPacketPropGuideSuccess();
        }
    }

    public void OnCheckCreateCoin(bool needGuide)
    {
        // Same selection as the red packet, but it returns silently, with no result code, when a
        // coin exists or when there is no candidate.
        if (m_CoinBlocker != null)
        {
            return;
        }
        int noBlockerID = -1;
        if (m_RedPacketBlocker != null)
        {
            noBlockerID = m_RedPacketBlocker.ID;
        }

        int noDailyBlockerID = -1;
        if (m_DailyChestBlocker != null)
        {
            noDailyBlockerID = m_DailyChestBlocker.ID;
        }
        Tiled[] tileds = m_Map.TiledArray;
        m_AllBlockers.Clear();
        for (int i = 0; i < tileds.Length; i++)
        {
            Tiled tiled = tileds[i];
            // Excludes the red packet's ID and the daily chest's ID, so the three attachments
            // never share an ID at the moment of placement.
            if (tiled == null || tiled.Blocker == null || tiled.Blocker.IsMarkDestroy || tiled.Blocker.ID == noBlockerID || tiled.Blocker.ID == noDailyBlockerID || !tiled.Blocker.IsBaseBlocker())
            {
                continue;
            }
            m_AllBlockers.Add(tiled.Blocker);
        }
        if (m_AllBlockers.Count == 0)
        {
            return;
        }
        int index = RandomRange(0, m_AllBlockers.Count);
        m_CoinBlocker = m_AllBlockers[index];
        m_CoinBlocker.CreateAttachment(ENCollectType.enCoin);
    }

    public void OnCheckDailyChest(bool needGuide)
    {
        // Same selection again, here excluding the red packet's and the coin's IDs. The variable
        // named noRedBlockerID holds the coin's ID.
        if (m_DailyChestBlocker != null)
        {
            return;
        }
        int noBlockerID = -1;
        if (m_RedPacketBlocker != null)
        {
            noBlockerID = m_RedPacketBlocker.ID;
        }

        int noRedBlockerID = -1;
        if (m_CoinBlocker != null)
        {
            noRedBlockerID = m_CoinBlocker.ID;
        }
        Tiled[] tileds = m_Map.TiledArray;
        m_AllBlockers.Clear();
        for (int i = 0; i < tileds.Length; i++)
        {
            Tiled tiled = tileds[i];
            // The filter matches the other two placers, with the coin's ID taking the place of the
            // chest's.
            if (tiled == null || tiled.Blocker == null || tiled.Blocker.IsMarkDestroy || tiled.Blocker.ID == noBlockerID || tiled.Blocker.ID == noRedBlockerID || !tiled.Blocker.IsBaseBlocker())
            {
                continue;
            }
            m_AllBlockers.Add(tiled.Blocker);
        }
        if (m_AllBlockers.Count == 0)
        {
            return;
        }
        int index = RandomRange(0, m_AllBlockers.Count);
        m_DailyChestBlocker = m_AllBlockers[index];
        m_DailyChestBlocker.CreateAttachment(ENCollectType.enDailyChest);
    }

    public void OnReceiveCollectAnim(ENCollectType type, double totalCoin)
    {
        GameObject go = ResourcePool.Instance.Pop(GlobalResPath.FlyCoinPath);
        FlyCoins fc = go.GetComponent<FlyCoins>();
        go.SetActive(true);
        go.transform.position = m_FlyCoinStart;
        // Defaults of 7 coins flying to the coin target apply to any type not listed, with no
        // callback. The piggy case changes only the target and callback, so it also flies 7.
        int num = 7;
        Vector3 endPos = m_FlyCoinEnd;
        Action callback = null;
        switch (type)
        {
            case ENCollectType.enCoin:
                num = 7;
                endPos = m_FlyCoinEnd;
                callback = () =>
                {
                    EventDispatcher.Notify(GlobalEventsName.Events_Receive_RefreshCoinValue, (long)totalCoin);
                };
                break;
            case ENCollectType.enRedPacket:
                num = 8;
                endPos = m_FlyRedPacketEnd;
                callback = () =>
                {
                    EventDispatcher.Notify(GlobalEventsName.Events_Receive_RefreshRedPacketValue, totalCoin);
                };
                break;
            // The callbacks cast totalCoin for their listeners: long for coins, int for piggy, and
            // unchanged as a double for the red packet.
            case ENCollectType.enPiggyStorage:
                endPos = m_piggyFlyEnd;
                callback = () =>
                {
                    EventDispatcher.Notify(GlobalEventsName.Events_OnPiggyFlyEndDone, (int)totalCoin);
                };
                break;
        }
        // The callback runs through FlyCoins once the animation ends, so the value refresh comes
        // after the coins arrive.
        FlyCoinsAniStruct fcas = new FlyCoinsAniStruct(num, endPos, FlyCoinType.Normal, callback);
        fc.InitAnimation(fcas);
    }

    public int GetCurrentStarLevel()
    {
        var starTargetScoreNeed = 0;
        // Expects three ascending thresholds in StarScoreList. With 1000/2000/3000, a score of
        // 2500 gives 2 stars and a score of 999 gives 0.
        if (m_CurLevelCore >= StarScoreList[2])
        {
            starTargetScoreNeed = 3;
        }
        else if (m_CurLevelCore >= StarScoreList[1])
        {
            starTargetScoreNeed = 2;
        }
        else if (m_CurLevelCore >= StarScoreList[0])
        {
            starTargetScoreNeed = 1;
        }
        return starTargetScoreNeed;
    }
}
