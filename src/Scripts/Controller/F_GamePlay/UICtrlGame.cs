/*
 * Drives the in-game heads-up panel: top and middle group layout, coin and cash readouts, a score
 * progress bar with stars, and many entry buttons, badges and guides whose visibility follows data
 * stored in User.Instance. AddEvents wires button clicks and EventDispatcher callbacks. Each
 * callback reads the User.Instance data the event refers to and updates widgets, and most clicks
 * are forwarded to AndroidManager rather than handled here. Tick drives several flag-and-timer
 * pairs that finish closing animations, count down the red packet rain, auto-close the bonus
 * collect popup and delay the weak-guide hand. ShowUI keeps Root hidden until OnEnterGame adapts
 * the layout, resets the progress bar and publishes widget positions to AndroidManager and
 * LevelManager.
 */
using FSGameFrameWork;
using FSUILib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// ShowUI, CloseUI, AddEvents, RemoveEvents and Tick override UICtrlBase hooks. Most other public
/// methods are dispatcher callbacks registered in AddEvents, so they run whenever their event
/// fires, not in a fixed order, and each must cope with being called before or after OnEnterGame.
/// </summary>
public class UICtrlGame : UICtrlBase
{
    /// <summary>
    /// ShowFloatTreasureBox indexes TreasureBoxAni by this name to rewind the clip, so the clip
    /// must exist on that Animation under exactly this name.
    /// </summary>
    private const string BOX_FLY_CLIP_NAME = "Anim_boxfly";
    /// <summary>
    /// Design-time anchored Y of the top group. OnEnterGame or OnRedPacketGuide subtracts
    /// User.Instance.TopOffset once; with an offset of 50 the top group lands at -113.
    /// </summary>
    private const float TOP_GROUP_ORI_Y_POS = -63;
    /// <summary>
    /// Design-time anchored Y of the middle group, adjusted the same way; an offset of 50 gives
    /// -428.03.
    /// </summary>
    private const float MIDDLE_GROUP_ORI_Y_POS = -378.03f;
    /// <summary>
    /// Guide types whose integer value is at least this are treated as weak guides by
    /// OnShowWeakGuide, and the value minus this base is what gets reported to AndroidManager.
    /// </summary>
    public const int WEAK_GUIDE_TYPE_BASE = 100;

    /// <summary>
    /// Parent of the whole panel. ShowUI and OnQuitGame hide it, and only OnEnterGame shows it,
    /// after layout adaption and the progress reset.
    /// </summary>
    public GameObject Root;

    #region 左上角
    public Button Head;
    public Button TreasureBox;
    /// <summary>
    /// Used as the parent of the weak-guide hand for the treasure box guide, so the hand follows
    /// the box.
    /// </summary>
    public RectTransform TreasureBox_rect;
    public Image SliderHighLightProgress;
    #endregion

    #region 右上角
    /// <summary>
    /// Its world position is passed to LevelManager in OnEnterGame as one of the coin fly-effect
    /// anchors.
    /// </summary>
    public RectTransform CoinFlyStart;
    public RectTransform CoinIconRect;
    public Button Coin;
    public Text Coin_Text;
    public Text MoneyCoin_Text;
    /// <summary>
    /// Width grows by 18 per digit beyond seven when the coin value is long; see OnGetGameStatus.
    /// </summary>
    public RectTransform CoinTxt_rect;
    public RectTransform CoinGroup_rect;
    /// <summary>
    /// Target of the withdraw guide opened in OnRedPacketGuide, converted into RootRect space.
    /// </summary>
    public RectTransform CoinBtn_rect;

    /// <summary>
    /// World-position anchor handed to LevelManager for the red packet fly effect.
    /// </summary>
    public RectTransform RedPacketFlyStart;
    public GameObject RedPacketRoot;
    public Button RedPacket;
    public Text RedPacket_Text;
    public Button NewuserWelfare;
    public GameObject NewuserWelfareRoot;
    public Button Task;
    #endregion

    #region 获取提现引导
    public RectTransform Task_rect;
    public RawImage HeadImg;
    /// <summary>
    /// Reference space for every Utils.Get2DRectPos conversion in this class, including guide
    /// positions and Android screen positions.
    /// </summary>
    public RectTransform RootRect;
    /// <summary>
    /// First position passed to LevelManager.OnReceiveSliderRectPos.
    /// </summary>
    public RectTransform CoinRect;
    public Text NewuserWelfareNum_txt;
    public GameObject NewuserWelfareGuide;
    public Text NewuserWelfareTargetTips_txt;
    public RectTransform NewuserWelfareTargetTipsTxt_rect;
    public RectTransform NewuserWelfareTargetTips_rect;
    public GameObject NewuserWelfareTargetTips;
    public GameObject NewuserWelfareGuideRoot_obj;
    public GameObject NewuserWelfareBG_obj;
    public Image NewuserWelfareBG_img;
    public Image NewuserWelfareSircle_img;
    public Animation NewuserWelfareGuide_ani;
    public Animation NewuserWelfareGuideBGChange_ani;
    public Animation NewuserWelfareGuideSircleChange_ani;
    /// <summary>
    /// Older "can receive" badge on the welfare entry; NewUserWelfare shows either this or the _new
    /// variant, never both.
    /// </summary>
    public GameObject NewuerWelfareCanReceiveRoot_obj;
    /// <summary>
    /// Newer badge variant, chosen when is_new_ui is set; its text carries the cash amount.
    /// </summary>
    public GameObject NewuerWelfareCanReceiveRoot_obj_new;
    public Text NewuerWelfareCanReceiveRoot_txt_new;
    public Animation NewuerWelfareTask_ani;
    public GameObject NewuerWelfareTaskRoot_obj;

    // 上下 2 部分父节点的整体偏移
    public RectTransform TopGroup_rect;
    public RectTransform MiddleGroup_rect;

    // 点击左上角宝箱飞至右上角金币特效的动画播放器控制器
    public Animation TreasureBoxAni;

    #endregion

    #region 限时活动
    public GameObject RedPackageRain_Root_obj;
    public Button RedPackageRain_Click_btn;
    public GameObject RedPackageRain_ReceiveSignal_obj;
    public GameObject RedPackageRain_TimeCount_obj;
    public Text RedPackageRain_TimeCount_txt;
    public GameObject Lottery_Root_obj;
    public Button Lottery_Click_btn;
    public GameObject ReceiveCoin_Root_obj;
    public Button ReceiveCoin_btn;
    public GameObject LuckyBox_obj;
    public Button LuckyBox_btn;
    public GameObject LuckyBoxCorner_obj;
    public Text LuckyBoxCorner_txt;
    public GameObject BonusDogsEntrance_obj;
    public Button BonusDogsEntrance_btn;
    public GameObject BonusDogsCollectAni_obj;
    public Text BonusDogsEntranceValue_txt;
    public Text BonusDogsCollectAniProgress_txt;
    public Image BonusDogsCollectAniProgress_img;
    public Animation BonusDogsCollectAni_ani;
    /// <summary>
    /// Open and close clips for the bonus collect popup. The close clip plays after
    /// m_bonusDogsWaitTime seconds or on Escape.
    /// </summary>
    private const string BONUSDOGS_OPEN_CLIP_NAME = "Anim_bonusdogs_open";
    private const string BONUSDOGS_CLOSE_CLIP_NAME = "Anim_bonusdogs_close";
    /// <summary>
    /// Reminder clip on the withdraw button. OnShowWeakGuide starts it, and OnCloseGetMoneyAni
    /// rewinds and stops it by this name.
    /// </summary>
    private const string GET_MONEY_BTN_REMIND_CLIP_NAME = "Anim_guide_getmoneybtn";
    #endregion

    #region 顶部进度条
    public Text NewCurrentLevel_txt;
    public Text NewCurrentScore_txt;
    public Text RankSystem_CurrentLevel_txt;
    public Text RankSystem_CurrentScore_txt;
    /// <summary>
    /// Score bar fed by RefreshNewScoreSlider with a 0..1 value and the previous value to animate
    /// from.
    /// </summary>
    public GUIProgress NewScoreSlider_progress;
    /// <summary>
    /// Star widgets in order. RefreshNewScoreSlider reads indexes 0, 1 and 2, so the list needs at
    /// least three entries.
    /// </summary>
    public List<StarGoData> NewStarGoList;
    public GameObject NewLevelGroup_obj;
    #endregion
    /// <summary>
    /// Its position goes to LevelManager as the target for score fly effects.
    /// </summary>
    public Transform NewScoreFly_trans;

    /// <summary>
    /// Container of the weak-guide hand. OnShowWeakGuide reparents and positions it, and
    /// DelayWeakHand activates it after a short delay.
    /// </summary>
    public GameObject WeakGuideRoot_obj;
    public RectTransform WeakGuideRoot_rect;
    public RectTransform ReceiveMoneyBoxBtn_rect;
    public RectTransform LuckyBoxBtn_rect;
    public RectTransform LotteryBtn_rect;
    public GameObject DailyMissionCorner_obj;
    public Text DailyMissionCorner_txt;
    public Image WeakHand_img;
    public Animation WeakHand_ani;
    /// <summary>
    /// Bubble container. It is initialised with a map-derived position in OnEnterGame and receives
    /// bubble events and sorting changes for the bubble guide.
    /// </summary>
    public BubbleRoot BubbleRootMono;

    public GameObject LuckyBag_obj;
    public Button LuckyBag_btn;
    public Text LuckyBag_txt;
    public Image LuckyBagSlider_img;
    public GameObject LuckyBagSliderGroup_obj;
    public GetMoneyOptimizeRoot GetmoneyOptimizeMono;
    public DoubleCardRoot DoubleCardMono;

    public Button SoundSetting;
    public Button SoundSetting_Screen;
    public GameObject SoundGroup;
    public GameObject OldLevelInfoGroup_obj;
    public RectTransform HeadResposeArea_rect;
    public GameObject RankSystem_LevelInfoGroup_obj;
    public GameObject RankSystem_HeadRank_obj;
    public Image RankSystem_HeadRank_img;
    public Text RankSystem_HeadRank_txt;
    public GameObject RankSystem_HeadRank_SliderGroup_obj;
    public Image RankSystem_RankSymbol_img;
    public GUISlicedProgress RankSystem_RankSymbol_sliceProgress;
    public Text RankSystem_RankSymbol_progress_txt;
    public Button RankSystem_RankPanel_Btn;
    /// <summary>
    /// Head and symbol sprites per rank colour. OnReceiveRankSystemEvent indexes this with a colour
    /// id clamped to 0..5 and then bounds-checked against Count.
    /// </summary>
    public List<RankSystemUIData> RankSystem_Sprites;
    public RedPackageRoot RedPackageMono;
    public LimitTimeActivityRoot LimitTimeActMono;
    public PiggyRoot PiggyRoot;
    /// <summary>
    /// World-position anchor for the piggy coin fly effect, sent to LevelManager.
    /// </summary>
    public RectTransform PiggyFlyEnd_rect;
    public RectTransform GetMoneyBtnGuideHolder_rect;
    public Animation GetMoneyBtnGuide_ani;
    public Image GetMoneyBtnGuideLight_img;
    public QuickCoinRoot QuickCoinMono;
    public Outline Score_outLine;
    public Text Level_txt;
    public Text LevelCount_txt;
    public Text ReceiveCount_txt;
    public Outline ReceiveMoney_outLine;
    public Text ReceiveMoneyCount_txt;

    /// <summary>
    /// Downloaded head texture owned by this panel. It is destroyed before a new one replaces it
    /// and on reload, and a null value is what lets OnGetGameStatus start a download.
    /// </summary>
    private Texture2D m_curUserHeadIcon;
    /// <summary>
    /// Two palettes follow. The BEIKE set is applied for one product flavor id and the other set
    /// for every other flavor; OnChangeFontColor chooses between them.
    /// </summary>
    private Color DIANDIANXIAO_SCORE_COLOR = new Color(0.97f, 0.85f, 0.43f, 0.76f);
    private Color BEIKEDIANDIANXIAO_SCORE_COLOR = new Color(0.82f, 0.14f, 0f, 0.76f);
    private Color DIANDIANXIAO_LEVEL_TXT_COLOR = new Color(255f / 255, 255f / 255, 255f / 255, 255f / 255);
    private Color BEIKEDIANDIANXIAO_LEVEL_TXT_COLOR = new Color(0.88f, 0.13f, 0f, 1f);
    private Color DIANDIANXIAO_RECEIVE_COUNT_COLOR = new Color(255f / 255, 255f / 255, 255f / 255, 255f / 255);
    private Color BEIKEDIANDIANXIAO_RECEIVE_COUNT_COLOR = new Color(1f, 0.96f, 0.74f, 1f);
    private Color DIANDIANXIAO_RECEIVE_MONEY_COLOR = new Color(0.81f, 0.11f, 0.17f, 1f);
    private Color BEIKEDIANDIANXIAO_RECEIVE_MONEY_COLOR = new Color(0.48f, 0.16f, 0f, 1f);
    /// <summary>
    /// Reused by SetMoneyTxt to avoid building a new string builder on each coin update; it is
    /// cleared at the start of each call.
    /// </summary>
    private System.Text.StringBuilder builder = new System.Text.StringBuilder();
    /// <summary>
    /// Semi-transparent black, alpha 160/255, written to the welfare guide background and circle
    /// before the open clip plays.
    /// </summary>
    private Color m_oriColor = new Color(0f / 255, 0f / 255, 0f / 255, 160f / 255);
    /// <summary>
    /// Only OnRedPacketGuide reads this, to force an immediate layout rebuild the first time it
    /// adapts the layout.
    /// </summary>
    private bool m_isFirstLaunch = true;
    /// <summary>
    /// Guards the TopOffset shift so it is applied once, whichever of OnEnterGame or
    /// OnRedPacketGuide runs first.
    /// </summary>
    private bool m_isAlreadyAdapt = false;
    private bool m_isAlreadyShowGuide = false;

    /// <summary>
    /// Clips for the welfare guide and task tips. The BGCHANGE clip is played on both the
    /// background and the circle animators when the guide closes.
    /// </summary>
    private const string NEWUSERWELFARE_GUIDE_OPEN_CLIP_NAME = "Anim_UI_NewerWelfareGuideImg_open";
    private const string NEWUSERWELFARE_GUIDE_CLOSE_CLIP_NAME = "Anim_UI_NewerWelfareGuideImg_close";
    private const string NEWUSERWELFARE_TASK_OPEN_CLIP_NAME = "Anim_UI_ActivityStartTips_open";
    private const string NEWUSERWELFARE_TASK_CLOSE_CLIP_NAME = "Anim_UI_ActivityStartTips_close";
    private const string NEWUSERWELFARE_GUIDE_BGCHANGE_CLIP_NAME = "Anim_UI_NewerWelfare_GuideBG_Change";
    /// <summary>
    /// Close timer for the welfare guide. CloseGuide arms it with the close clip length, and Tick
    /// hides the guide root and background once it elapses.
    /// </summary>
    private bool m_timerSwitch;
    private float m_timer;
    private float m_waitTime;
    /// <summary>
    /// Close timer for the welfare task tips. OnClickNewuserWelfare arms it, and Tick hides the
    /// tips and opens the welfare page when it elapses.
    /// </summary>
    private bool m_tasktimerSwitch;
    private float m_tasktimer;
    private float m_taskwaitTime;

    /// <summary>
    /// Red packet rain countdown in seconds. Tick decrements it while the switch is on and calls
    /// OnRedPackageTimeOver once it goes negative.
    /// </summary>
    private bool m_RedPacketRainTimecountSwitch;
    private double m_RedPacketTotalSeconds;

    /// <summary>
    /// Auto-close for the bonus collect popup. Each OnShowBonusDogsCollectAni call restarts the
    /// 3-second wait.
    /// </summary>
    private bool m_bonusDogsSwitch;
    private float m_bonusDogsWaitTimer;
    private float m_bonusDogsWaitTime = 3f;

    /// <summary>
    /// Set after the sound rows are built, so later sound config events do not add duplicate rows
    /// to SoundGroup.
    /// </summary>
    private bool m_HasGroup;
    /// <summary>
    /// Anchored position of the rank symbol when the star progress bar is shown; without the bar
    /// the symbol is centred at zero.
    /// </summary>
    private Vector2 Symbol_Normal_V2 = new Vector2(0, 18);
      
    /// <summary>
    /// 是否已经进行过布局适配
    /// </summary>
    public bool IsAlreadyAdapt
    {
        get
        {
            return m_isAlreadyAdapt;
        }
    }

    /// <summary>
    /// 是否已经展示过第一次引导了
    /// </summary>
    public bool IsAlreadyShowFirstGuide
    {
        get
        {
            return m_isAlreadyShowGuide;
        }
    }

    /// <summary>
    /// Keeps the panel hidden when the UI is opened; it becomes visible only through the enter-game
    /// event.
    /// </summary>
    public override void ShowUI(object[] args)
    {
        Root.SetActive(false);
    }

    /// <summary>
    /// Runs on the enter-game event. It applies flavor colours and the one-time top offset, reports
    /// the coin and piggy icon screen positions to AndroidManager, refreshes the level and score
    /// texts, zeroes the progress bar, shows Root, and passes fly-effect anchor positions to
    /// LevelManager.
    /// </summary>
    public void OnEnterGame()
    {
        OnChangeFontColor();
        // Skipped if OnRedPacketGuide already shifted the groups, so the offset is never
        // subtracted twice.
        if (!m_isAlreadyAdapt)
        {
            TopGroup_rect.anchoredPosition = new Vector2(0, TOP_GROUP_ORI_Y_POS - User.Instance.TopOffset);
            MiddleGroup_rect.anchoredPosition = new Vector2(0, MIDDLE_GROUP_ORI_Y_POS - User.Instance.TopOffset);
            m_isAlreadyAdapt = true;
        }
        // Converts the coin icon into RootRect space and then into Android screen coordinates;
        // these are truncated to ints for the native side.
        Vector2 coinRectPos = Utils.GetAndroidScreenPos(Utils.Get2DRectPos(RootRect, CoinIconRect));
        AndroidManager.SetCoinIconPosition((int)coinRectPos.x, (int)coinRectPos.y);
        Vector2 piggyRectPos = Utils.GetAndroidScreenPos(Utils.Get2DRectPos(RootRect, PiggyRoot.PiggyRoot_rect));
        AndroidManager.SetStorageIconPosition((int)piggyRectPos.x, (int)piggyRectPos.y);
        
        // The bubble root is positioned from the map's top UI position, computed relative to the
        // middle group after that group has been shifted.
        BubbleRootMono.InitBubbleRoot(LevelManager.Instance.Map.GetTiledTopUIPos(MiddleGroup_rect));
        NewCurrentLevel_txt.text = User.Instance.MaxLevel.ToString();
        NewCurrentScore_txt.text = LevelManager.Instance.CurLevelCore.ToString();
        
        RankSystem_CurrentLevel_txt.text = User.Instance.MaxLevel.ToString();
        RankSystem_CurrentScore_txt.text = LevelManager.Instance.CurLevelCore.ToString();

        // Zeroes the bar and stars and clears m_previousScoreProgress, so RefreshNewScoreSlider
        // works again for the new level.
        ResetProgressBar();

        Root.SetActive(true);

        // Root is activated first, and these are world positions read from the RectTransforms at
        // this moment.
        LevelManager.Instance.OnReceiveSliderRectPos(GetWorldPos(CoinRect),
            GetWorldPos(CoinFlyStart),
            GetWorldPos(CoinIconRect),
            GetWorldPos(RedPacketFlyStart),
            NewScoreFly_trans.position,
            GetWorldPos(PiggyFlyEnd_rect));
    }

    #region 字体描边颜色适配

    /// <summary>
    /// 修改字体描边颜色（实际上是修改字体的颜色）
    /// </summary>
    public void OnChangeFontColor()
    {
        // The flavor id from AndroidManager is cast to ProductEnum; only one value selects the
        // BEIKE palette.
        ProductEnum curProductEnum = (ProductEnum)AndroidManager.GetFlavorId();
        if (curProductEnum == ProductEnum.BeiKeXiaoXiaoLe)
        {
            Score_outLine.effectColor = BEIKEDIANDIANXIAO_SCORE_COLOR;
            LevelCount_txt.color = BEIKEDIANDIANXIAO_LEVEL_TXT_COLOR;
            Level_txt.color = BEIKEDIANDIANXIAO_LEVEL_TXT_COLOR;
            ReceiveCount_txt.color = BEIKEDIANDIANXIAO_RECEIVE_COUNT_COLOR;
            ReceiveMoneyCount_txt.color = BEIKEDIANDIANXIAO_RECEIVE_COUNT_COLOR;
            ReceiveMoney_outLine.effectColor = BEIKEDIANDIANXIAO_RECEIVE_MONEY_COLOR;
        }
        else               
        {                  
            Score_outLine.effectColor = DIANDIANXIAO_SCORE_COLOR;
            LevelCount_txt.color = DIANDIANXIAO_LEVEL_TXT_COLOR;
            Level_txt.color = DIANDIANXIAO_LEVEL_TXT_COLOR;
            ReceiveCount_txt.color = DIANDIANXIAO_RECEIVE_COUNT_COLOR;
            ReceiveMoneyCount_txt.color = DIANDIANXIAO_RECEIVE_COUNT_COLOR;
            ReceiveMoney_outLine.effectColor = DIANDIANXIAO_RECEIVE_MONEY_COLOR;
        }
    }

    #endregion

    /// <summary>
    /// Frees the downloaded head texture and nulls the field, so the next game status event
    /// downloads the head image again.
    /// </summary>
    public void OnReLoadingGame()
    {
        Destroy(m_curUserHeadIcon);
        m_curUserHeadIcon = null;
    }

    /// <summary>
    /// 从服务器获取的金币、最高关卡等数据
    /// </summary>
    public void OnGetGameStatus()
    {
        // The download starts only when a URL is present and no texture is held, so repeated
        // status events do not download again.
        var headImageUrl = User.Instance.GameStatusData.head_image_url;
        if (!string.IsNullOrEmpty(headImageUrl) && m_curUserHeadIcon == null)
        {
            InterceptableEnumerator enumerator = new InterceptableEnumerator(DownLoadHeadIcon(headImageUrl));
            // If the download coroutine throws, the catch block re-runs this whole method. That
            // restarts the download while no texture is stored and reapplies the level and coin
            // values.
            enumerator.RegisterCatchBlock(e => {
                OnGetGameStatus();
            });
            AppFacade.Instance.StartCoroutine(enumerator);
        }
        // The server's highest level overwrites User.Instance.MaxLevel before the level texts are
        // refreshed from it.
        User.Instance.MaxLevel = User.Instance.GameStatusData.highest_level;
        RefreshInfoGroupDisplay();
        var coinNum = User.Instance.GameStatusData.coin_value.ToString();
        Coin_Text.text = coinNum;
        SetMoneyTxt(User.Instance.GameStatusData.coin_value);

        // Coin strings longer than seven characters widen the text and group rects by 18 per extra
        // digit; 123456789 (9 digits) gives 190 and 414. Shorter strings leave the current sizes
        // as they are.
        var content_length = coinNum.Length;
        if (content_length > 7)
        {
            CoinTxt_rect.sizeDelta = new Vector2(154 + 18 * (content_length - 7), 84);
            CoinGroup_rect.sizeDelta = new Vector2(378 + 18 * (content_length - 7), 94);
        }

        // A pending withdraw guide is opened as soon as status arrives, which can happen before
        // OnEnterGame, hence the layout guard inside OnRedPacketGuide.
        if (User.Instance.GuideType == ENGuideType.enGetMoney)
        {
            OnRedPacketGuide();
        }
    }
    /// <summary>
    /// 右上角获取当前进度钱数
    /// </summary>
    /// <param name="coinCount"></param>
    public void SetMoneyTxt(int coinCount)
    {
        // Converts coins to an approximate cash string at 10000 coins per yuan, keeping yuan, one
        // jiao digit and one fen digit and dropping anything under 100. 12345 gives yuan 1, jiao
        // 2, fen 3 and "≈1.23元".
        builder.Clear();
        builder.Append("≈");
        int yuan = coinCount / 10000;
        coinCount -= yuan * 10000;
        int jiao = coinCount / 1000;
        coinCount -= jiao * 1000;
        int fen = coinCount / 100;
        // Trailing zeros are dropped: 10000 gives "≈1元" and 11000 gives "≈1.1元". A zero jiao with
        // a nonzero fen still prints both digits, so 10100 gives "≈1.01元".
        if (0 == jiao && 0 == fen)
        {
            builder.Append(yuan);
            builder.Append("元");
        }
        else if (0 != jiao && 0 == fen)
        {
            builder.Append(yuan);
            builder.Append(".");
            builder.Append(jiao);
            builder.Append("元");
        }
        else
        {
            builder.Append(yuan);
            builder.Append(".");
            builder.Append(jiao);
            builder.Append(fen);
            builder.Append("元");
        }
        MoneyCoin_Text.text = builder.ToString();
    }

    /// <summary>
    /// Coroutine that downloads the image as a readable texture and swaps it into HeadImg. On a
    /// network error the existing image is left unchanged.
    /// </summary>
    private IEnumerator DownLoadHeadIcon(string url)
    {
        UnityWebRequest request = new UnityWebRequest(url);
        DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
        request.downloadHandler = texDl;
        yield return request.SendWebRequest();
        if (!request.isNetworkError)
        {

            // Frees the texture being replaced, because this panel owns it and nothing else
            // destroys it.
            Destroy(m_curUserHeadIcon);
            m_curUserHeadIcon = texDl.texture;
            HeadImg.texture = m_curUserHeadIcon;
            // The white tint makes the downloaded picture appear with its own colours.
            HeadImg.color = Color.white;
        }
        // The request is disposed after the yield in both the success and the error path.
        request.Dispose();
    }

    public void OnQuitGame()
    {
        Root.SetActive(false);
    }

    /// <summary>
    /// 点击新手福利引导后
    /// </summary>
    public void CloseGuide()
    {
        // Runs only while the welfare guide is visible. It plays the close and background clips,
        // then arms the Tick timer with the close clip length, so the objects are hidden after the
        // animation rather than cutting it off.
        if (NewuserWelfareGuideRoot_obj.activeSelf)
        {
            NewuserWelfareGuide_ani.Play(NEWUSERWELFARE_GUIDE_CLOSE_CLIP_NAME);
            NewuserWelfareGuideBGChange_ani.Play(NEWUSERWELFARE_GUIDE_BGCHANGE_CLIP_NAME);
            NewuserWelfareGuideSircleChange_ani.Play(NEWUSERWELFARE_GUIDE_BGCHANGE_CLIP_NAME);
            m_waitTime = NewuserWelfareGuide_ani.GetClip(NEWUSERWELFARE_GUIDE_CLOSE_CLIP_NAME).length;
            m_timer = 0;
            m_timerSwitch = true;
        }
    }

    /// <summary>
    /// Each armed timer checks its wait before adding time, so its action runs on the first Tick
    /// after the wait is reached. The bonus popup and weak-hand delays are driven from here too.
    /// </summary>
    protected override void Tick()
    {
        if (m_timerSwitch)
        {
            if (m_timer >= m_waitTime)
            {
                NewuserWelfareGuideRoot_obj.SetActive(false);
                NewuserWelfareBG_obj.SetActive(false);
                m_timer = 0;
                m_timerSwitch = false;
            }
            m_timer += Time.fixedDeltaTime;
        }
        if (m_tasktimerSwitch)
        {
            // The welfare page opens only after the task tips close animation has had time to
            // finish.
            if (m_tasktimer >= m_taskwaitTime)
            {
                NewuerWelfareTaskRoot_obj.SetActive(false);
                AndroidManager.GoToNewUserWelfarePage();
                m_tasktimer = 0;
                m_tasktimerSwitch = false;
            }
            m_tasktimer += Time.fixedDeltaTime;
        }
        if (m_RedPacketRainTimecountSwitch)
        {
            // The formatted text is written while the remaining time is zero or above; the first
            // negative value ends the countdown through OnRedPackageTimeOver.
            if (m_RedPacketTotalSeconds >= 0)
            {
                RedPackageRain_TimeCount_txt.text = TimeUtils.GetFormatCountDownStr(m_RedPacketTotalSeconds);
                m_RedPacketTotalSeconds -= Time.deltaTime;
            }
            else
            {
                OnRedPackageTimeOver();
            }
        }
        ClosingBonusDogsCollectAni();
        DelayWeakHand();
    }

    #region 事件监听
    /// <summary>
    /// A destroyed blocker changes the level score, so both score texts and the progress bar are
    /// refreshed from LevelManager.
    /// </summary>
    public void OnBlockerDestroy()
    {
        NewCurrentScore_txt.text = LevelManager.Instance.CurLevelCore.ToString();
        RankSystem_CurrentScore_txt.text = LevelManager.Instance.CurLevelCore.ToString();
        RefreshNewScoreSlider();
    }

    private void OnClickHead()
    {
        AndroidManager.GoToProfilePage();
    }

    /// <summary>
    /// The long value is shown as is, and the same digit-count widening as OnGetGameStatus is
    /// applied. The cash estimate receives the value cast to int.
    /// </summary>
    public void RefreshCoinValue(long coinValue)
    {
        var coinNum = coinValue.ToString();
        Coin_Text.text = coinNum;
        SetMoneyTxt((int)coinValue);

        var content_length = coinNum.Length;
        if (content_length > 7)
        {
            CoinTxt_rect.sizeDelta = new Vector2(154 + 18 * (content_length - 7), 84);
            CoinGroup_rect.sizeDelta = new Vector2(378 + 18 * (content_length - 7), 94);
        }
    }

    public void ShowFloatTreasureBox()
    {
        // Setting normalizedTime to 0 rewinds the clip, so every call replays the fly animation
        // from its start.
        TreasureBoxAni[BOX_FLY_CLIP_NAME].normalizedTime = 0;
        TreasureBoxAni.Play(BOX_FLY_CLIP_NAME);
        TreasureBox.gameObject.SetActive(true);
    }

    private void OnClickTreasureBox()
    {
        // The box hides itself on click, and the reward flow is left to AndroidManager.
        TreasureBox.gameObject.SetActive(false);
        AndroidManager.ClickFloatTreasureBox();
    }

    public void CashRedPacket()
    {
        // Visibility follows the enabled flag, and the amount is written only when the entry is
        // shown.
        RedPacketRoot.SetActive(User.Instance.CashRedPacketData.enabled);
        if (RedPacketRoot.activeSelf)
        {
            RefreshRedPacketValue(User.Instance.CashRedPacketData.total);
        }
    }
    public void RefreshRedPacketValue(double value)
    {
        // "f2" keeps two decimals; 3.456 shows as "3.46".
        RedPacket_Text.text = value.ToString("f2");
    }
    private void OnClickRedPacket()
    {
        AndroidManager.GoToCashRedPacketPage();
    }

    private void OnClickNewuserWelfare()
    {
        // Clicks are ignored while the task tips close timer is running, so the page cannot be
        // opened twice.
        if (m_tasktimerSwitch)
        {
            return;
        }
        // With the task tips showing, the tips are closed first and Tick opens the page when the
        // close clip ends; otherwise the page opens immediately.
        if (NewuerWelfareTaskRoot_obj.activeSelf)
        {
            NewuerWelfareTask_ani.Play(NEWUSERWELFARE_TASK_CLOSE_CLIP_NAME);
            m_taskwaitTime = NewuerWelfareTask_ani.GetClip(NEWUSERWELFARE_TASK_CLOSE_CLIP_NAME).length;
            m_tasktimer = 0;
            m_tasktimerSwitch = true;
        }
        else
        {
            AndroidManager.GoToNewUserWelfarePage();
        }
    }

    private void OnClickTask()
    {
        AndroidManager.GoToTaskPage();
    }

    private void OnClickCoinBtn()
    {
        // If the withdraw-button guide is active, it is closed through the dispatcher before the
        // coin click is reported with false.
        if (User.Instance.GuideType == ENGuideType.en_GetMoneyBtn)
        {
            EventDispatcher.Notify(GlobalEventsName.Events_CloseGuide);
        }
        AndroidManager.ClickCoinValue(false);
    }

    public void NewUserWelfare()
    {
        NewuserWelfareRoot.SetActive(true);
        // The welfare target is floored to a whole number for display.
        NewuserWelfareNum_txt.text = Mathf.FloorToInt(User.Instance.NewUserWelfarData.new_user_welfare_target).ToString();
        //当服务器下发任务时，出引导提示
        if (User.Instance.NewUserWelfarData.is_need_guide)
        {
            // The guide branch first hides both receive badges, then sets the guide type and shows
            // the guide with a dim background.
            if (NewuerWelfareCanReceiveRoot_obj.activeSelf)
            {
                NewuerWelfareCanReceiveRoot_obj.SetActive(false);
            }
            if (NewuerWelfareCanReceiveRoot_obj_new.activeSelf)
            {
                NewuerWelfareCanReceiveRoot_obj_new.SetActive(false);
            }
            User.Instance.GuideType = ENGuideType.enNewuerWelfare;
            NewuserWelfareGuideRoot_obj.SetActive(true);
            NewuserWelfareBG_obj.SetActive(true);
            NewuserWelfareBG_img.color = m_oriColor;
            NewuserWelfareSircle_img.color = m_oriColor;
            NewuserWelfareGuide_ani.Play(NEWUSERWELFARE_GUIDE_OPEN_CLIP_NAME);
            // This early return skips the badge refresh below, so the badges stay hidden while the
            // guide is up.
            return;
        }
        //有新手福利进度时，出进度提升引导
        else if(User.Instance.NewUserWelfarData.is_start_take_task)
        {
            User.Instance.GuideType = ENGuideType.enNewuerWelfare;
            NewuerWelfareTaskRoot_obj.SetActive(true);
            // The tips box is sized from the message length at 40 per character, with 90 extra for
            // the frame; a 10-character message gives 400 and 490.
            int tipsContentLength = User.Instance.NewUserWelfarData.tip_msg.Length;
            NewuserWelfareTargetTipsTxt_rect.sizeDelta = new Vector2(40 * tipsContentLength, 104);
            NewuserWelfareTargetTips_txt.text = User.Instance.NewUserWelfarData.tip_msg;
            NewuserWelfareTargetTips_rect.sizeDelta = new Vector2(90 + NewuserWelfareTargetTipsTxt_rect.sizeDelta.x, 104);
            NewuserWelfareTargetTipsTxt_rect.localPosition = new Vector3(55,-5,0);
            NewuerWelfareTask_ani.Play(NEWUSERWELFARE_TASK_OPEN_CLIP_NAME);
        }

        //每日福利有可领取的进度时，刷新主页面上的领取进度提示
        if (User.Instance.NewUserWelfarData.could_take_tasks_count > 0)
        {
            //UI3.0
            if (User.Instance.NewUserWelfarData.is_new_ui)
            {
                // The new layout shows the cash amount in rich text; the old layout only switches
                // on its badge.
                NewuerWelfareCanReceiveRoot_obj.SetActive(false);
                NewuerWelfareCanReceiveRoot_obj_new.SetActive(true);
                NewuerWelfareCanReceiveRoot_txt_new.text = string.Format("可领<color=#008E4A>{0}</color>元", User.Instance.NewUserWelfarData.new_ui_cash_count);
            }
            //UI1.0
            else
            {
                NewuerWelfareCanReceiveRoot_obj.SetActive(true);
                NewuerWelfareCanReceiveRoot_obj_new.SetActive(false);
            }
        }
        else
        {
            // With nothing to claim, both badge variants are hidden.
            NewuerWelfareCanReceiveRoot_obj.SetActive(false);
            NewuerWelfareCanReceiveRoot_obj_new.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the welfare entry and its dim background; the guide root and task tips are not touched
    /// here.
    /// </summary>
    public void RemoveNewUserWelfare()
    {
        NewuserWelfareRoot.SetActive(false);
        NewuserWelfareBG_obj.SetActive(false);
    }

    /// <summary>
    /// Takes the highest level reported for the next level and may open the pending withdraw guide,
    /// as OnGetGameStatus does.
    /// </summary>
    public void OnLoadNextLevel()
    {
        User.Instance.MaxLevel = User.Instance.LoadNextLevelData.highest_level;
        NewCurrentLevel_txt.text = User.Instance.MaxLevel.ToString();
        RankSystem_CurrentLevel_txt.text = User.Instance.MaxLevel.ToString();
        if (User.Instance.GuideType == ENGuideType.enGetMoney)
        {
            OnRedPacketGuide();
        }
    }

    public void OnRedPacketGuide()
    {
        // This can run before OnEnterGame, so it applies the same one-time offset. On the first
        // launch it also rebuilds both layouts immediately, so the coin button position read below
        // is current.
        if (!m_isAlreadyAdapt)
        {
            TopGroup_rect.anchoredPosition = new Vector2(0, TOP_GROUP_ORI_Y_POS - User.Instance.TopOffset);
            MiddleGroup_rect.anchoredPosition = new Vector2(0, MIDDLE_GROUP_ORI_Y_POS - User.Instance.TopOffset);
            if (m_isFirstLaunch)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(TopGroup_rect);
                LayoutRebuilder.ForceRebuildLayoutImmediate(MiddleGroup_rect);
                m_isFirstLaunch = false;
            }
            m_isAlreadyAdapt = true;
        }
        // The guide receives the coin button position in RootRect space, the guide type and false.
        UIManager.Instance.OpenUI<UICtrlGuide>(new object[] { Utils.Get2DRectPos(RootRect, CoinBtn_rect), ENGuideType.enGetMoney, false });

        AndroidManager.ShowWithdrawGuideSuccess();
    }
    #endregion
    /// <summary>
    /// Stops the withdraw and double-card helpers in addition to the base close.
    /// </summary>
    public override void CloseUI()
    {
        base.CloseUI();
        if (GetmoneyOptimizeMono != null)
        {
            GetmoneyOptimizeMono.OnQuit();
        }
        if (DoubleCardMono != null)
        {
            DoubleCardMono.OnDeregisterEvents();
        }
    }

    #region 事件绑定
    /// <summary>
    /// Every button and dispatcher listener added here has a matching removal in RemoveEvents, so
    /// any new listener has to be added to both.
    /// </summary>
    protected override void AddEvents()
    {
        Head.onClick.AddListener(OnClickHead);
        TreasureBox.onClick.AddListener(OnClickTreasureBox);
        RedPacket.onClick.AddListener(OnClickRedPacket);
        NewuserWelfare.onClick.AddListener(OnClickNewuserWelfare);
        Task.onClick.AddListener(OnClickTask);
        Coin.onClick.AddListener(OnClickCoinBtn);
        RedPackageRain_Click_btn.onClick.AddListener(OnClickRedPackageRain);
        Lottery_Click_btn.onClick.AddListener(OnClickLotteryBtn);
        ReceiveCoin_btn.onClick.AddListener(OnClickReceiveCoinBtn);
        LuckyBox_btn.onClick.AddListener(OnClickLuckyBox);
        BonusDogsEntrance_btn.onClick.AddListener(OnClickBonusDogsBtn);
        LuckyBag_btn.onClick.AddListener(OnClickLuckyBag);
        SoundSetting.onClick.AddListener(OnClickSoundSetting);
        SoundSetting_Screen.onClick.AddListener(OnClickSoundSettingScreen);
        RankSystem_RankPanel_Btn.onClick.AddListener(OnClickRankSystem);
        EventDispatcher.AddListener(GlobalEventsName.Events_EnterGame, OnEnterGame);
        EventDispatcher.AddListener(GlobalEventsName.Events_ReLoadingGame, OnReLoadingGame);
        EventDispatcher.AddListener(GlobalEventsName.Events_CloseGuide, CloseGuide);
        EventDispatcher.AddListener(GlobalEventsName.Events_DestroyBlocker, OnBlockerDestroy);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_ShowFloatTreasureBox, ShowFloatTreasureBox);
        EventDispatcher.AddListener<long>(GlobalEventsName.Events_Receive_RefreshCoinValue, RefreshCoinValue);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_CashRedPacket, CashRedPacket);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_NewUserWelfare, NewUserWelfare);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_RemoveNewUserWelfare, RemoveNewUserWelfare);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_GameStatus, OnGetGameStatus);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnLoadNextLevel, OnLoadNextLevel);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_HideRedPacketRain, HideRedPacketRain);
        EventDispatcher.AddListener<int>(GlobalEventsName.Events_Receive_OnRedPacketRain, OnRedPacketRain);
        EventDispatcher.AddListener<bool>(GlobalEventsName.Events_Receive_ShowLotteryState, ShowLotteryState);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnReceiveCoinBtnShow, OnReceiveCoinBtnShow);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnReceiveCoinBtnHide, OnReceiveCoinBtnHide);
        EventDispatcher.AddListener<float>(GlobalEventsName.Events_Receive_OnBonusDogsEntrance, OnShowBonusDogsBtn);
        EventDispatcher.AddListener<float>(GlobalEventsName.Events_Receive_OnBonusDogsCollectAni, OnShowBonusDogsCollectAni);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnHideBonusDogsEntrance, OnHideBonusDogsEntrance);

        EventDispatcher.AddListener(GlobalEventsName.Events_GuideReceiveBtnClick, GuideReceiveMoneyBtnClick);
        EventDispatcher.AddListener(GlobalEventsName.Events_GuideDailyMissionBtnClick, GuideDailyMissionBtnClick);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_ShowDailyTaskGuide, OnShowDailyTaskGuide);

        EventDispatcher.AddListener(GlobalEventsName.Events_OnWeakGuideChecked, OnWeakGuideChecked);

        EventDispatcher.AddListener<int>(GlobalEventsName.Events_Receive_OnRefreshTaskCount, OnRefreshDailyMissionIconCorner);

        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnShowHandGuide, OnShowHandWeakGuide);

        EventDispatcher.AddListener<string,int>(GlobalEventsName.Events_Receive_OnAddBubbleEvent, OnAddBubbleEvent);
        EventDispatcher.AddListener(GlobalEventsName.Events_OnBubbleGuideChangeSorting, OnBubbleGuide);
        EventDispatcher.AddListener(GlobalEventsName.Events_OnBubbleGuideResetSorting, OnBubbleGuideDone);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnLuckyBagEvent, OnReceiveLuckyBagEvent);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnLimitTimeActivityEvent, OnReceiveLimitTimeActivity);

        EventDispatcher.AddListener<double>(GlobalEventsName.Events_Receive_RefreshRedPacketValue, RefreshRedPacketValue);

        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnGetSoundConfigEvent, OnGetSoundConfig);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnGetRankInfoEvent, OnReceiveRankSystemEvent);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnRefreshDailyChestEvent, OnRefreshDailyChestEvent);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnMultipleEnterEvent, OnReceiveMultipleEnterEvent);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnReceiveUpgradeRedPacket, OnReceiveUpgradeRedPackage);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnShowStorageCoinBubbleEvent, OnReceivePiggyDialogEvent);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnShowCollectStorageCoinAnimEventData, OnReceivePiggyFlyCoinEvent);
        EventDispatcher.AddListener(GlobalEventsName.Events_OnGetMoneyBtnAniStop, OnCloseGetMoneyAni);
        EventDispatcher.AddListener(GlobalEventsName.Events_OnQuickFlyEffectDone, SyncCoinCount);
        // Child controllers are set up after the panel's own listeners; each is skipped when its
        // reference is not assigned.
        if (GetmoneyOptimizeMono!= null)
        {
            GetmoneyOptimizeMono.Init();
        }
        if (LimitTimeActMono != null)
        {
            LimitTimeActMono.OnRegisterEvents();
        }
        if (DoubleCardMono != null)
        {
            DoubleCardMono.OnRegisterEvents();
        }
        if (RedPackageMono != null)
        {
            RedPackageMono.Init();
        }
        if (PiggyRoot != null)
        {
            PiggyRoot.Init();
        }
        if (QuickCoinMono != null)
        {
            QuickCoinMono.Init();
        }
    }

    /// <summary>
    /// Mirrors AddEvents and then shuts down the child controllers. The withdraw and double-card
    /// helpers are also stopped by CloseUI, so their quit methods can run twice.
    /// </summary>
    protected override void RemoveEvents()
    {
        Head.onClick.RemoveListener(OnClickHead);
        TreasureBox.onClick.RemoveListener(OnClickTreasureBox);
        RedPacket.onClick.RemoveListener(OnClickRedPacket);
        NewuserWelfare.onClick.RemoveListener(OnClickNewuserWelfare);
        Task.onClick.RemoveListener(OnClickTask);
        Coin.onClick.RemoveListener(OnClickCoinBtn);
        RedPackageRain_Click_btn.onClick.RemoveListener(OnClickRedPackageRain);
        Lottery_Click_btn.onClick.RemoveListener(OnClickLotteryBtn);
        ReceiveCoin_btn.onClick.RemoveListener(OnClickReceiveCoinBtn);
        LuckyBox_btn.onClick.RemoveListener(OnClickLuckyBox);
        BonusDogsEntrance_btn.onClick.RemoveListener(OnClickBonusDogsBtn);
        LuckyBag_btn.onClick.RemoveListener(OnClickLuckyBag);
        SoundSetting.onClick.RemoveListener(OnClickSoundSetting);
        SoundSetting_Screen.onClick.RemoveListener(OnClickSoundSettingScreen);
        RankSystem_RankPanel_Btn.onClick.RemoveListener(OnClickRankSystem);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnLimitTimeActivityEvent, OnReceiveLimitTimeActivity);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_EnterGame, OnEnterGame);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_ReLoadingGame, OnReLoadingGame);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_CloseGuide, CloseGuide);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_DestroyBlocker, OnBlockerDestroy);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_ShowFloatTreasureBox, ShowFloatTreasureBox);
        EventDispatcher.RemoveListener<long>(GlobalEventsName.Events_Receive_RefreshCoinValue, RefreshCoinValue);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_CashRedPacket, CashRedPacket);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_NewUserWelfare, NewUserWelfare);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_RemoveNewUserWelfare, RemoveNewUserWelfare);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_GameStatus, OnGetGameStatus);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnLoadNextLevel, OnLoadNextLevel);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_HideRedPacketRain, HideRedPacketRain);
        EventDispatcher.RemoveListener<int>(GlobalEventsName.Events_Receive_OnRedPacketRain, OnRedPacketRain);
        EventDispatcher.RemoveListener<bool>(GlobalEventsName.Events_Receive_ShowLotteryState, ShowLotteryState);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnReceiveCoinBtnShow, OnReceiveCoinBtnShow);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnReceiveCoinBtnHide, OnReceiveCoinBtnHide);
        EventDispatcher.RemoveListener<float>(GlobalEventsName.Events_Receive_OnBonusDogsEntrance, OnShowBonusDogsBtn);
        EventDispatcher.RemoveListener<float>(GlobalEventsName.Events_Receive_OnBonusDogsCollectAni, OnShowBonusDogsCollectAni);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnHideBonusDogsEntrance, OnHideBonusDogsEntrance);

        EventDispatcher.RemoveListener(GlobalEventsName.Events_GuideReceiveBtnClick, GuideReceiveMoneyBtnClick);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_GuideDailyMissionBtnClick, GuideDailyMissionBtnClick);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_ShowDailyTaskGuide, OnShowDailyTaskGuide);

        EventDispatcher.RemoveListener(GlobalEventsName.Events_OnWeakGuideChecked, OnWeakGuideChecked);

        EventDispatcher.RemoveListener<int>(GlobalEventsName.Events_Receive_OnRefreshTaskCount, OnRefreshDailyMissionIconCorner);

        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnShowHandGuide, OnShowHandWeakGuide);
        EventDispatcher.RemoveListener<string, int>(GlobalEventsName.Events_Receive_OnAddBubbleEvent, OnAddBubbleEvent);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnLuckyBagEvent, OnReceiveLuckyBagEvent);

        EventDispatcher.RemoveListener<double>(GlobalEventsName.Events_Receive_RefreshRedPacketValue, RefreshRedPacketValue);

        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnGetSoundConfigEvent, OnGetSoundConfig);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnGetRankInfoEvent, OnReceiveRankSystemEvent);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnRefreshDailyChestEvent, OnRefreshDailyChestEvent);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnMultipleEnterEvent, OnReceiveMultipleEnterEvent);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnReceiveUpgradeRedPacket, OnReceiveUpgradeRedPackage);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnShowStorageCoinBubbleEvent, OnReceivePiggyDialogEvent);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnShowCollectStorageCoinAnimEventData, OnReceivePiggyFlyCoinEvent);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_OnGetMoneyBtnAniStop, OnCloseGetMoneyAni);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_OnBubbleGuideChangeSorting, OnBubbleGuide);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_OnBubbleGuideResetSorting, OnBubbleGuideDone);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_OnQuickFlyEffectDone, SyncCoinCount);
        if (GetmoneyOptimizeMono != null)
        {
            GetmoneyOptimizeMono.OnQuit();
        }
        if (LimitTimeActMono != null)
        {
            LimitTimeActMono.OnDeregisterEvents();
        }
        if (DoubleCardMono != null)
        {
            DoubleCardMono.OnDeregisterEvents();
        }
        if (RedPackageMono != null)
        {
            RedPackageMono.Quit();
        }
        if (PiggyRoot != null)
        {
            PiggyRoot.OnQuit();
        }
        if (QuickCoinMono != null)
        {
            QuickCoinMono.Quit();
        }
    }

    #endregion
    /// <summary>
    /// The world position of a RectTransform, used for the fly-effect anchors sent to LevelManager.
    /// </summary>
    private Vector3 GetWorldPos(RectTransform rect)
    {
        return rect.position;
    }

    public void HideRedPacketRain()
    {
        RedPackageRain_Root_obj.SetActive(false);
    }

    /// <summary>
    /// A positive duration starts the countdown display. Zero or a negative value goes straight to
    /// the ready state and reports completion.
    /// </summary>
    public void OnRedPacketRain(int totalSeconds)
    {
        RedPackageRain_Root_obj.SetActive(true);
        if (totalSeconds > 0)
        {
            RedPackageRain_TimeCount_obj.SetActive(true);
            RedPackageRain_ReceiveSignal_obj.SetActive(false);
            m_RedPacketTotalSeconds = totalSeconds;
            m_RedPacketRainTimecountSwitch = true;
        }
        else
        {
            OnRedPackageTimeOver();
        }
    }

    public void ShowLotteryState(bool state)
    {
        Lottery_Root_obj.SetActive(state);
    }

    public void OnClickRedPackageRain()
    {
        // Passes true when no countdown is running, meaning the rain is ready to be collected.
        AndroidManager.RedPacketRainClick(!m_RedPacketRainTimecountSwitch);
    }

    public void OnClickLotteryBtn()
    {
        AndroidManager.LotteryClick();
    }

    /// <summary>
    /// Switches from the countdown to the ready signal, clears the countdown state so Tick stops,
    /// and notifies AndroidManager.
    /// </summary>
    private void OnRedPackageTimeOver()
    {
        RedPackageRain_TimeCount_obj.SetActive(false);
        RedPackageRain_ReceiveSignal_obj.SetActive(true);
        m_RedPacketTotalSeconds = 0;
        m_RedPacketRainTimecountSwitch = false;
        AndroidManager.RedPacketRainComplete();
    }

    public void OnReceiveCoinBtnHide()
    {
        ReceiveCoin_Root_obj.SetActive(false);
    }

    public void OnReceiveCoinBtnShow()
    {
        ReceiveCoin_Root_obj.SetActive(true);
    }

    public void OnClickReceiveCoinBtn()
    {
        AndroidManager.AdTaskEnterClick();
    }

    public void OnClickLuckyBox()
    {
        AndroidManager.ClickDailyChestEntry();
    }

    public void OnClickBonusDogsBtn()
    {
        AndroidManager.GoToBonusDog();
    }

    public void OnShowBonusDogsBtn(float value)
    {
        BonusDogsEntrance_obj.SetActive(true);
        BonusDogsEntranceValue_txt.text = value.ToString();
    }

    public void OnHideBonusDogsEntrance()
    {
        BonusDogsEntrance_obj.SetActive(false);
    }

    /// <summary>
    /// Each call replays the open clip and restarts the auto-close wait, so progress updates
    /// arriving close together keep the popup open.
    /// </summary>
    public void OnShowBonusDogsCollectAni(float progress)
    {
        if (!BonusDogsCollectAni_obj.activeSelf)
        {
            BonusDogsCollectAni_obj.SetActive(true);
        }
        BonusDogsCollectAni_ani.Play(BONUSDOGS_OPEN_CLIP_NAME);
        // Progress is a 0..1 fraction shown as a percentage with two decimals; 0.4567 shows
        // "45.67%" and a fill of 0.4567.
        BonusDogsCollectAniProgress_txt.text = (progress * 100).ToString("0.00") + "%";
        BonusDogsCollectAniProgress_img.fillAmount = progress;
        m_bonusDogsWaitTimer = 0;
        m_bonusDogsSwitch = true;
    }

    /// <summary>
    /// Called from every Tick. It plays the close clip after m_bonusDogsWaitTime seconds, or at
    /// once when Escape is pressed, and clears the switch.
    /// </summary>
    private void ClosingBonusDogsCollectAni()
    {
        if (m_bonusDogsSwitch)
        {
            if (m_bonusDogsWaitTimer >= m_bonusDogsWaitTime)
            {
                BonusDogsCollectAni_ani.Play(BONUSDOGS_CLOSE_CLIP_NAME);
                m_bonusDogsWaitTimer = 0;
                m_bonusDogsSwitch = false;
            }
            m_bonusDogsWaitTimer += Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BonusDogsCollectAni_ani.Play(BONUSDOGS_CLOSE_CLIP_NAME);
                m_bonusDogsWaitTimer = 0;
                m_bonusDogsSwitch = false;
            }
        }
    }

    /// <summary>
    /// Shows the level group and writes the current max level to both the old and the rank-system
    /// level texts.
    /// </summary>
    private void RefreshInfoGroupDisplay()
    {
        NewLevelGroup_obj.SetActive(true);
        NewCurrentLevel_txt.text = User.Instance.MaxLevel.ToString();
        RankSystem_CurrentLevel_txt.text = User.Instance.MaxLevel.ToString();
    }

    #region 进度条
    

    /// <summary>
    /// 重置关卡内进度条（进度，星星状态归零）
    /// </summary>
    private void ResetProgressBar()
    {
        // Clearing this is what re-enables RefreshNewScoreSlider, which stops updating once
        // progress reaches 1.
        m_previousScoreProgress = 0;
        NewScoreSlider_progress.SliderShow(0, false, null, 0f);
        for (int i = 0; i < NewStarGoList.Count; ++i)
        {
            StarGoData curStar = NewStarGoList[i];
            // Stopping and rewinding undoes any star animation from the previous level before the
            // star transforms are reset.
            curStar.Anim.Stop();
            curStar.Anim.Rewind();
            curStar.NormalStar.SetActive(true);
            curStar.NormalStar.transform.localRotation = Quaternion.identity;
            curStar.NormalStar.transform.localScale = Vector3.one;
            curStar.HightLightStar.SetActive(false);
            curStar.HightLightStar.transform.localRotation = Quaternion.identity;
            curStar.HightLightStar.transform.localScale = Vector3.one;
        }
    }
    #endregion

    /// <summary>
    /// Bar weights per star segment. They add up to 1, so each segment fills its share of the bar.
    /// </summary>
    private float m_oneStarScoreScale = 0.35f;
    private float m_twoStarScoreScale = 0.3f;
    private float m_threeStarScoreScale = 0.35f;
    private float m_previousScoreProgress;
    /// <summary>
    /// Maps the level score onto the bar piecewise across the StarScoreList thresholds. The bar
    /// animates from the last value, and each newly reached star plays its animation. StarScoreList
    /// needs at least three entries.
    /// </summary>
    public void RefreshNewScoreSlider()
    {
        // Once the bar is full, later calls do nothing until ResetProgressBar runs.
        if (m_previousScoreProgress >= 1)
        {
            return;
        }
        int starNum = LevelManager.Instance.GetCurrentStarLevel();
        float progress = 0;
        if (starNum >= 2)
        {
            // Two or more stars: with thresholds 100/200/300 and a score of 250, progress is 0.35
            // + 0.3 + 0.35 × 50/100 = 0.825.
            progress = m_oneStarScoreScale + m_twoStarScoreScale + m_threeStarScoreScale * (LevelManager.Instance.CurLevelCore - LevelManager.Instance.StarScoreList[1]) / (LevelManager.Instance.StarScoreList[2] - LevelManager.Instance.StarScoreList[1]);
        }
        else if (starNum >= 1)
        {
            // One star: with thresholds 100/200 and a score of 150, progress is 0.35 + 0.3 ×
            // 50/100 = 0.5.
            progress = m_oneStarScoreScale + m_twoStarScoreScale * (LevelManager.Instance.CurLevelCore - LevelManager.Instance.StarScoreList[0]) / (LevelManager.Instance.StarScoreList[1] - LevelManager.Instance.StarScoreList[0]);
        }
        else if (starNum >= 0)
        {
            // Below the first star, progress grows linearly to 0.35; a score of 50 against 100
            // gives 0.175. A negative star count leaves progress at 0.
            progress = m_oneStarScoreScale * LevelManager.Instance.CurLevelCore / LevelManager.Instance.StarScoreList[0];
        }
        // Scores above the top threshold would exceed 1, so progress is capped there.
        progress = progress > 1f ? 1f : progress;
        NewScoreSlider_progress.SliderShow(progress, true, null, m_previousScoreProgress);
        m_previousScoreProgress = progress;
        // A star animates only while its highlight is inactive, so an already lit star is not
        // replayed.
        if (starNum >= 1 && !NewStarGoList[0].HightLightStar.activeSelf)
        {
            NewStarGoList[0].Anim.Play();
        }
        if (starNum >= 2 && !NewStarGoList[1].HightLightStar.activeSelf)
        {
            NewStarGoList[1].Anim.Play();
        }
        if (starNum >= 3 && !NewStarGoList[2].HightLightStar.activeSelf)
        {
            NewStarGoList[2].Anim.Play();
        }
    }

    /// <summary>
    /// The daily-task guide is reported, cleared and closed before the task page opens through
    /// OnClickTask.
    /// </summary>
    public void GuideDailyMissionBtnClick()
    {
        AndroidManager.ClickDailyTaskGuide();
        User.Instance.GuideType = ENGuideType.enNone;
        EventDispatcher.Notify(GlobalEventsName.Events_CloseGuide);
        OnClickTask();
    }
    /// <summary>
    /// Same sequence as the daily-task guide, but the coin click is reported with true.
    /// </summary>
    public void GuideReceiveMoneyBtnClick()
    {
        AndroidManager.ClickWithdrawGuide();
        User.Instance.GuideType = ENGuideType.enNone;
        EventDispatcher.Notify(GlobalEventsName.Events_CloseGuide);
        AndroidManager.ClickCoinValue(true);
    }

    /// <summary>
    /// Records the daily-mission guide as active and opens the guide over the task button,
    /// converted into RootRect space.
    /// </summary>
    public void OnShowDailyTaskGuide()
    {
        AndroidManager.ShowDailyTaskGuideSuccess();
        User.Instance.GuideType = ENGuideType.enDailyMission;
        UIManager.Instance.OpenUI<UICtrlGuide>(new object[] { Utils.Get2DRectPos(RootRect, Task_rect), ENGuideType.enDailyMission, false });
    }


    /// <summary>
    /// Transparent and opaque white for the hand image. The hand is hidden by alpha while it waits
    /// for DelayWeakHand.
    /// </summary>
    private Color m_emptyColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0 / 255f);
    private Color m_fullColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);
    private float m_delayWaitTime_weakHand = 0.2f;
    /// <summary>
    /// Values below the base are ignored. Otherwise the hand is hidden, the guide type is stored,
    /// the hand is placed for the given type or a full guide is opened, and the type offset is
    /// reported to AndroidManager. For example, a type value of 103 reports 3.
    /// </summary>
    public void OnShowWeakGuide(ENGuideType type, Vector2 pos = default(Vector2))
    {
        if ((int)type < WEAK_GUIDE_TYPE_BASE)
        {
            return;
        }
        // Hides any previous hand first, so switching guides never shows the hand at its old spot.
        WeakHand_ani.Stop();
        WeakHand_img.color = m_emptyColor;
        WeakGuideRoot_obj.SetActive(false);
        User.Instance.GuideType = type;

        switch (type)
        {
            case ENGuideType.enWeak_Destory:
                // Map and prop guides are positioned with the caller's pos, which is already in
                // RootRect space.
                WeakGuideRoot_rect.SetParent(RootRect);
                WeakGuideRoot_rect.localPosition = pos;
                break;
            case ENGuideType.enWeak_TreasureBox:
                // Parented under the treasure box at its origin, so the hand stays on the box.
                WeakGuideRoot_rect.SetParent(TreasureBox_rect);
                WeakGuideRoot_rect.localPosition = Vector3.zero;
                break;
            case ENGuideType.enWeak_PropCoin:
                WeakGuideRoot_rect.SetParent(RootRect);
                WeakGuideRoot_rect.localPosition = pos;
                break;
            case ENGuideType.enWeak_PropRedPacket:
                WeakGuideRoot_rect.SetParent(RootRect);
                WeakGuideRoot_rect.localPosition = pos;
                break;
            case ENGuideType.enWeak_GetMoneyBox:
                // Button guides bail out and clear the guide type when their entry button is
                // hidden; these returns skip the report to AndroidManager.
                if (!ReceiveCoin_Root_obj.activeSelf)
                {
                    User.Instance.GuideType = ENGuideType.enNone;
                    return;
                }
                WeakGuideRoot_rect.SetParent(RootRect);
                WeakGuideRoot_rect.localPosition = Utils.Get2DRectPos(RootRect, ReceiveMoneyBoxBtn_rect);
                break;
            case ENGuideType.enWeak_DailyBox:
                if (!LuckyBox_obj.activeSelf)
                {
                    User.Instance.GuideType = ENGuideType.enNone;
                    return;
                }
                WeakGuideRoot_rect.SetParent(RootRect);
                WeakGuideRoot_rect.localPosition = Utils.Get2DRectPos(RootRect, LuckyBoxBtn_rect);
                break;
            case ENGuideType.enWeak_Lottery:
                if (!Lottery_Root_obj.activeSelf)
                {
                    User.Instance.GuideType = ENGuideType.enNone;
                    return;
                }
                WeakGuideRoot_rect.SetParent(RootRect);
                WeakGuideRoot_rect.localPosition = Utils.Get2DRectPos(RootRect, LotteryBtn_rect);
                break;
            case ENGuideType.en_GetMoneyBtn:
                // The withdraw-button guide uses the reminder clip and the full guide UI rather
                // than the hand.
                GetMoneyBtnGuide_ani.Play(GET_MONEY_BTN_REMIND_CLIP_NAME);
                //开启新手引导
                UIManager.Instance.OpenUI<UICtrlGuide>(new object[] { Utils.Get2DRectPos(RootRect, GetMoneyBtnGuideHolder_rect), ENGuideType.en_GetMoneyBtn, false });
                break;
            case ENGuideType.en_Bubble:
                // The bubble guide opens only when a guide bubble exists. The type stays set
                // either way, and the hand is not used.
                RectTransform bubbleRect = BubbleRootMono.GetGuideBubbleTrans();
                if (bubbleRect != null)
                {
                    UIManager.Instance.OpenUI<UICtrlGuide>(new object[] { Utils.Get2DRectPos(RootRect, bubbleRect), ENGuideType.en_Bubble, false });
                }
                break;
            case ENGuideType.en_QuickCoin:
                RectTransform quickCoinRect = QuickCoinMono.GetQuickCoinRect();
                if (quickCoinRect != null)
                {
                    UIManager.Instance.OpenUI<UICtrlGuide>(new object[] { Utils.Get2DRectPos(RootRect, quickCoinRect), ENGuideType.en_QuickCoin, false });
                }
                break;
        }
        // Only the hand-based types arm the 0.2-second delay; the guide-UI types never show the
        // hand.
        if (type != ENGuideType.en_GetMoneyBtn && type != ENGuideType.en_Bubble && type != ENGuideType.en_QuickCoin)
        {
            m_delayTimer_weakHand = 0;
            m_delaySwitch_weakHand = true;
        }
        AndroidManager.ShowHandGuideSuccess((int)type - WEAK_GUIDE_TYPE_BASE);
    }

    private bool m_delaySwitch_weakHand;
    private float m_delayTimer_weakHand;
    /// <summary>
    /// Called from every Tick. Once the delay has passed, it shows the hand root, makes the hand
    /// opaque and starts its loop clip.
    /// </summary>
    private void DelayWeakHand()
    {
        if (m_delaySwitch_weakHand)
        {
            if (m_delayTimer_weakHand >= m_delayWaitTime_weakHand)
            {
                WeakGuideRoot_obj.SetActive(true);
                WeakHand_img.color = m_fullColor;
                WeakHand_ani.Play("Anim_UI_HandGuide_Hand");
                m_delayTimer_weakHand = 0;
                m_delaySwitch_weakHand = false;
            }
            m_delayTimer_weakHand += Time.deltaTime;
        }
    }

    /// <summary>
    /// The user acted on the hint: the native side is told to hide it, and the hand is stopped,
    /// made transparent and deactivated.
    /// </summary>
    public void OnWeakGuideChecked()
    {
        AndroidManager.HideHandGuide();
        WeakHand_ani.Stop();
        WeakHand_img.color = m_emptyColor;
        WeakGuideRoot_obj.SetActive(false);
    }

    /// <summary>
    /// A count of zero or less hides the badge; otherwise the badge shows the count.
    /// </summary>
    public void OnRefreshDailyMissionIconCorner(int count)
    {
        if (count <= 0)
        {
            DailyMissionCorner_obj.SetActive(false);
        }
        else
        {
            DailyMissionCorner_obj.SetActive(true);
            DailyMissionCorner_txt.text = count.ToString();
        }
    }

    public void OnShowHandWeakGuide()
    {
        // Returns unless the stored guide type's value is above the base. It then turns the
        // current level state into a RootRect position and forwards it to OnShowWeakGuide.
        if ((int)User.Instance.GuideType <= WEAK_GUIDE_TYPE_BASE)
        {
            return;
        }

        Vector2 pos = Vector2.zero;
        ENGuideType guideType = User.Instance.GuideType;
        switch (guideType)
        {
            case ENGuideType.enWeak_Destory:
                // An index of -1 from CheckEnd means there is no tile to point at, so the guide is
                // cleared.
                int index = LevelManager.Instance.Map.CheckEnd();
                if (index == -1)
                {
                    User.Instance.GuideType = ENGuideType.enNone;
                    return;
                }
                pos = Utils.Get2DRectPos(RootRect, LevelManager.Instance.Map.GetTiled(index).Position);
                break;
            case ENGuideType.enWeak_PropCoin:
                // Prop guides need their blocker to still exist; otherwise the guide type is
                // cleared and nothing is shown.
                if (LevelManager.Instance.CoinBlocker == null)
                {
                    User.Instance.GuideType = ENGuideType.enNone;
                    return;
                }
                pos = Utils.Get2DRectPos(RootRect, LevelManager.Instance.CoinBlocker.Position);
                break;
            case ENGuideType.enWeak_PropRedPacket:
                if (LevelManager.Instance.RedPacketBlocker == null)
                {
                    User.Instance.GuideType = ENGuideType.enNone;
                    return;
                }
                pos = Utils.Get2DRectPos(RootRect, LevelManager.Instance.RedPacketBlocker.Position);
                break;
        }
        // Other weak types reach OnShowWeakGuide with pos left at zero; they position themselves
        // from their own buttons.
        OnShowWeakGuide(User.Instance.GuideType, pos);
    }

    /// <summary>
    /// Forwards the text and value to the bubble root, which builds the bubbles.
    /// </summary>
    public void OnAddBubbleEvent(string txt,int value)
    {
        BubbleRootMono.AddBubbles(txt, value);
    }

    /// <summary>
    /// Changes bubble sorting for the bubble guide; ResetAllSorting in OnBubbleGuideDone undoes it.
    /// </summary>
    public void OnBubbleGuide()
    {
        if (BubbleRootMono != null)
        {
            BubbleRootMono.ChangeSorting();
        }
    }

    public void OnBubbleGuideDone()
    {
        if (BubbleRootMono != null)
        {
            BubbleRootMono.ResetAllSorting();
        }
    }

    public void OnReceiveLuckyBagEvent()
    {
        // Shows the entry with either "level x of y" progress or a static text with no slider, or
        // hides it completely when isShow is false.
        LuckyBagData data = User.Instance.LuckyBagData;
        if (data.isShow)
        {
            LuckyBag_obj.SetActive(true);
            if (data.isShowProgress)
            {
                LuckyBag_txt.text = string.Format("第{0}/{1}关",data.currentLevel, data.targetLevel);
                LuckyBagSlider_img.gameObject.SetActive(true);
                // The cast to float avoids integer division; level 3 of 10 fills 0.3.
                LuckyBagSlider_img.fillAmount = (float)data.currentLevel / data.targetLevel;
            }
            else
            {
                LuckyBag_txt.text = "明日继续";
                LuckyBagSlider_img.gameObject.SetActive(false);
            }
        }
        else
        {
            LuckyBag_obj.SetActive(false);
        }
    }

    public void OnClickLuckyBag()
    {
        AndroidManager.UpgradeLuckyBagClick();
    }

    private void OnClickSoundSetting()
    {
        // Toggles the panel and reports its new state. The full-screen catcher button is active
        // exactly while the panel is open, so a tap outside closes it.
        SoundGroup.SetActive(!SoundGroup.activeSelf);
        AndroidManager.OnSoundConfigClick(0, SoundGroup.activeSelf);
        SoundSetting_Screen.gameObject.SetActive(SoundGroup.activeSelf);
    }

    public void OnClickSoundSettingScreen()
    {
        // The tap-outside path always closes the panel and reports false.
        SoundSetting_Screen.gameObject.SetActive(false);
        SoundGroup.SetActive(false);
        AndroidManager.OnSoundConfigClick(0, false);
    }

    private void SetSoundGroup(ENSoundType type,bool status)
    {
        // Each row is a pooled instance parented under SoundGroup without keeping its world
        // position, then initialised with its sound type and saved status.
        GameObject uiCtrlSoundSwitch = ResourcePool.Instance.Pop(GlobalResPath.UICtrlSoundSwitchPath);
        uiCtrlSoundSwitch.SetActive(true);
        uiCtrlSoundSwitch.transform.SetParent(SoundGroup.transform,false);
        UICtrlSoundSwitch script = uiCtrlSoundSwitch.GetComponent<UICtrlSoundSwitch>();
        script.OnInitSoundData(type,status);
    }

    public void OnGetSoundConfig()
    {
        if (User.Instance.GetSoundConfigData.sound_config_ui_switch)
        {
            SoundSetting.gameObject.SetActive(true);
            // Rows are built only on the first enabled config. Later events only toggle the entry
            // button and do not change existing rows.
            if (!m_HasGroup)
            {
                m_HasGroup = true;
                SetSoundGroup(ENSoundType.enBackGround, User.Instance.GetSoundConfigData.background_sound_status);
                SetSoundGroup(ENSoundType.enGameSound, User.Instance.GetSoundConfigData.game_sound_status);
                SetSoundGroup(ENSoundType.enShock, User.Instance.GetSoundConfigData.shock_status);
                // The prompt-sound row is added only when its own switch is on at the moment the
                // rows are built.
                if (User.Instance.GetSoundConfigData.prompt_sound_ui_switch)
                {
                    SetSoundGroup(ENSoundType.enPromptSound, User.Instance.GetSoundConfigData.prompt_sound_status);
                }
            }
        }
        else
        {
            SoundSetting.gameObject.SetActive(false);
            SoundGroup.SetActive(false);
        }
    }


    public void OnReceiveMultipleEnterEvent()
    {
        // Hands the stored multiple-enter data to the double-card controller to refresh its timer.
        DoubleCardMono.OnRefreshTime(User.Instance.GetMultipleEnterData);
    }

    public void OnReceiveRankSystemEvent()
    {
        RankSystemData data = User.Instance.RankSystemData;
        if (data.have_rank_system)
        {
            if (OldLevelInfoGroup_obj.activeSelf)
            {
                OldLevelInfoGroup_obj.SetActive(false);
            }
            if (!RankSystem_LevelInfoGroup_obj.activeSelf)
            {
                RankSystem_LevelInfoGroup_obj.SetActive(true);
            }
            if (!RankSystem_HeadRank_obj.activeSelf)
            {
                RankSystem_HeadRank_obj.SetActive(true);
            }
            // With the rank UI, the head touch area extends to the right edge. Without it, the
            // area is inset by 120 on the right and offset by 10 and 5 at the bottom-left.
            HeadResposeArea_rect.offsetMax = new Vector2(0, 0);
            RankSystem_HeadRank_txt.text = data.rank_name;
            // Server colour ids are clamped to 0..5; a sprite is applied only if the list has an
            // entry at that index. An id of 9 uses index 5 when that entry exists.
            int colorIndex = Mathf.Clamp(data.color_id, 0, 5);
            if (colorIndex < RankSystem_Sprites.Count && colorIndex >= 0)
            {
                RankSystem_HeadRank_img.sprite = RankSystem_Sprites[colorIndex].HeadSprite;
                RankSystem_RankSymbol_img.sprite = RankSystem_Sprites[colorIndex].SymbolSprite;
            }
            // The symbol moves up by 18 while the star bar is visible and returns to centre when
            // the bar is hidden.
            if (data.progress_bar_visitable)
            {
                RankSystem_HeadRank_SliderGroup_obj.SetActive(true);
                RankSystem_RankSymbol_img.rectTransform.anchoredPosition = Symbol_Normal_V2;
            }
            else
            {
                RankSystem_HeadRank_SliderGroup_obj.SetActive(false);
                RankSystem_RankSymbol_img.rectTransform.anchoredPosition = Vector2.zero;
            }
            // Progress text and fill are written only while the bar is shown; 3 of 5 stars shows
            // "3/5" and 0.6.
            if (RankSystem_HeadRank_SliderGroup_obj.activeSelf)
            {
                RankSystem_RankSymbol_progress_txt.text = string.Format("{0}/{1}", data.current_star_count, data.target_star_count);
                RankSystem_RankSymbol_sliceProgress.ShowProgress((float)data.current_star_count / data.target_star_count);
            }
        }
        else
        {
            if (!OldLevelInfoGroup_obj.activeSelf)
            {
                OldLevelInfoGroup_obj.SetActive(true);
            }
            if (RankSystem_LevelInfoGroup_obj.activeSelf)
            {
                RankSystem_LevelInfoGroup_obj.SetActive(false);
            }
            if (RankSystem_HeadRank_obj.activeSelf)
            {
                RankSystem_HeadRank_obj.SetActive(false);
            }
            HeadResposeArea_rect.offsetMax = new Vector2(-120, 0);
            HeadResposeArea_rect.offsetMin = new Vector2(10, 5);
        }
    }

    public void OnClickRankSystem()
    {
        AndroidManager.ClickRankSystem();
    }

    public void OnRefreshDailyChestEvent()
    {
        // The corner badge shows the remaining count; a count of zero or less hides it while the
        // chest entry stays visible.
        RefreshDailyChestData data = User.Instance.RefreshDailyChestData;
        if (data.enable)
        {
            LuckyBox_obj.SetActive(true);
            if (data.lastCount <= 0)
            {
                LuckyBoxCorner_obj.SetActive(false);
            }
            else
            {
                LuckyBoxCorner_obj.SetActive(true);
                LuckyBoxCorner_txt.text = data.lastCount.ToString();
            }
        }
        else
        {
            LuckyBox_obj.SetActive(false);
        }
    }

    /// <summary>
    /// Forwards to the limited-time activity controller so it can refresh its icon, when that
    /// controller is assigned.
    /// </summary>
    public void OnReceiveLimitTimeActivity()
    {
        if (LimitTimeActMono != null)
        {
            LimitTimeActMono.OnRefreshIcon();
        }
    }

    /// <summary>
    /// Forwards the upgrade red packet event to its controller, when that controller is assigned.
    /// </summary>
    public void OnReceiveUpgradeRedPackage()
    {
        if (RedPackageMono != null)
        {
            RedPackageMono.OnReceiveEvents();
        }
    }

    /// <summary>
    /// Only while the clip is playing: it rewinds to time 0 and samples so the button returns to
    /// its first-frame pose, stops, then makes the highlight image fully transparent.
    /// </summary>
    public void OnCloseGetMoneyAni()
    {
        if (GetMoneyBtnGuide_ani.isPlaying)
        {
            GetMoneyBtnGuide_ani[GET_MONEY_BTN_REMIND_CLIP_NAME].time = 0;
            GetMoneyBtnGuide_ani.Sample();
            GetMoneyBtnGuide_ani.Stop();
            Color lightColor = GetMoneyBtnGuideLight_img.color;
            GetMoneyBtnGuideLight_img.color = new Color(lightColor.r, lightColor.g, lightColor.b, 0);
        }
    }

    /// <summary>
    /// Piggy bank bubble and coin-fly events are forwarded to PiggyRoot when it is assigned.
    /// </summary>
    public void OnReceivePiggyDialogEvent()
    {
        if (PiggyRoot != null)
        {
            PiggyRoot.OnReceiveDialogEvent();
        }
    }

    public void OnReceivePiggyFlyCoinEvent()
    {
        if (PiggyRoot != null)
        {
            PiggyRoot.OnReceiveFlyCoinEvent();
        }
    }

    public void SyncCoinCount()
    {
        // After the quick-coin fly effect, the reward is added to the number currently displayed,
        // not re-read from the server. Coin_Text must therefore hold a plain integer for
        // int.Parse; 1200 shown plus a 300 reward gives 1500.
        int rewardValue = User.Instance.ShowQuickCoinRewardAnimEventData.reward_value;
        int coinCount = int.Parse(Coin_Text.text) + rewardValue;
        Coin_Text.text = coinCount.ToString();
        SetMoneyTxt(coinCount);
    }

    /// <summary>
    /// Serializable so the star list can be filled in the inspector. ResetProgressBar restores each
    /// entry to a visible normal star and a hidden highlight, and RefreshNewScoreSlider plays Anim
    /// when the star is reached.
    /// </summary>
    [Serializable]
    public class StarGoData
    {
        public GameObject Root;
        public Animation Anim;
        public GameObject NormalStar;
        public GameObject HightLightStar;
    }
}
