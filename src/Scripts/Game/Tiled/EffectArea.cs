/*
 * The bomb effect. OnStart marks every unmarked blocker in a square around the origin whose side
 * is 2×reach+1. For example, reach 1 at row 4, col 4 covers rows 3 to 5 and cols 3 to 5, so up to
 * 9 tiles. It records the affected tiles and columns in LevelManager's lists and, for each effect
 * blocker it catches, starts a chained effect. Tick waits BANG_TIME, destroys the marked blockers,
 * and finishes only once every chain has finished. It then removes the chains, returns them to
 * EffectFactory and invokes the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 炸弹：炸掉周围 CrushInfo 格内的方块
/// </summary>
public class EffectArea : EffectBase
{
	const float BANG_TIME = 0.3f;

	float m_Timer;
	bool m_IsFinish;
	/// <summary>
	/// 炸到的特效方块各自启动的特效
	/// </summary>
	List<EffectBase> m_Chains = new List<EffectBase> ();

	override public void Reset (Tiled origin, Action callback)
	{
		base.Reset (origin, callback);
		m_Timer = 0;
		m_IsFinish = false;
		m_Chains.Clear ();
		m_EffectType = ENBlockerType.enArea;
	}

	override public void OnStart ()
	{
		base.OnStart ();
		// ComposeDatas is keyed by the enum value, so the bomb's reach comes from key 3.
		int reach = LevelManager.Instance.ComposeDatas [(int)m_EffectType].CrushInfo;
		TiledMap map = LevelManager.Instance.Map;
		for (int row = m_Origin.Row - reach; row <= m_Origin.Row + reach; row++) {
			for (int col = m_Origin.Col - reach; col <= m_Origin.Col + reach; col++) {
				Tiled tiled = map.GetTiled (row, col);
				// Skips tiles that are null or empty and blockers another effect has already
				// marked, so no blocker is collected or counted twice.
				if (tiled == null || tiled.Blocker == null || tiled.Blocker.IsMarkDestroy)
					continue;
				// The bomb's own tile goes through m_IsRecordSelf instead of DestroyEffectTileds,
				// and the bomb does not start a chain for itself.
				if (tiled == m_Origin)
					m_IsRecordSelf = true;
				else if (tiled.Blocker.IsEffectBlocker ()) {
					LevelManager.Instance.DestroyEffectTileds.Add (tiled);
					EffectBase chain = EffectFactory.Instance.PopEffect (tiled.Blocker.BlockerType);
					// A chain gets a null callback, because this effect polls it through IsFinish
					// instead.
					chain.Reset (tiled, null);
					m_Chains.Add (chain);
				} else
					LevelManager.Instance.DestroyBaseTileds.Add (tiled);
				m_Blockers.Add (tiled.Blocker);
				SetAttachmentType (tiled);
				tiled.Blocker.MarkDestroy (m_EffectType);
				// Each column is stored once, however many of its rows were hit.
				if (!LevelManager.Instance.DestroyCols.Contains (col))
					LevelManager.Instance.DestroyCols.Add (col);
			}
		}
		SetDestroyInfo ();
		// 范围内的方块都标记后，炸到的特效方块再生效
		for (int i = 0; i < m_Chains.Count; i++) {
			m_Chains [i].OnStart ();
			LevelManager.Instance.Effects.Add (m_Chains [i]);
		}
	}

	public override void Tick ()
	{
		if (m_IsFinish)
			return;
		m_Timer += Time.deltaTime;
		// At 60 frames per second, 0.3 s is about 18 frames before anything is removed.
		if (m_Timer < BANG_TIME)
			return;
		for (int i = 0; i < m_Blockers.Count; i++) {
			// 导弹方块启动时已自行销毁
			if (m_Blockers [i].SelfTiled != null)
				m_Blockers [i].Destroy ();
		}
		// Clearing the list makes the destruction happen only once. Later Ticks only re-check the
		// chains.
		m_Blockers.Clear ();
		for (int i = 0; i < m_Chains.Count; i++) {
			// Returns early while any chain is still running, so the callback waits for the
			// slowest chained effect.
			if (!m_Chains [i].IsFinish ())
				return;
		}
		m_IsFinish = true;
		for (int i = 0; i < m_Chains.Count; i++) {
			LevelManager.Instance.Effects.Remove (m_Chains [i]);
			EffectFactory.Instance.PushEffect (m_Chains [i], m_Chains [i].EffectType);
		}
		// Runs after the chains are returned, so the callback sees only this effect as still
		// active.
		if (m_CallBack != null)
			m_CallBack ();
	}

	public override bool IsFinish ()
	{
		return m_IsFinish;
	}
}
