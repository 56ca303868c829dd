/*
 * One board cell that knows its map, row and column. It works out its index and its position on
 * screen from the board size, and it finds its neighbours through the map's GetTiled.
 */
using UnityEngine;

/// <summary>
/// 棋盘上的一个格子，Row 0 在最下面
/// </summary>
public class Tiled
{
	TiledMap m_Map;
	int m_Row;
	int m_Col;

	public Tiled (TiledMap map, int row, int col)
	{
		m_Map = map;
		m_Row = row;
		m_Col = col;
	}

	public Blocker Blocker { get; set; }
	public int Row { get { return m_Row; } }
	public int Col { get { return m_Col; } }
	/// <summary>
	/// Row-major index, so row 0 holds indexes 0..COL-1, row 1 starts at COL, and each cell gets
	/// its own index while the column stays inside 0..COL-1.
	/// </summary>
	public int Guid { get { return m_Row * TiledMap.COL + m_Col; } }

	public Vector3 LocalPosition
	{
		// The board is centred on the map root: column 0 is at x = -(COL-1)/2 × SIZE and the last
		// column at +(COL-1)/2 × SIZE. Rows work the same way on y, with row 0 at the bottom.
		get { return new Vector3 ((m_Col - (TiledMap.COL - 1) * 0.5f) * TiledMap.SIZE, (m_Row - (TiledMap.ROW - 1) * 0.5f) * TiledMap.SIZE, 0); }
	}

	public Vector3 Position { get { return m_Map.Root.position + LocalPosition; } }

	/// <summary>
	/// 下落方向上的下一个格子
	/// </summary>
	public Tiled NextTiled { get { return GetNeighborBottom (); } }

	public Tiled GetNeighborLeft ()
	{
		return m_Map.GetTiled (m_Row, m_Col - 1);
	}

	public Tiled GetNeighborRight ()
	{
		return m_Map.GetTiled (m_Row, m_Col + 1);
	}

	public Tiled GetNeighborTop ()
	{
		return m_Map.GetTiled (m_Row + 1, m_Col);
	}

	public Tiled GetNeighborBottom ()
	{
		// Row 0 is the bottom, so row - 1 is the cell below. NextTiled uses this as the falling
		// direction.
		return m_Map.GetTiled (m_Row - 1, m_Col);
	}
}
