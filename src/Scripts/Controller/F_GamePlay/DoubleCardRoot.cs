/*
 * Shows the double-card entry with a countdown that OnRefreshTime seeds and Update ticks down
 * locally each frame, hiding the entry once it reaches zero. Clicks go to the Android side.
 * OnRegisterEvents and OnDeregisterEvents must be called in pairs, or the click listener is added
 * more than once.
 */
using FSGameFrameWork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 双倍卡入口，显示剩余时间
/// </summary>
public class DoubleCardRoot : MonoBehaviour
{
    public GameObject Root_obj;
    public Button Card_btn;
    public Text Time_txt;

    private double m_LeftSeconds;

    public void OnRegisterEvents()
    {
        Card_btn.onClick.AddListener(OnClickCard);
    }

    public void OnDeregisterEvents()
    {
        Card_btn.onClick.RemoveListener(OnClickCard);
    }

    public void OnRefreshTime(GetMultipleEnterData data)
    {
        m_LeftSeconds = data.count_down_sec;
        // A zero or negative countdown hides the entry even when is_show is set.
        Root_obj.SetActive(data.is_show && m_LeftSeconds > 0);
        Time_txt.text = TimeUtils.GetFormatCountDownStr(m_LeftSeconds);
    }

    private void Update()
    {
        // The countdown only runs while the entry is visible, so time spent hidden is not
        // subtracted.
        if (!Root_obj.activeSelf)
        {
            return;
        }
        m_LeftSeconds -= Time.deltaTime;
        Time_txt.text = TimeUtils.GetFormatCountDownStr(m_LeftSeconds);
        if (m_LeftSeconds <= 0)
        {
            Root_obj.SetActive(false);
        }
    }

    private void OnClickCard()
    {
        AndroidManager.ClickDoubleCard();
    }
}
