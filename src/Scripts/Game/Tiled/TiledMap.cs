/*
 * Holds the 10x10 grid of Tiled cells under a root transform, builds blockers from LevelData, and
 * maps world positions to cells. It also answers board queries: whether any match remains, how
 * many blockers are left, and which colour is most common. Init must set the level data before
 * Create runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 棋盘：COL 列 ROW 行的格子，格子下标 = Row * COL + Col
/// </summary>
public class TiledMap
{
	public const int COL = 10;
	public const int ROW = 10;
	public const float SIZE = 1f;

	Tiled[] m_TiledArray = new Tiled[COL * ROW];
	LevelData m_LevelData;
	Transform m_Root;
	Dictionary<int, int> m_ColorCounts = new Dictionary<int, int> ();

	public Tiled[] TiledArray { get { return m_TiledArray; } }
	public Transform Root { get { return m_Root; } }

	public TiledMap ()
	{
		m_Root = new GameObject ("TiledMap").transform;
		for (int i = 0; i < m_TiledArray.Length; i++) {
			// Index i gives row i / COL and column i % COL, so index 23 is row 2, column 3.
			m_TiledArray [i] = new Tiled (this, i / COL, i % COL);
		}
	}

	public void Init (LevelData data)
	{
		m_LevelData = data;
	}

	/// <summary>
	/// 按关卡布局生成方块
	/// </summary>
	public void Create ()
	{
		for (int row = 0; row < ROW; row++) {
			// Rows are stored top to bottom but row 0 is the bottom, so row 0 reads the last
			// string.
			string line = m_LevelData.Rows [ROW - 1 - row];
			for (int col = 0; col < COL; col++) {
				// '0' gives 0 and is skipped; '1' to '9' give IDs 1 to 9.
				int id = line [col] - '0';
				if (id > 0) {
					BlockerManager.Instance.Build (id, GetTiled (row, col));
				}
			}
		}
	}

	/// <summary>
	/// 清空棋盘
	/// </summary>
	public void OnDestroy ()
	{
		for (int i = 0; i < m_TiledArray.Length; i++) {
			m_TiledArray [i].Blocker?.Destroy ();
		}
	}

	public Tiled GetTiled (int index)
	{
		// An index out of range returns null rather than throwing.
		return index >= 0 && index < m_TiledArray.Length ? m_TiledArray [index] : null;
	}

	public Tiled GetTiled (int row, int col)
	{
		if (row < 0 || row >= ROW || col < 0 || col >= COL)
			return null;
		return m_TiledArray [row * COL + col];
	}

	/// <summary>
	/// 世界坐标所在的格子
	/// </summary>
	public Tiled GetTiled (Vector3 worldPos)
	{
		Vector3 local = worldPos - m_Root.position;
		// The grid is centred on the root: a local offset of (4.5, -4.5) maps to row 0, column 9,
		// and positions off the board return null.
		return GetTiled (Mathf.RoundToInt (local.y / SIZE + (ROW - 1) * 0.5f), Mathf.RoundToInt (local.x / SIZE + (COL - 1) * 0.5f));
	}

	/// <summary>
	/// 找一个还能消除的格子（有相同 ID 的相邻方块），返回下标，没有返回 -1
	/// </summary>
	public int CheckEnd ()
	{
		for (int i = 0; i < m_TiledArray.Length; i++) {
			Blocker blocker = m_TiledArray [i].Blocker;
			if (blocker == null || !blocker.IsBaseBlocker ())
				continue;
			// Checking only the right and top neighbours still sees every adjacent pair once, from
			// its left or lower member; the neighbour is compared by ID only.
			if (IsSame (blocker, m_TiledArray [i].GetNeighborRight ()) || IsSame (blocker, m_TiledArray [i].GetNeighborTop ()))
				return i;
		}
		return -1;
	}

	bool IsSame (Blocker blocker, Tiled other)
	{
		return other != null && other.Blocker != null && other.Blocker.ID == blocker.ID;
	}

	/// <summary>
	/// 剩余方块数
	/// </summary>
	public int GetLastBlockerNum ()
	{
		int num = 0;
		for (int i = 0; i < m_TiledArray.Length; i++) {
			if (m_TiledArray [i].Blocker != null)
				num++;
		}
		return num;
	}

	/// <summary>
	/// 数量最多的颜色的所有基础方块
	/// </summary>
	public void GetMostColorBlockers (List<Blocker> blockers)
	{
		blockers.Clear ();
		m_ColorCounts.Clear ();
		int mostId = -1;
		for (int i = 0; i < m_TiledArray.Length; i++) {
			Blocker blocker = m_TiledArray [i].Blocker;
			if (blocker == null || !blocker.IsBaseBlocker ())
				continue;
			int count;
			m_ColorCounts.TryGetValue (blocker.ID, out count);
			m_ColorCounts [blocker.ID] = ++count;
			// Ties go to the smaller ID, so if IDs 2 and 5 are both seen three times, 2 wins. With
			// no base blocker on the board, mostId stays -1 and nothing is added.
			if (mostId == -1 || count > m_ColorCounts [mostId] || (count == m_ColorCounts [mostId] && blocker.ID < mostId))
				mostId = blocker.ID;
		}
		for (int i = 0; i < m_TiledArray.Length; i++) {
			Blocker blocker = m_TiledArray [i].Blocker;
			if (blocker != null && blocker.IsBaseBlocker () && blocker.ID == mostId)
				blockers.Add (blocker);
		}
	}

	/// <summary>
	/// 棋盘顶部中间在 rect 下的界面坐标
	/// </summary>
	public Vector2 GetTiledTopUIPos (RectTransform rect)
	{
		// Takes a point half the board height above the root's centre and converts it through
		// Utils.Get2DRectPos.
		return Utils.Get2DRectPos (rect, m_Root.position + new Vector3 (0, ROW * SIZE * 0.5f, 0));
	}
}
