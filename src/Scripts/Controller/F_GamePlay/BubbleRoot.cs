/*
 * Shows reward text in a fixed set of Text slots above the board, reusing the slots in rotation.
 * It also serves the bubble guide: it reports the first visible slot as the guide target, lifts
 * its canvas above the guide mask on request, and clears the bubble guide when the Android back
 * event arrives. InitBubbleRoot should run at the start of each level, because it hides every slot
 * and resets the write cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 棋盘上方的奖励气泡
/// </summary>
public class BubbleRoot : MonoBehaviour
{
    private const int GUIDE_SORTING_ORDER = 100;

    public RectTransform Root_rect;
    public Canvas Bubble_canvas;
    public List<Text> Bubbles;

    /// <summary>
    /// Index of the slot the next AddBubbles call writes to. It wraps modulo Bubbles.Count, so
    /// Bubbles must not be empty.
    /// </summary>
    private int m_Next;

    private void Awake()
    {
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnReceiveAndroidBackCloseBubbleGuide, OnBackCloseBubbleGuide);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnReceiveAndroidBackCloseBubbleGuide, OnBackCloseBubbleGuide);
    }

    /// <summary>
    /// 气泡放在棋盘顶部，进关时清空
    /// </summary>
    public void InitBubbleRoot(Vector2 pos)
    {
        Root_rect.localPosition = pos;
        for (int i = 0; i < Bubbles.Count; i++)
        {
            Bubbles[i].gameObject.SetActive(false);
        }
        m_Next = 0;
    }

    /// <summary>
    /// 显示一个气泡，气泡满了替换最早的
    /// </summary>
    public void AddBubbles(string text, int value)
    {
        Text bubble = Bubbles[m_Next];
        // With 3 slots, calls write slots 0, 1, 2, 0, and so on, so the fourth bubble overwrites
        // the first.
        m_Next = (m_Next + 1) % Bubbles.Count;
        // Example: text "Coin" with value 5 gives "Coin+5".
        bubble.text = string.Format("{0}+{1}", text, value);
        bubble.gameObject.SetActive(true);
    }

    /// <summary>
    /// 气泡引导指向的气泡，没有气泡时为 null
    /// </summary>
    public RectTransform GetGuideBubbleTrans()
    {
        // Returns the lowest-indexed active slot, which is not necessarily the newest bubble.
        for (int i = 0; i < Bubbles.Count; i++)
        {
            if (Bubbles[i].gameObject.activeSelf)
            {
                return Bubbles[i].rectTransform;
            }
        }
        return null;
    }

    /// <summary>
    /// 引导时气泡显示在引导遮罩之上
    /// </summary>
    public void ChangeSorting()
    {
        Bubble_canvas.overrideSorting = true;
        Bubble_canvas.sortingOrder = GUIDE_SORTING_ORDER;
    }

    public void ResetAllSorting()
    {
        Bubble_canvas.overrideSorting = false;
        Bubble_canvas.sortingOrder = 0;
    }

    /// <summary>
    /// 安卓返回键关闭气泡引导
    /// </summary>
    private void OnBackCloseBubbleGuide()
    {
        // Only the bubble guide is cleared here; a back press during any other guide has no effect
        // in this handler.
        if (User.Instance.GuideType == ENGuideType.en_Bubble)
        {
            User.Instance.GuideType = ENGuideType.enNone;
            EventDispatcher.Notify(GlobalEventsName.Events_CloseGuide);
        }
    }
}
