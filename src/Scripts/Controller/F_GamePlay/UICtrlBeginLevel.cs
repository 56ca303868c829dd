/*
 * Shows the current level number, accumulates time in Tick, and closes itself after SHOW_TIME
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡开始时显示关卡数，地图飞入前关闭
/// </summary>
public class UICtrlBeginLevel : UICtrlBase
{
    private const float SHOW_TIME = 1.25f;

    public Text Level_txt;

    private float m_Timer;

    public override void ShowUI(object[] args)
    {
        Level_txt.text = string.Format("第{0}关", User.Instance.MaxLevel);
        // Reset here so that reopening the panel shows it for the full 1.25 seconds again.
        m_Timer = 0;
    }

    protected override void Tick()
    {
        m_Timer += Time.deltaTime;
        if (m_Timer >= SHOW_TIME)
        {
            CloseUI();
        }
    }
}
