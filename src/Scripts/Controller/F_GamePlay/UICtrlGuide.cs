/*
 * Places a guide hand over a board position or a UI point and performs the guided action when
 * tapped. ShowUI stores the guide type; for the bubble guide it raises a sorting event, and
 * CloseUI raises the reset event, so every close path restores sorting. A tap either forwards the
 * click through an event or clears the guide and destroys the guided tile. The Events_CloseGuide
 * event closes the panel from elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导手势：参数（位置，ENGuideType，手势是否镜像），位置为棋盘世界坐标（Vector3）或界面坐标（Vector2）
/// </summary>
public class UICtrlGuide : UICtrlBase
{
    public RectTransform Root_rect;
    public RectTransform Hand_rect;
    public Button Guide_btn;

    private ENGuideType m_GuideType;

    public override void ShowUI(object[] args)
    {
        // A Vector3 is a board world position and is converted into Root_rect's local space; a
        // Vector2 is used as a local position as it is.
        if (args[0] is Vector3)
        {
            Hand_rect.localPosition = Utils.Get2DRectPos(Root_rect, (Vector3)args[0]);
        }
        else
        {
            Hand_rect.localPosition = (Vector2)args[0];
        }
        m_GuideType = (ENGuideType)args[1];
        // A negative x scale mirrors the hand horizontally.
        Hand_rect.localScale = (bool)args[2] ? new Vector3(-1, 1, 1) : Vector3.one;
        if (m_GuideType == ENGuideType.en_Bubble)
        {
            EventDispatcher.Notify(GlobalEventsName.Events_OnBubbleGuideChangeSorting);
        }
    }

    public override void CloseUI()
    {
        if (m_GuideType == ENGuideType.en_Bubble)
        {
            EventDispatcher.Notify(GlobalEventsName.Events_OnBubbleGuideResetSorting);
        }
        base.CloseUI();
    }

    protected override void AddEvents()
    {
        Guide_btn.onClick.AddListener(OnClickGuide);
        EventDispatcher.AddListener(GlobalEventsName.Events_CloseGuide, CloseGuide);
    }

    protected override void RemoveEvents()
    {
        Guide_btn.onClick.RemoveListener(OnClickGuide);
        EventDispatcher.RemoveListener(GlobalEventsName.Events_CloseGuide, CloseGuide);
    }

    /// <summary>
    /// 点击引导处：执行引导指向的操作
    /// </summary>
    private void OnClickGuide()
    {
        // The money and daily-mission guides only forward the click and return while the panel
        // stays open. The money-button guide stops its animation and then falls through to clear
        // the guide and close.
        switch (m_GuideType)
        {
            case ENGuideType.enGetMoney:
                EventDispatcher.Notify(GlobalEventsName.Events_GuideReceiveBtnClick);
                return;
            case ENGuideType.enDailyMission:
                EventDispatcher.Notify(GlobalEventsName.Events_GuideDailyMissionBtnClick);
                return;
            case ENGuideType.en_GetMoneyBtn:
                EventDispatcher.Notify(GlobalEventsName.Events_OnGetMoneyBtnAniStop);
                break;
        }
        Tiled target = null;
        if (m_GuideType == ENGuideType.enLevel)
        {
            // Uses the first of LevelManager's DestroyBaseTileds, so that list must not be empty
            // when the level guide is tapped.
            target = LevelManager.Instance.DestroyBaseTileds[0];
        }
        else if (m_GuideType == ENGuideType.enRedPacket && LevelManager.Instance.RedPacketBlocker != null)
        {
            target = LevelManager.Instance.RedPacketBlocker.SelfTiled;
        }
        // The guide state is set to none and the panel closed before TryDestroy, so the destroy
        // runs with no guide active.
        User.Instance.GuideType = ENGuideType.enNone;
        CloseUI();
        if (target != null)
        {
            LevelManager.Instance.TryDestroy(target);
        }
    }

    private void CloseGuide()
    {
        // Skips CloseUI when the panel is already inactive, since the event can fire with no guide
        // showing.
        if (gameObject.activeSelf)
        {
            CloseUI();
        }
    }
}
