/*
 * Shows the remaining-block count and bonus score from args for SHOW_TIME seconds, then closes
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡结束时剩余方块的奖励分，参数（剩余方块数，奖励分）
/// </summary>
public class UICtrlEndScoreTips : UICtrlBase
{
    private const float SHOW_TIME = 2f;

    public Text Count_txt;
    public Text Score_txt;

    private float m_Timer;

    public override void ShowUI(object[] args)
    {
        Count_txt.text = string.Format("剩余{0}个", args[0]);
        // Example: args (4, 200) shows 剩余4个 and +200.
        Score_txt.text = "+" + args[1];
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
