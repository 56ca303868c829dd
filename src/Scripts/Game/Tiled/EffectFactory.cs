/*
 * Recycles effect objects in one stack per blocker type and creates a new one, chosen by type,
 * only when that stack is empty.
 */
using System.Collections.Generic;

/// <summary>
/// 特效对象池，每种特效一个池
/// </summary>
public class EffectFactory
{
	static EffectFactory m_Instance;
	public static EffectFactory Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new EffectFactory();
			}
			return m_Instance;
		}
	}

	Dictionary<ENBlockerType, Stack<EffectBase>> m_Pools = new Dictionary<ENBlockerType, Stack<EffectBase>> ();

	public EffectBase PopEffect (ENBlockerType type)
	{
		Stack<EffectBase> pool;
		if (m_Pools.TryGetValue (type, out pool) && pool.Count > 0)
			return pool.Pop ();
		switch (type) {
		case ENBlockerType.enArea:
			return new EffectArea ();
		case ENBlockerType.enSameColor:
			return new EffectSameColor ();
		// Any type other than enArea or enSameColor, enSquare included, gets an EffectSquare.
		default:
			return new EffectSquare ();
		}
	}

	public void PushEffect (EffectBase effect, ENBlockerType type)
	{
		Stack<EffectBase> pool;
		if (!m_Pools.TryGetValue (type, out pool)) {
			pool = new Stack<EffectBase> ();
			m_Pools.Add (type, pool);
		}
		// The effect is filed under the given type without checking its class, so callers must
		// pass the type it was popped with.
		pool.Push (effect);
	}
}
