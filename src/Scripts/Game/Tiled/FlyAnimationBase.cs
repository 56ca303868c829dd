/*
 * Moves a score label from a start position to an end position after a wait and then runs a
 * callback. CollectData holds the positions, the timing and the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飞行数据：WaitFly 秒后从 StartPos 飞到 EndPos，到达后回调
/// </summary>
public class CollectData
{
	public Vector3 StartPos;
	public Vector3 EndPos;
	public float WaitFly;
	/// <summary>
	/// 是否飞到终点后才回调，否则等待结束就回调
	/// </summary>
	public bool NeedArrive;
	public Action CallBack;
}

/// <summary>
/// 飘分：分数从消除处飞到分数栏
/// </summary>
public class FlyAnimationBase : MonoBehaviour
{
	const float SPEED = 30f;

	public Text Score_txt;

	CollectData m_Data;
	float m_Timer;

	public void InitAnimation (int score, CollectData data)
	{
		Score_txt.text = score.ToString ();
		m_Data = data;
		m_Timer = 0;
		transform.position = data.StartPos;
	}

	void Update ()
	{
		if (m_Data == null)
			return;
		// The wait counts whole frames, so the flight begins on the first frame after the timer
		// reaches WaitFly.
		if (m_Timer < m_Data.WaitFly) {
			m_Timer += Time.deltaTime;
			return;
		}
		if (m_Data.NeedArrive) {
			// At 30 units per second, a 3-unit flight takes 0.1 seconds.
			transform.position = Vector3.MoveTowards (transform.position, m_Data.EndPos, SPEED * Time.deltaTime);
			if (Vector3.Distance (transform.position, m_Data.EndPos) > 0)
				return;
		}
		CollectData data = m_Data;
		// The data is cleared before the callback, so the callback fires once and may start a new
		// flight.
		m_Data = null;
		data.CallBack?.Invoke ();
	}
}
