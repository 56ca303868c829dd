/*
 * Same-color crusher: on start it marks the tapped blocker and blockers of the most common color
 * for destruction, then draws a light line to each. Tick runs three phases: a start delay, a wait
 * until every line's callback has fired, and a final delay. After the last phase it destroys the
 * marked blockers, releases pooled objects and calls the callback given to Reset.
 */
using BELVEVEXBase;
using UnityEngine;
using System.Collections.Generic;
using System;

public class EffectSameColor : EffectBase
{
	private float m_PlayTime = 0.26f;
	private float m_DesTime = 0.25f;

	List<Blocker> m_Mosts = new List<Blocker> ();

	bool m_StartSwitch;
	bool m_PlaySwitch;
	bool m_FinishSwitch;
	bool m_IsFinish;

	float m_Timer;
	int m_Count;

	List<SameColorLightEffect> m_AllLineParticle = new List<SameColorLightEffect>();
	GameObject m_SameColorStart;

	override public void Reset (Tiled origin, Action callback)
	{
		base.Reset(origin, callback);
		m_StartSwitch = false;
		m_PlaySwitch = false;
		m_FinishSwitch = false;
		m_IsFinish = false;
		m_SameColorStart = null;
		m_Mosts.Clear ();
		m_AllLineParticle.Clear ();
		m_Count = 0;
		m_EffectType = ENBlockerType.enSameColor;
	}

	override public void OnStart ()
	{
		base.OnStart ();
		//销毁要爆炸的棋子
		CheckDestroyTileds(m_Origin, m_Blockers, LevelManager.Instance.DestroyCols);

		m_StartSwitch = true;
		m_Timer = 0;
		m_SameColorStart = ResourcePool.Instance.Pop(GlobalResPath.SameColorDestroy);
		m_SameColorStart.transform.position = m_Origin.Position;
		m_SameColorStart.SetActive(true);
		CreateEffect ();
		AudioManager.Instance.PlayLoopSound(ENSound.enSameColorCrusherStandby);
	}

	void CheckDestroyTileds (Tiled origin, List<Blocker> blockers, List<int> cols)
	{
		if(!origin.Blocker.IsMarkDestroy) {
			m_IsRecordSelf = true;
			blockers.Add (origin.Blocker);
			SetAttachmentType(origin);
			origin.Blocker.MarkDestroy (m_EffectType);
			if (!cols.Contains (origin.Col))
				cols.Add (origin.Col);
		}

		LevelManager.Instance.Map.GetMostColorBlockers(m_Mosts);
		// When enough blockers remain, only a share is kept; e.g. 20 candidates, SameCrushPer 0.5
		// and SameCrushMax 8 keep min(ceil(10), 8) = 8, removing 12 at random.
		if (LevelManager.Instance.Map.GetLastBlockerNum() >= LevelManager.Instance.SameCrushRange) {
			int num = Mathf.Min (Mathf.CeilToInt (m_Mosts.Count * LevelManager.Instance.SameCrushPer), LevelManager.Instance.SameCrushMax);
			num = m_Mosts.Count - num;
			for (int i = 0; i < num; i++) {
				int index = LevelManager.Instance.RandomRange (0, m_Mosts.Count);
				m_Mosts.RemoveAt (index);
			}
		}
		// Walks backward so RemoveAt drops already-marked blockers without skipping entries;
		// afterwards m_Mosts holds only blockers this effect marked.
		for (int i = m_Mosts.Count - 1; i >= 0; i--) { 
			if (!m_Mosts[i].IsMarkDestroy) {
				blockers.Add (m_Mosts[i]);
				LevelManager.Instance.DestroyBaseTileds.Add (m_Mosts[i].SelfTiled);
				SetAttachmentType(m_Mosts[i].SelfTiled);
				m_Mosts [i].MarkDestroy (m_EffectType);
				if (!cols.Contains (m_Mosts[i].SelfTiled.Col))
					cols.Add (m_Mosts[i].SelfTiled.Col);
			} else {
				m_Mosts.RemoveAt (i);
			}
		}
	}

	void CreateEffect ()
	{
		// m_Count starts at the line count and each line's arrival callback decrements it;
		// IsPlayEnd waits for zero. Lines launch in random order with a delay of 0.08 s per target
		// still queued, e.g. 3 targets get 0.16, 0.08 and 0 s.
		m_Count = m_Mosts.Count;
		while (m_Mosts.Count > 0) {
			int index = LevelManager.Instance.RandomRange (0, m_Mosts.Count);
			Blocker target = m_Mosts [index];
			m_Mosts.RemoveAt (index);

			string path = GlobalResPath.SameColorLine;
			GameObject obj = ResourcePool.Instance.Pop (path);
			SameColorLightEffect effect = obj.GetComponent<SameColorLightEffect> ();
			obj.transform.position = m_Origin.Position;
			obj.SetActive (true);
			m_AllLineParticle.Add(effect);
			effect.ShowEffects (m_Origin.Position, target.Position, target.SelfTiled ,m_Mosts.Count * 0.08f, path, (Tiled tiled) => {
				if(tiled.Blocker != null)
				{
					tiled.Blocker.PlaySameColorCrushShakeAnim();
				}
				m_Count--;
			});
		}
	}

	void DestroyBlockers ()
	{
		SetDestroyInfo();
		for (int i = 0; i < m_Blockers.Count; i++) { 
			GameObject bang = ResourcePool.Instance.Pop(GlobalResPath.SameColorClose);
			bang.transform.position = m_Blockers[i].Position;
			bang.SetActive(true);
			ResourcePool.Instance.Push(GlobalResPath.SameColorClose, bang, 1.2f);
			// Stops the standby loop started in OnStart; this runs once per blocker.
			AudioManager.Instance.StopLoopSound();
			m_Blockers[i].Destroy ();
		}
	}

	bool IsPlayEnd ()
	{
		return m_Count <= 0;
	}

	public override bool IsFinish ()
	{
		return m_IsFinish;
	}

	public override void Tick ()
	{
		if (m_StartSwitch) {
			// A phase switch returns without adding time, and the timer reset here is reused from
			// zero by the finish phase.
			if (m_Timer >= m_PlayTime) {
				m_Timer = 0;
				m_StartSwitch = false;
				m_PlaySwitch = true;
				return;
			}
			m_Timer += Time.deltaTime;
		} else if (m_PlaySwitch) {
			if (IsPlayEnd ()) {
				m_PlaySwitch = false;
				m_FinishSwitch = true;
				return;
			}
		} else if (m_FinishSwitch) {
			// m_IsFinish is set before teardown, and the callback runs last, after the blockers
			// are destroyed and the pooled objects are returned.
			if (m_Timer >= m_DesTime) {
				m_FinishSwitch = false;
				m_IsFinish = true;
				DestroyBlockers ();
				for (int i = 0; i < m_AllLineParticle.Count; i++) {
					m_AllLineParticle[i].DelayDestroyLine();
				}
				m_AllLineParticle.Clear ();
				if (m_SameColorStart != null) {
					ResourcePool.Instance.Push (GlobalResPath.SameColorDestroy, m_SameColorStart, 0f);
					m_SameColorStart = null;
				}
				AudioManager.Instance.PlayDestroySound (ENSound.enSameColorCrusherExplode);
				if (m_CallBack != null)
					m_CallBack ();
				return;
			}
			m_Timer += Time.deltaTime;
		}
	}
}
