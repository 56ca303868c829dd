/*
 * Counts idle play time, and after every 5 seconds without a move it asks the map for a matchable
 * tile. It then collects that tile's matching group through LevelManager.CheckSameTiled and plays
 * the tips animation on each tile in the group. Start enables the timer, and Stop, called on a
 * tap, ends the animation and restarts the count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 棋盘静止一段时间后，让一组可消除的方块播放提示动画
/// </summary>
public class MatchTipsManager
{
	const float TIPS_TIME = 5f;

	static MatchTipsManager m_Instance;
	public static MatchTipsManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new MatchTipsManager();
			}
			return m_Instance;
		}
	}

	bool m_Switch;
	float m_Timer;
	List<Tiled> m_Tileds = new List<Tiled> ();
	List<int> m_Cols = new List<int> ();

	public void Start ()
	{
		m_Switch = true;
		m_Timer = 0;
	}

	/// <summary>
	/// 点击后停掉提示并重新计时
	/// </summary>
	public void Stop ()
	{
		m_Timer = 0;
		for (int i = 0; i < m_Tileds.Count; i++) {
			// A tile may have lost its blocker since the tips began, hence the null check.
			m_Tileds [i].Blocker?.Anim.Stop ();
		}
		m_Tileds.Clear ();
	}

	public void Tick ()
	{
		// Time only accrues during enPlay while the board is idle.
		if (!m_Switch || LevelManager.Instance.PlayState != ENPlayState.enPlay || !FSManager.Instance.IsIdle)
			return;
		m_Timer += Time.deltaTime;
		if (m_Timer < TIPS_TIME)
			return;
		// The timer is reset before the search, so when no match is found the next try comes 5
		// seconds later.
		m_Timer = 0;
		TiledMap map = LevelManager.Instance.Map;
		int index = map.CheckEnd ();
		if (index == -1)
			return;
		m_Tileds.Clear ();
		m_Cols.Clear ();
		LevelManager.Instance.CheckSameTiled (map.GetTiled (index), m_Tileds, m_Cols);
		for (int i = 0; i < m_Tileds.Count; i++) {
			m_Tileds [i].Blocker.PlayAnimation (ENBlockerAnima.enTips);
		}
	}
}
