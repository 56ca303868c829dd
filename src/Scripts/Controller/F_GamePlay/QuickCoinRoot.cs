/*
 * Reacts to two events. One toggles the quick-coin entry from User's stored data; the other takes
 * a fly-coin effect from the pool at the entry's position and animates it toward LevelManager's
 * coin target, announcing the end through another event. GetQuickCoinRect gives a guide target
 * only while the entry is shown, and Init and Quit must be paired to add and remove both
 * listeners.
 */
using UnityEngine;

/// <summary>
/// 极速金币活动入口，奖励金币从入口飞到金币栏
/// </summary>
public class QuickCoinRoot : MonoBehaviour
{
    public GameObject Root_obj;
    public RectTransform QuickCoin_rect;

    public void Init()
    {
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnSendQuickCoinEnterInfoEvent, OnEnterInfo);
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnShowQuickCoinRewardAnimEvent, OnRewardAnim);
    }

    public void Quit()
    {
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnSendQuickCoinEnterInfoEvent, OnEnterInfo);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnShowQuickCoinRewardAnimEvent, OnRewardAnim);
    }

    /// <summary>
    /// 入口显示时才有引导位置
    /// </summary>
    public RectTransform GetQuickCoinRect()
    {
        return Root_obj.activeSelf ? QuickCoin_rect : null;
    }

    private void OnEnterInfo()
    {
        Root_obj.SetActive(User.Instance.SendQuickCoinEnterInfoEventData.is_show);
    }

    private void OnRewardAnim()
    {
        // The object comes from the pool, so it is activated and positioned before its animation
        // is set up.
        GameObject go = ResourcePool.Instance.Pop(GlobalResPath.FlyCoinPath);
        go.SetActive(true);
        go.transform.position = QuickCoin_rect.position;
        // The lambda only raises Events_OnQuickFlyEffectDone when it is invoked; any follow-up is
        // left to that event's listeners.
        go.GetComponent<FlyCoins>().InitAnimation(new FlyCoinsAniStruct(7, LevelManager.Instance.FlyCoinEnd, FlyCoinType.Normal, () =>
        {
            EventDispatcher.Notify(GlobalEventsName.Events_OnQuickFlyEffectDone);
        }));
    }
}
