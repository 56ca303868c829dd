/*
 * Shows the upgrade red-packet entry from User's stored data whenever OnReceiveEvents is called,
 * and forwards clicks to the Android side. Init and Quit add and remove the click listener.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 升级红包入口
/// </summary>
public class RedPackageRoot : MonoBehaviour
{
    public GameObject Root_obj;
    public Button RedPackage_btn;
    public Text Value_txt;

    public void Init()
    {
        RedPackage_btn.onClick.AddListener(OnClickRedPackage);
    }

    public void Quit()
    {
        RedPackage_btn.onClick.RemoveListener(OnClickRedPackage);
    }

    public void OnReceiveEvents()
    {
        UpgradeRedPacketData data = User.Instance.UpgradeRedPacketData;
        Root_obj.SetActive(data.is_show);
        // Formats the value with two decimal places, for example 1.5 as 1.50.
        Value_txt.text = data.total.ToString("f2");
    }

    private void OnClickRedPackage()
    {
        AndroidManager.ClickUpgradeRedPacket();
    }
}
