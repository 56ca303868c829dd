/*
 * Square crusher: it marks the tapped blocker, destroys it at once, and picks up to a configured
 * number of unmarked base blockers as targets. For each target it launches a pooled flying object
 * and places a bang effect on the target tile. Each arrival callback destroys that target's
 * blocker. When all targets have arrived, the pooled objects are returned and the callback given
 * to Reset runs. With no targets it finishes inside OnStart.
 */
using BELVEVEXBase;
using UnityEngine;
using System.Collections.Generic;
using System;

public class EffectSquare : EffectBase
{
    List<Blocker> m_LastBlocker = new List<Blocker> ();
	List<Blocker> m_FlyBlocker = new List<Blocker> ();
	bool m_IsFinish;
	int m_Count;
	int m_LeftCount;

    List<SquareCrushBehaviour> m_SquareCrushList = new List<SquareCrushBehaviour>();
	List<GameObject> m_SquareArtRootList = new List<GameObject>();
    List<GameObject> m_TargetEffect_ObjList = new List<GameObject>();
	private bool m_PlayBangEffect = false;

	override public void Reset (Tiled origin, Action callback)
	{
		base.Reset(origin, callback);
		m_IsFinish = false;
		m_Count = 0;
		m_LeftCount = 0;
		m_PlayBangEffect = false;
		m_LastBlocker.Clear ();
		m_FlyBlocker.Clear ();
		m_EffectType = ENBlockerType.enSquare;
	}

	override public void OnStart ()
	{
		base.OnStart ();
		//销毁要爆炸的棋子
		CheckDestroyTileds(m_Origin, LevelManager.Instance.DestroyCols);
		//自身直接销毁
		m_Origin.Blocker.Destroy ();

		CreateEffect ();
		AudioManager.Instance.PlayDestroySound(ENSound.enSquareStart);
	}

	void CheckDestroyTileds (Tiled origin, List<int> cols)
	{
		if(!origin.Blocker.IsMarkDestroy) {
			m_IsRecordSelf = true;
			m_Blockers.Add (origin.Blocker);
			SetAttachmentType(origin);
			origin.Blocker.MarkDestroy (m_EffectType);
			if (!cols.Contains (origin.Col))
				cols.Add (origin.Col);
		}

		Tiled[] tiledArray = LevelManager.Instance.Map.TiledArray;
		for (int i = 0; i < tiledArray.Length; i++) {
			Tiled tiled = tiledArray[i];
			if (tiled != null && tiled.Blocker != null && !tiled.Blocker.IsMarkDestroy && tiled.Blocker.IsBaseBlocker()) {
				m_LastBlocker.Add (tiled.Blocker);
			}
		}
		int max = LevelManager.Instance.ComposeDatas [(int)m_EffectType].CrushInfo;
		// More candidates than CrushInfo means exactly CrushInfo random picks without repeats,
		// since each pick leaves m_LastBlocker; otherwise every candidate is taken.
		if (m_LastBlocker.Count > max) {
			for (int i = 0; i < max; i++) {
				int index = LevelManager.Instance.RandomRange (0, m_LastBlocker.Count);
				m_Blockers.Add (m_LastBlocker [index]);
				LevelManager.Instance.DestroyBaseTileds.Add (m_LastBlocker [index].SelfTiled);
				SetAttachmentType(m_LastBlocker [index].SelfTiled);
				m_LastBlocker [index].MarkDestroy (m_EffectType);
				if (!cols.Contains (m_LastBlocker [index].SelfTiled.Col))
					cols.Add (m_LastBlocker [index].SelfTiled.Col);
				m_FlyBlocker.Add (m_LastBlocker [index]);
				m_LastBlocker.RemoveAt (index);
			}
		} else {
			for (int i = 0; i < m_LastBlocker.Count; i++) { 
				m_Blockers.Add (m_LastBlocker [i]);
				LevelManager.Instance.DestroyBaseTileds.Add (m_LastBlocker [i].SelfTiled);
				SetAttachmentType(m_LastBlocker [i].SelfTiled);
				m_LastBlocker [i].MarkDestroy (m_EffectType);
				if (!cols.Contains (m_LastBlocker [i].SelfTiled.Col))
					cols.Add (m_LastBlocker [i].SelfTiled.Col);
				m_FlyBlocker.Add (m_LastBlocker [i]);
			}
		}
		SetDestroyInfo();
	}

	void CreateEffect ()
	{
		// m_Count is the number of flights still pending; OnArrivedTargetTiled decrements it.
		m_Count = m_FlyBlocker.Count;

		if (m_Count > 0) {
			for (int i = 0; i < m_FlyBlocker.Count; i++) {
				GameObject obj = ResourcePool.Instance.Pop (GlobalResPath.SquareArtRoot);
				obj.transform.position = m_Origin.Position;
				m_SquareArtRootList.Add(obj);
                SquareCrushBehaviour effect = obj.GetComponent<SquareCrushBehaviour>();
                m_SquareCrushList.Add(effect);
                OnSetFlyEffectData(m_SquareCrushList[i], m_FlyBlocker[i].SelfTiled, i);
				m_LeftCount += m_SquareCrushList [i].IsLeftCenter ? 1 : 0;
				// m_LeftCount counts flights whose behaviour reported IsLeftCenter after setup;
				// the flag is then forced true when that count is exactly 3, or at index 2 when
				// none so far were left, and false otherwise.
				if (m_LeftCount == 3 || (i == 2 && m_LeftCount == 0)) {
					m_SquareCrushList [i].IsLeftCenter = true;
				} else {
					m_SquareCrushList [i].IsLeftCenter = false;
				}
			}
		} else {
    		// With no targets the callback runs synchronously during OnStart, before OnStart plays
    		// its start sound.
    		m_IsFinish = true;
    		if (m_CallBack != null)
    			m_CallBack ();
		}
	}

    void OnSetFlyEffectData(SquareCrushBehaviour crush, Tiled targetTiled, int indexNumber)
    {
        crush.InitSquareData(targetTiled, OnArrivedTargetTiled, indexNumber, OnPlayBangEffectAction);
        crush.gameObject.SetActive(true);
        GameObject bangEffect_Go = ResourcePool.Instance.Pop(GlobalResPath.SquareBang);
        bangEffect_Go.SetActive(true);
        bangEffect_Go.transform.position = targetTiled.Position;
        bangEffect_Go.GetComponent<SquareBangBehaviour>().OnInitData(targetTiled.Guid);
        m_TargetEffect_ObjList.Add(bangEffect_Go);
    }

    void OnPlayBangEffectAction()
    {
		// Only the first flight to call this shows the bang at the origin; Reset clears the flag.
		if(!m_PlayBangEffect)
		{
			m_PlayBangEffect = true;
			GameObject bangNormal = ResourcePool.Instance.Pop(GlobalResPath.SquareNormalBang);
			bangNormal.SetActive(true);
			bangNormal.transform.position = m_Origin.Position;
			ResourcePool.Instance.Push(GlobalResPath.SquareNormalBang, bangNormal, 1f);
		}
    }

	virtual public void OnArrivedTargetTiled (int rockId)
	{
		for(int i = 0; i < m_FlyBlocker.Count; ++i)
        {
            // Arrivals match by tile Guid and remove at most one blocker; an unmatched id leaves
            // m_Count unchanged but still sends the event and plays the sound.
            if(m_FlyBlocker[i].SelfTiled.Guid == rockId)
            {
                m_Count--;
		        m_FlyBlocker[i].Destroy();
				m_FlyBlocker.RemoveAt(i);
				break;
            }
        }
		
		// Completion needs m_Count to reach exactly zero, so each target must arrive once.
		if (m_Count == 0)
		{
			OnAllArrived ();
		}
		EventDispatcher.Notify<int>(GlobalEventsName.Events_OnSquareBang, rockId);
		AudioManager.Instance.PlayDestroySound (ENSound.enSquareBang);
	}
	
	void OnAllArrived ()
	{
		m_IsFinish = true;

		// Flying roots go back with no delay and bang effects after 1 s; the lists are then
		// cleared so a reused instance starts empty.
		for(int i = 0; i < m_SquareArtRootList.Count; ++i)
		{
			ResourcePool.Instance.Push(GlobalResPath.SquareArtRoot, m_SquareArtRootList[i], 0f);
		}
        for (int i = 0; i < m_TargetEffect_ObjList.Count; ++i)
        {
            ResourcePool.Instance.Push(GlobalResPath.SquareBang, m_TargetEffect_ObjList[i], 1f);
        }

        m_TargetEffect_ObjList.Clear();
        m_SquareArtRootList.Clear();
        m_SquareCrushList.Clear();

		if (m_CallBack != null)
			m_CallBack ();
	}

	public override bool IsFinish ()
	{
		return m_IsFinish;
	}
}
