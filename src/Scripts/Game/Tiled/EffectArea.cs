using System;
using UnityEngine;

/// <summary>
/// 炸弹：炸掉周围 CrushInfo 格内的方块
/// </summary>
public class EffectArea : EffectBase
{
	const float BANG_TIME = 0.3f;

	float m_Timer;
	bool m_IsFinish;

	override public void Reset (Tiled orgin, Action callback)
	{
		base.Reset (orgin, callback);
		m_Timer = 0;
		m_IsFinish = false;
		m_EffectType = ENBlockerType.enArea;
	}

	override public void OnStart ()
	{
		base.OnStart ();
		int reach = LevelManager.Instance.ComposeDatas [(int)m_EffectType].CrushInfo;
		TiledMap map = LevelManager.Instance.Map;
		for (int row = m_Orgin.Row - reach; row <= m_Orgin.Row + reach; row++) {
			for (int col = m_Orgin.Col - reach; col <= m_Orgin.Col + reach; col++) {
				Tiled tiled = map.GetTiled (row, col);
				if (tiled == null || tiled.Blocker == null || tiled.Blocker.IsMarkDestroy)
					continue;
				if (tiled == m_Orgin)
					m_IsRecordSelf = true;
				else
					LevelManager.Instance.DestroyBaseTileds.Add (tiled);
				m_Blockers.Add (tiled.Blocker);
				SetAttachmentType (tiled);
				tiled.Blocker.MarkDestroy (m_EffectType);
				if (!LevelManager.Instance.DestroyCols.Contains (col))
					LevelManager.Instance.DestroyCols.Add (col);
			}
		}
		SetDestroyInfo ();
	}

	public override void Tick ()
	{
		if (m_IsFinish)
			return;
		m_Timer += Time.deltaTime;
		if (m_Timer < BANG_TIME)
			return;
		m_IsFinish = true;
		for (int i = 0; i < m_Blockers.Count; i++) {
			m_Blockers [i].Destroy ();
		}
		if (m_CallBack != null)
			m_CallBack ();
	}

	public override bool IsFinish ()
	{
		return m_IsFinish;
	}
}
