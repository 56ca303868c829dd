/*
 * Flies a missile from its starting position to a target tile along a curved path, then reports
 * the tile's Guid. Both callbacks passed to InitSquareData must be non-null, because Update
 * invokes them without a check.
 */
using System;
using BELVEVEXBase;
using UnityEngine;

/// <summary>
/// 导弹：从特效方块沿弧线飞向目标格子，IsLeftCenter 决定弧线偏向左边还是右边
/// </summary>
public class SquareCrushBehaviour : MonoBehaviour
{
	const float FLY_TIME = 0.5f;
	const float BEND = 1.5f;
	const float INTERVAL = 0.1f;

	Vector3 m_From;
	Tiled m_Target;
	Action<int> m_OnArrived;
	Action m_OnPlayBang;
	float m_Timer;
	bool m_Flying;

	public bool IsLeftCenter { get; set; }

	public void InitSquareData (Tiled target, Action<int> onArrived, int index, Action onPlayBang)
	{
		m_From = transform.position;
		m_Target = target;
		m_OnArrived = onArrived;
		m_OnPlayBang = onPlayBang;
		// Missiles are staggered by index: index 2 starts at -0.2, so it leaves 0.2 seconds in and
		// lands at 0.7 seconds.
		m_Timer = -index * INTERVAL;
		m_Flying = true;
		IsLeftCenter = target.Position.x < m_From.x;
	}

	void Update ()
	{
		if (!m_Flying)
			return;
		// This fires on the one frame where the timer crosses zero, which is the moment this
		// missile starts moving.
		if (m_Timer <= 0 && m_Timer + Time.deltaTime > 0)
			m_OnPlayBang ();
		m_Timer += Time.deltaTime;
		float t = Mathf.Clamp01 (m_Timer / FLY_TIME);
		Vector3 to = m_Target.Position;
		// The path is a quadratic Bezier whose control point sits 1.5 units to the side of the
		// midpoint. The target position is read each frame, so the path follows the target.
		Vector3 control = (m_From + to) * 0.5f + (IsLeftCenter ? Vector3.left : Vector3.right) * BEND;
		transform.position = Vector3.Lerp (Vector3.Lerp (m_From, control, t), Vector3.Lerp (control, to, t), t);
		// t is clamped, so this fires once, when the flight time has elapsed.
		if ((1 - t).IsZero ()) {
			m_Flying = false;
			m_OnArrived (m_Target.Guid);
		}
	}
}
