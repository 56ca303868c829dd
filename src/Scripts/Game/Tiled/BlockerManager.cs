/// <summary>
/// 生成方块
/// </summary>
public class BlockerManager
{
	/// <summary>
	/// Created on first access through Instance and kept for the rest of the run.
	/// </summary>
	static BlockerManager m_Instance;
	public static BlockerManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new BlockerManager();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// 在格子 at 上生成 ID 为 id 的方块，特效方块计入当前特效数量
	/// </summary>
	public Blocker Build (int id, Tiled at)
	{
		LevelManager level = LevelManager.Instance;
		int curIndex = 0;
		int lastBlockerNum = 0;
		// Only IDs above 100, the effect blockers, touch the counters, and Blocker.Destroy later
		// decrements them. Because of the pre-increment, the first 101 built in a level gets
		// curIndex 1 and the second gets 2.
		if (id > 100) {
			level.CurEffectCount++;
			if (id == 102)
				level.CurSameColorCount++;
			curIndex = ++level.CurComposeCounts [id];
			// The board count is read before Init places this blocker on the board, so the new
			// blocker is not part of the count.
			lastBlockerNum = level.Map.GetLastBlockerNum ();
		}
		Blocker blocker = ResourcePool.Instance.Pop (GlobalResPath.Blocker).GetComponent<Blocker> ();
		blocker.transform.SetParent (level.Map.Root, false);
		// Init sets at.Blocker to this blocker, and any blocker already on that tile loses its
		// link without being destroyed.
		blocker.Init (id, at, curIndex, lastBlockerNum);
		blocker.gameObject.SetActive (true);
		return blocker;
	}
}
