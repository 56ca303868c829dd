/*
 * Shows a withdraw tip for SHOW_TIME seconds each time the tip event fires, taking the text from
 * data User already holds. Init and OnQuit must bracket the component's use, so the listener is
 * added once and removed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现按钮上的提示气泡
/// </summary>
public class GetMoneyOptimizeRoot : MonoBehaviour
{
    private const float SHOW_TIME = 3f;

    public GameObject Tip_obj;
    public Text Tip_txt;

    private float m_Timer;

    public void Init()
    {
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnShowWithdrawTipEvent, OnShowWithdrawTip);
    }

    public void OnQuit()
    {
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnShowWithdrawTipEvent, OnShowWithdrawTip);
    }

    private void OnShowWithdrawTip()
    {
        Tip_txt.text = User.Instance.GetMoneyOptimizeData.tip_msg;
        Tip_obj.SetActive(true);
        // A new event while the tip is showing restarts the full 3-second timer.
        m_Timer = SHOW_TIME;
    }

    private void Update()
    {
        // A value of zero or below means idle, so Update does nothing until the next tip.
        if (m_Timer <= 0)
        {
            return;
        }
        m_Timer -= Time.deltaTime;
        if (m_Timer <= 0)
        {
            Tip_obj.SetActive(false);
        }
    }
}
