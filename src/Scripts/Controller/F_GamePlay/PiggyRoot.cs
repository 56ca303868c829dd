/*
 * Shows the piggy-bank bubble for a few seconds, starts the collect animation through LevelManager
 * with the stored total, and updates the coin label when the fly-end event returns a total. Both
 * receive methods read data that User already holds, so that data must be stored before they are
 * called. Init and OnQuit add and remove the fly-end listener.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 储蓄罐：气泡提示，收取时金币飞入储蓄罐
/// </summary>
public class PiggyRoot : MonoBehaviour
{
    private const float DIALOG_TIME = 3f;

    public RectTransform PiggyRoot_rect;
    public GameObject Dialog_obj;
    public Text Dialog_txt;
    public Text Coin_txt;

    /// <summary>
    /// Seconds left before the dialog hides; zero or below means it is idle.
    /// </summary>
    private float m_DialogTimer;

    public void Init()
    {
        EventDispatcher.AddListener<int>(GlobalEventsName.Events_OnPiggyFlyEndDone, OnPiggyFlyEndDone);
    }

    public void OnQuit()
    {
        EventDispatcher.RemoveListener<int>(GlobalEventsName.Events_OnPiggyFlyEndDone, OnPiggyFlyEndDone);
    }

    public void OnReceiveDialogEvent()
    {
        Dialog_txt.text = User.Instance.StorageCoinBubbleData.text;
        Dialog_obj.SetActive(true);
        m_DialogTimer = DIALOG_TIME;
    }

    public void OnReceiveFlyCoinEvent()
    {
        // Passes the total taken from User's stored event data; the label changes only later, in
        // OnPiggyFlyEndDone.
        LevelManager.Instance.OnReceiveCollectAnim(ENCollectType.enPiggyStorage, User.Instance.ShowCollectStorageCoinAnimEventData.total_coin);
    }

    private void OnPiggyFlyEndDone(int totalCoin)
    {
        // The label shows the total the event carries, not a value computed here.
        Coin_txt.text = totalCoin.ToString();
    }

    private void Update()
    {
        if (m_DialogTimer <= 0)
        {
            return;
        }
        m_DialogTimer -= Time.deltaTime;
        if (m_DialogTimer <= 0)
        {
            Dialog_obj.SetActive(false);
        }
    }
}
