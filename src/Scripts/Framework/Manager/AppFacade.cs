/*
 * Boots the main scene and starts a level only when two conditions both hold: Android has asked
 * for the next level, and User has received its data. OnLoadNextLevel sets a pending flag and
 * tries at once, and Update retries every frame, so whichever condition is met last starts the
 * level through SwitchState. While IsInGame is set, Update and FixedUpdate forward their ticks to
 * LevelManager.
 */
using UnityEngine;

/// <summary>
/// 主场景的入口：创建游戏需要的管理器和界面，接收安卓端的关卡指令，驱动关卡的帧更新
/// </summary>
public class AppFacade : MonoBehaviour
{
    private static AppFacade m_Instance;
    public static AppFacade Instance { get => m_Instance; }

    /// <summary>
    /// 是否在关卡中
    /// </summary>
    public bool IsInGame { get; set; }

    /// <summary>
    /// 安卓端要求加载下一关，但还没收到游戏数据
    /// </summary>
    private bool m_IsWaitLoadLevel;

    private void Awake()
    {
        m_Instance = this;
    }

    private void Start()
    {
        // The receiver object is named with AndroidReceiver.NAME so it can be found by that name.
        new GameObject(AndroidReceiver.NAME).AddComponent<AndroidReceiver>();

        User.Instance.GetPropOptimizeInfo();
        User.Instance.GetEffectOptimizeInfo();
        User.Instance.GetBubbleInfoData();
        // Reading ComposeDatas loads the JSON from Resources if it has not been loaded yet, and
        // passes the same dictionary to LevelManager.
        LevelManager.Instance.ComposeDatas = ResourceManager.Instance.ComposeDatas;

        UIManager.Instance.OpenUI<UICtrlGame>();
        UIManager.Instance.OpenUI<UICtrlPopupHints>();
    }

    /// <summary>
    /// 安卓端下发下一关数据
    /// </summary>
    public void OnLoadNextLevel(long totalCoin)
    {
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnLoadNextLevel);
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_RefreshCoinValue, totalCoin);
        m_IsWaitLoadLevel = true;
        TryLoadLevel();
    }

    private void TryLoadLevel()
    {
        if (m_IsWaitLoadLevel && User.Instance.IsReceivedData)
        {
            // The flag is cleared before switching, so each request starts exactly one level.
            m_IsWaitLoadLevel = false;
            SwitchState(ENState.enGamePlay);
        }
    }

    public void SwitchState(ENState state)
    {
        switch (state)
        {
            case ENState.enGamePlay:
                // IsInGame is set before the level is prepared, so Update starts forwarding ticks
                // to LevelManager from the next frame.
                IsInGame = true;
                LevelManager.Instance.InitLevelData();
                LevelManager.Instance.OnPrepareGame();
                break;
        }
    }

    private void Update()
    {
        TryLoadLevel();
        if (IsInGame)
        {
            LevelManager.Instance.OnUpdate();
        }
    }

    private void FixedUpdate()
    {
        if (IsInGame)
        {
            LevelManager.Instance.OnFixedUpdate();
        }
    }
}
