/*
 * Drives the falling phase after blockers are cleared. Cleared tiles are collected through
 * AddTiledCache, OnStart turns their columns into falling animations, and Tick advances those
 * animations until all have landed. After that, and only once, columns are shifted left over any
 * empty columns, and when those moves finish the FSFalling state is told to finish. Tick must be
 * called each frame while the state runs.
 */
using System.Collections.Generic;

/// <summary>
/// 消除后的下落：先把空格上方的方块落下，再把右边的列移到空列上
/// </summary>
public class FallingManager
{
	static FallingManager m_Instance;
	public static FallingManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FallingManager();
			}
			return m_Instance;
		}
	}

	FSFalling m_State;
	/// <summary>
	/// False during the vertical drop and true once MoveCols has been issued.
	/// </summary>
	bool m_IsMoveCol;
	List<FallingAnimation> m_Fallings = new List<FallingAnimation> ();
	/// <summary>
	/// 被清空的格子
	/// </summary>
	List<Tiled> m_TiledCache = new List<Tiled> ();
	List<int> m_Cols = new List<int> ();

	public void AddTiledCache (Tiled tiled)
	{
		m_TiledCache.Add (tiled);
	}

	public void RemoveTiledCache (Tiled tiled)
	{
		m_TiledCache.Remove (tiled);
	}

	public void OnStart (FSFalling state)
	{
		m_State = state;
		m_IsMoveCol = false;
		m_Cols.Clear ();
		// Only distinct columns are kept, so several cleared tiles in one column lead to a single
		// FallCol call.
		for (int i = 0; i < m_TiledCache.Count; i++) {
			if (!m_Cols.Contains (m_TiledCache [i].Col))
				m_Cols.Add (m_TiledCache [i].Col);
		}
		m_TiledCache.Clear ();
		for (int i = 0; i < m_Cols.Count; i++) {
			FallCol (m_Cols [i]);
		}
		// Ticking at once lets a start with nothing to drop go straight on to the column shift,
		// and it may finish within this call.
		Tick ();
	}

	/// <summary>
	/// 一列中的方块落到最下面的空格上
	/// </summary>
	void FallCol (int col)
	{
		TiledMap map = LevelManager.Instance.Map;
		Tiled empty = null;
		// Row 0 is the bottom. For example, with row 0 empty, row 1 filled, row 2 empty and row 3
		// filled, row 1 drops to row 0 and row 3 drops to row 1.
		for (int row = 0; row < TiledMap.ROW; row++) {
			Tiled tiled = map.GetTiled (row, col);
			if (tiled.Blocker == null) {
				if (empty == null)
					empty = tiled;
			} else if (empty != null) {
				StartFalling (tiled, empty, false, 0);
				empty = empty.GetNeighborTop ();
			}
		}
	}

	/// <summary>
	/// 空列右边的列向左移动空列数
	/// </summary>
	void MoveCols ()
	{
		TiledMap map = LevelManager.Instance.Map;
		int emptyCols = 0;
		for (int col = 0; col < TiledMap.COL; col++) {
			// After the drop, a column with nothing in its bottom row is empty.
			if (map.GetTiled (0, col).Blocker == null) {
				emptyCols++;
				continue;
			}
			// Each blocker to the right of k empty columns moves k columns; for example, with
			// columns 2 and 4 empty, column 3 moves one column and columns 5 onward move two.
			for (int row = 0; emptyCols > 0 && row < TiledMap.ROW; row++) {
				Tiled tiled = map.GetTiled (row, col);
				if (tiled.Blocker != null)
					StartFalling (tiled, tiled.GetNeighborLeft (), true, emptyCols);
			}
		}
	}

	void StartFalling (Tiled start, Tiled dest, bool moveCol, int moveTimes)
	{
		FallingAnimation falling = new FallingAnimation ();
		falling.Start (start, dest, moveCol, moveTimes);
		m_Fallings.Add (falling);
	}

	/// <summary>
	/// 按生成顺序（下面的、左边的先动）推进下落，全部落地后结束下落状态
	/// </summary>
	public void Tick ()
	{
		if (m_State == null)
			return;
		bool finish = true;
		for (int i = 0; i < m_Fallings.Count; i++) {
			m_Fallings [i].Tick ();
			finish &= m_Fallings [i].IsFinish ();
		}
		if (!finish)
			return;
		m_Fallings.Clear ();
		if (!m_IsMoveCol) {
			m_IsMoveCol = true;
			MoveCols ();
			if (m_Fallings.Count > 0)
				return;
		}
		// m_State is cleared before Finish, so any Tick from this point on returns early.
		FSFalling state = m_State;
		m_State = null;
		state.Finish ();
	}
}
