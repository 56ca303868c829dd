/*
 * A pooled light that waits for a delay, travels at 25 units per second from its start position to
 * a target position, and on arrival passes the target tile to a callback once.
 */
using BELVEVEXBase;
using System;
using UnityEngine;

/// <summary>
/// 同色消除的光线：延迟后从特效方块飞到目标方块，到达时回调
/// </summary>
public class SameColorLightEffect : MonoBehaviour
{
	const float SPEED = 25f;
	const float DESTROY_DELAY = 0.3f;

	Vector3 m_To;
	Tiled m_Target;
	float m_Delay;
	string m_PoolPath;
	Action<Tiled> m_OnArrive;

	public void ShowEffects (Vector3 from, Vector3 to, Tiled target, float delay, string poolPath, Action<Tiled> onArrive)
	{
		transform.position = from;
		m_To = to;
		m_Target = target;
		m_Delay = delay;
		m_PoolPath = poolPath;
		m_OnArrive = onArrive;
	}

	void Update ()
	{
		// A null callback marks the light as idle: before ShowEffects, after arrival, and after
		// DelayDestroyLine.
		if (m_OnArrive == null)
			return;
		if (m_Delay > 0) {
			m_Delay -= Time.deltaTime;
			return;
		}
		transform.position = Vector3.MoveTowards (transform.position, m_To, SPEED * Time.deltaTime);
		// Arrival means a distance under 1e-5; a 5-unit trip takes 0.2 seconds after the delay.
		if (Vector3.Distance (transform.position, m_To).IsZero ()) {
			Action<Tiled> onArrive = m_OnArrive;
			// The callback is cleared before it is invoked, so it cannot fire twice.
			m_OnArrive = null;
			onArrive (m_Target);
		}
	}

	/// <summary>
	/// 光线稍后回收
	/// </summary>
	public void DelayDestroyLine ()
	{
		m_OnArrive = null;
		// The light goes back to the pool path given in ShowEffects after 0.3 seconds.
		ResourcePool.Instance.Push (m_PoolPath, gameObject, DESTROY_DELAY);
	}
}
