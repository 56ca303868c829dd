/*
 * Popup that shows floating combo words and the level-success banner. ShowHint, raised by
 * Events_ShowHint, maps a destroyed-block count to a hint and a voice. OnShowHint hides any hint
 * still showing and then enables one entry from one of three object sets, chosen by font settings
 * in User's effect and sound config. ShowSuccessHint, raised by Events_ShowSuccessHint, plays
 * either the newer or the older success animation and records its clip length. Tick then hides
 * both success objects once that time has passed. Both config objects in User must be loaded
 * before these events arrive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICtrlPopupHints : UICtrlBase
{
    /// <summary>
    /// Indexed by the ENDestroyHints value, as are OldHints and Hints_b.
    /// </summary>
    public GameObject[] Hints;
    public GameObject[] OldHints;
    public Animation HintsAnimation;

    public Animation SuccessAnimation;
    public GameObject WonderfulImg_obj;
    public GameObject CongratulationsImg_obj;
    
    

    //新版提示ui
    public Animation HintsAnimation_b;
    public Animation SuccessAnimation_b;
    public Image SucImg0_b;
    public Image SucImg1_b;
    public Sprite[] SucSprites_b;
    /// <summary>
    /// New-style hint objects, used when EffectOptimizeInfoData.font_type is enNew.
    /// </summary>
    public GameObject[] Hints_b;


    //动画名字常量
    private const string ANIMA_NAME = "Anim_PopupHints";
    private const string ANIMA_NAME_B = "Anim_PopupHints_b";
    private const string SUCC_ANIMA_NAME = "Anim_PopWonderfulHints";
    private const string SUCC_ANIMA_NAME_B = "Anim_PopWonderfulHints_b";

    //保存最后的Hint
    private GameObject m_CurShow;

    //成功图标是否显示
    private bool m_SuccessSwitch;

    //成功动画间隔时间
    private float m_SuccessTime;

    //动画计时器
    private float m_SuccessTimer;

    /// <summary>
    /// Hides every hint in all three sets so no word from a previous session stays visible.
    /// </summary>
    public override void ShowUI(object[] args)
    {
        for (int i = 0; i < OldHints.Length; i++)
        {
            OldHints[i].SetActive(false);
        }

        for (int i = 0; i < Hints.Length; i++)
        {
            Hints[i].SetActive(false);
        }

        for (int i = 0; i < Hints_b.Length; i++)
        {
            Hints_b[i].SetActive(false);
        }
    }

    /// <summary>
    /// Must mirror RemoveEvents exactly, with the same generic arguments, or the listener is not
    /// removed.
    /// </summary>
    protected override void AddEvents()
    {
        EventDispatcher.AddListener<int, bool>(GlobalEventsName.Events_ShowHint, ShowHint);
        EventDispatcher.AddListener(GlobalEventsName.Events_ShowSuccessHint, ShowSuccessHint);
    }

    /// <summary>
    /// Thresholds: 9 or more gives Good, then 8 Incredible, 7 Awesome, 6 Fabulous, 5 Great, and
    /// below 5 nothing happens. For example, 12 gives enGood. Without multi-sound, 8 and 7 reuse
    /// the enGood sound and 6 and 5 use the Cool variants.
    /// </summary>
    public void ShowHint(int desCount, bool isPlaySound)
    {
        bool useMultiSound = User.Instance.GetSoundConfigData.multi_sound_switch;

        if (desCount >= 9)
        {
            if (isPlaySound)
            {
                AudioManager.Instance.PlayCoreSound(useMultiSound ? ENSound.enGoodVoice1 : ENSound.enGood);
            }
            OnShowHint(ENDestroyHints.enGood);
        }
        else if (desCount == 8)
        {
            if (isPlaySound)
            {
                AudioManager.Instance.PlayCoreSound(useMultiSound ? ENSound.enIncredibleVoice1 : ENSound.enGood);
            }
            OnShowHint(ENDestroyHints.enIncredible);
        }
        else if (desCount == 7)
        {
            if (isPlaySound)
            {
                AudioManager.Instance.PlayCoreSound(useMultiSound ? ENSound.enAwesomeVoice1 : ENSound.enGood);
            }
            OnShowHint(ENDestroyHints.enAwesome);
        }
        else if (desCount == 6)
        {
            if (isPlaySound)
            {
                AudioManager.Instance.PlayCoreSound(useMultiSound ? ENSound.enFabulousVoice1 : ENSound.enCoolV3);
            }
            OnShowHint(ENDestroyHints.enFabulous);
        }
        else if (desCount == 5)
        {
            if (isPlaySound)
            {
                AudioManager.Instance.PlayCoreSound(useMultiSound ? ENSound.enGreatVoice1 : ENSound.enCoolV4);
            }
            OnShowHint(ENDestroyHints.enGreat);
        }
    }

    /// <summary>
    /// EffectOptimizeInfoData must be loaded (User.GetEffectOptimizeInfo), and on the old-font path
    /// so must GetSoundConfigData.
    /// </summary>
    private void OnShowHint(ENDestroyHints hint)
    {
      
        //是否使用新版ui飘字
        bool isNewFontUi = (ENFontType)User.Instance.EffectOptimizeInfoData.font_type == ENFontType.enNew;

        // A hint still on screen is cut off. The animation being stopped is the one for the
        // current font mode, which matches the one that started it as long as the setting has not
        // changed between hints.
        if (m_CurShow != null && m_CurShow.activeSelf)
        {
            if (isNewFontUi)
            {
                HintsAnimation_b.Stop();
                HintsAnimation_b.Rewind();
            }
            else
            {
                HintsAnimation.Stop();
                HintsAnimation.Rewind();
            }
            m_CurShow.SetActive(false);
            m_CurShow = null;
        }
         
        int hintIndex = (int)hint;
        var Hint = Hints;

        // Set choice: the effect-config new font uses Hints_b; otherwise sound-config enOld uses
        // OldHints, and enNew or any other value keeps Hints.
        if (isNewFontUi)
        {
            Hint = Hints_b;
        }
        else
        {
            switch ((ENFontType)User.Instance.GetSoundConfigData.font_type)
            {
                case ENFontType.enOld:
                    Hint = OldHints;
                    break;
                case ENFontType.enNew:
                    Hint = Hints;
                    break;
                default:
                    break;
            }
        }
       
        // An index past the chosen array shows no object, yet the animation below still plays.
        if (hintIndex < Hint.Length)
        {
            m_CurShow = Hint[hintIndex];
            m_CurShow.SetActive(true);
        }

        //根据类型播放对应动效
        if (isNewFontUi)
        {
            HintsAnimation_b.Play(ANIMA_NAME_B);
        }
        else
        {
            HintsAnimation.Play(ANIMA_NAME);
        }
    }

    /// <summary>
    /// pass_effect_switch selects the newer banner, where three stars use sprite 1 and any other
    /// star count uses sprite 0. A voice plays only if AndroidManager reports a level-upgrade
    /// voice.
    /// </summary>
    public void ShowSuccessHint()
    {
        if (User.Instance.EffectOptimizeInfoData.pass_effect_switch == true)
        {
            SuccessAnimation_b.gameObject.SetActive(true);
            bool isPlayVoice = AndroidManager.HasLevelUpgradeVoice();

            int values = LevelManager.Instance.GetCurrentStarLevel();
            if (values == 3)
            {
                SucImg0_b.sprite = SucSprites_b[1];
                SucImg1_b.sprite = SucSprites_b[1];
                if (isPlayVoice)
                {
                    AudioManager.Instance.PlayCoreSound(ENSound.enWonderful);
                }
                
            }
            else
            {
                SucImg0_b.sprite = SucSprites_b[0];
                SucImg1_b.sprite = SucSprites_b[0];
                if (isPlayVoice)
                {
                    AudioManager.Instance.PlayCoreSound(ENSound.enCongratulations);
                }
               
            }

            SuccessAnimation_b.Play(SUCC_ANIMA_NAME_B);
            m_SuccessTime = SuccessAnimation_b.GetClip(SUCC_ANIMA_NAME_B).length;
           
        }
        else
        {

            SuccessAnimation.gameObject.SetActive(true);

            // On the older banner, is_new_ui lets the star count choose the image and voice.
            // Without it, Wonderful is shown and no voice plays.
            if (User.Instance.GameStatusData.is_new_ui)
            {
                bool isPlayVoice = AndroidManager.HasLevelUpgradeVoice();
                int values = LevelManager.Instance.GetCurrentStarLevel();
                if (values == 3)
                {
                    WonderfulImg_obj.SetActive(true);
                    CongratulationsImg_obj.SetActive(false);

                    if (isPlayVoice)
                    {
                        AudioManager.Instance.PlayCoreSound(ENSound.enWonderful);
                    }
                    
                }
                else
                {
                    WonderfulImg_obj.SetActive(false);
                    CongratulationsImg_obj.SetActive(true);

                    if (isPlayVoice)
                    {
                        AudioManager.Instance.PlayCoreSound(ENSound.enCongratulations);
                    }
                  
                }
            }
            else
            {
                WonderfulImg_obj.SetActive(true);
                CongratulationsImg_obj.SetActive(false);
            }

            SuccessAnimation.Play(SUCC_ANIMA_NAME);
            m_SuccessTime = SuccessAnimation.GetClip(SUCC_ANIMA_NAME).length;
        }


        // Arms or restarts the hide timer; a second success before it expires starts the full clip
        // length again.
        m_SuccessSwitch = true;
        m_SuccessTimer = 0;
    }


    /// <summary>
    /// Adds frame time until it reaches the clip length. For a 1.5 s clip at 60 fps that is about
    /// 90 frames, and both success objects are hidden on the frame after.
    /// </summary>
    protected override void Tick()
    {
        if (m_SuccessSwitch)
        {
            if (m_SuccessTimer >= m_SuccessTime)
            {
                m_SuccessSwitch = false;
                m_SuccessTimer = 0;
                SuccessAnimation.gameObject.SetActive(false);
                SuccessAnimation_b.gameObject.SetActive(false);
            }
            else
            {
                m_SuccessTimer += Time.deltaTime;
            }
        }
    }

    protected override void RemoveEvents()
    {
        EventDispatcher.RemoveListener<int, bool>(GlobalEventsName.Events_ShowHint, ShowHint);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_ShowSuccessHint, ShowSuccessHint);
    }
}
