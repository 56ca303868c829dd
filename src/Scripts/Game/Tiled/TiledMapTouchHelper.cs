/*
 * Turns a left mouse press into a tap on a board cell, and counts time without taps so it can show
 * the weak hand guide for clearing blocks. OnUpdate runs each frame: a press resets the timer and
 * goes to OnTouch. Otherwise the timer only runs after StartTimeCountDown, while the state machine
 * is idle and no guide is showing. Init turns the count off again. Each new instance replaces the
 * static Instance.
 */
using UnityEngine;

/// <summary>
/// 棋盘点击：把触摸点换成格子交给 LevelManager.TryDestroy；长时间未点击时出消除手势引导
/// </summary>
public class TiledMapTouchHelper
{
	static TiledMapTouchHelper m_Instance;
	public static TiledMapTouchHelper Instance { get { return m_Instance; } }

	float m_GuideWaitTime;
	float m_NoTouchTimer;
	bool m_CountDownSwitch;

	/// <summary>
	/// 未点击多少秒后出弱引导
	/// </summary>
	public float GuideWaitTime { set { m_GuideWaitTime = value; } }

	public TiledMapTouchHelper ()
	{
		m_Instance = this;
	}

	public void Init ()
	{
		m_CountDownSwitch = false;
		m_NoTouchTimer = 0;
	}

	public void StartTimeCountDown ()
	{
		m_NoTouchTimer = 0;
		m_CountDownSwitch = true;
	}

	public void ResetTimeCountDown ()
	{
		m_NoTouchTimer = 0;
	}

	public void OnUpdate ()
	{
		if (Input.GetMouseButtonDown (0)) {
			m_NoTouchTimer = 0;
			OnTouch (Input.mousePosition);
			// A frame with a press adds no idle time.
			return;
		}
		// Setting GuideType to the weak guide stops this check from passing, so the guide is
		// raised once per wait, not on every frame after the wait is over.
		if (!m_CountDownSwitch || !FSManager.Instance.IsIdle || User.Instance.GuideType != ENGuideType.enNone)
			return;
		m_NoTouchTimer += Time.deltaTime;
		if (m_NoTouchTimer >= m_GuideWaitTime) {
			// Example: with a GuideWaitTime of 5, the guide opens on the first frame where the
			// summed deltaTime reaches 5.
			User.Instance.GuideType = ENGuideType.enWeak_Destory;
			EventDispatcher.Notify (GlobalEventsName.Events_Receive_OnShowHandGuide);
		}
	}

	void OnTouch (Vector3 screenPos)
	{
		// Read before any change below, so the checks further down still see the guide type as it
		// was at the time of the tap.
		ENGuideType guideType = User.Instance.GuideType;
		// Weak guide types are numbered above the base. Any tap closes them, even a tap that is
		// then ignored because the board is busy.
		if ((int)guideType > UICtrlGame.WEAK_GUIDE_TYPE_BASE) {
			// 弱引导显示时的下一次点击关闭它
			User.Instance.GuideType = ENGuideType.enNone;
			EventDispatcher.Notify (GlobalEventsName.Events_OnWeakGuideChecked);
		}
		if (!FSManager.Instance.IsIdle)
			return;
		Tiled tiled = LevelManager.Instance.Map.GetTiled (CameraManager.Instance.Camera2D.ScreenToWorldPoint (screenPos));
		// 新手引导只能点引导的方块
		if (guideType == ENGuideType.enLevel && !LevelManager.Instance.DestroyBaseTileds.Contains (tiled))
			return;
		// These guides close on the first tap that gets past the checks above.
		if (guideType == ENGuideType.enLevel || guideType == ENGuideType.enRedPacket || guideType == ENGuideType.enCoin || guideType == ENGuideType.enNewuerWelfare) {
			User.Instance.GuideType = ENGuideType.enNone;
			EventDispatcher.Notify (GlobalEventsName.Events_CloseGuide);
		}
		LevelManager.Instance.TryDestroy (tiled);
	}
}
