/*
 * Moves a coin object from its position at InitAnimation to a target, then runs the callback and
 * returns the object to ResourcePool.
 */
using System;
using UnityEngine;

public enum FlyCoinType
{
	Normal,
}

/// <summary>
/// 飞金币参数
/// </summary>
public struct FlyCoinsAniStruct
{
	public int Num;
	public Vector3 EndPos;
	public FlyCoinType Type;
	public Action CallBack;

	public FlyCoinsAniStruct (int num, Vector3 endPos, FlyCoinType type, Action callback)
	{
		Num = num;
		EndPos = endPos;
		Type = type;
		CallBack = callback;
	}
}

/// <summary>
/// 飞金币：Num 个金币依次从当前位置飞到终点，最后一个到达后回调并回收
/// </summary>
public class FlyCoins : MonoBehaviour
{
	const float FLY_TIME = 0.5f;
	const float INTERVAL = 0.05f;

	FlyCoinsAniStruct m_Data;
	Vector3 m_From;
	float m_Timer;
	bool m_Flying;

	public void InitAnimation (FlyCoinsAniStruct data)
	{
		m_Data = data;
		m_From = transform.position;
		m_Timer = 0;
		m_Flying = true;
	}

	void Update ()
	{
		if (!m_Flying)
			return;
		m_Timer += Time.deltaTime;
		// The total duration grows with Num; Num 5 gives 0.5 + 4 × 0.05 = 0.7 seconds.
		float flyTime = FLY_TIME + (m_Data.Num - 1) * INTERVAL;
		// Lerp clamps its factor, so the coin reaches the end at 0.5 seconds and stays there until
		// the total duration has passed.
		transform.position = Vector3.Lerp (m_From, m_Data.EndPos, m_Timer / FLY_TIME);
		if (m_Timer < flyTime)
			return;
		m_Flying = false;
		m_Data.CallBack?.Invoke ();
		// The object is pushed under GlobalResPath.FlyCoinPath, so it must have been popped from
		// that path.
		ResourcePool.Instance.Push (GlobalResPath.FlyCoinPath, gameObject, 0f);
	}
}
