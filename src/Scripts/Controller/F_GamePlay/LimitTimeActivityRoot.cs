/*
 * Shows or hides the limited-time activity entry from User's stored flag whenever OnRefreshIcon is
 * called, and forwards clicks to the Android side. Listener registration is paired through
 * OnRegisterEvents and OnDeregisterEvents.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 限时活动入口
/// </summary>
public class LimitTimeActivityRoot : MonoBehaviour
{
    public GameObject Root_obj;
    public Button Activity_btn;

    public void OnRegisterEvents()
    {
        Activity_btn.onClick.AddListener(OnClickActivity);
    }

    public void OnDeregisterEvents()
    {
        Activity_btn.onClick.RemoveListener(OnClickActivity);
    }

    public void OnRefreshIcon()
    {
        Root_obj.SetActive(User.Instance.LimitTimeActivityData.is_show);
    }

    private void OnClickActivity()
    {
        AndroidManager.ClickLimitTimeActivity();
    }
}
