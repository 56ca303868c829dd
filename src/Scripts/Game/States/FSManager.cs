/*
 * Singleton that owns one instance of each elimination-flow state and moves between them.
 * CheckNextState is called when a state ends and picks the next state from the current state's
 * type. Init must run before Start, because Start looks states up in the dictionary that Init
 * fills.
 */
using System.Collections.Generic;

/// <summary>
/// 消除流程状态机：DestroyBlockers -> Falling -> CheckEnd（等待点击）或 GameEnd
/// </summary>
public class FSManager
{
	static FSManager m_Instance;
	public static FSManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FSManager();
			}
			return m_Instance;
		}
	}

	Dictionary<FSStateType, FSBase> m_States = new Dictionary<FSStateType, FSBase> ();
	FSBase m_CurState;

	/// <summary>
	/// 棋盘静止，可以点击
	/// </summary>
	public bool IsIdle
	{
		// Having no state at all counts as idle, and so does sitting in FSCheckEnd.
		get { return m_CurState == null || m_CurState.StateType == FSStateType.FSCheckEnd; }
	}

	public void Init ()
	{
		m_CurState = null;
		// A repeated Init call only clears the current state; the states are built once and
		// reused.
		if (m_States.Count > 0)
			return;
		FSBase[] states = { new FSDestroyBlockers (), new FSFalling (), new FSCheckEnd (), new FSGameEnd () };
		for (int i = 0; i < states.Length; i++) {
			m_States.Add (states [i].StateType, states [i]);
		}
	}

	public void Start (FSStateType type)
	{
		m_CurState = m_States [type];
		// Reset runs before Start so that a reused state object starts clean.
		m_CurState.Reset ();
		m_CurState.Start ();
	}

	public void CheckNextState ()
	{
		// Requires a current state; on null this throws.
		switch (m_CurState.StateType) {
		case FSStateType.FSDestroyBlockers:
			Start (FSStateType.FSFalling);
			break;
		case FSStateType.FSFalling:
			// A result of -1 from CheckEnd means no matchable pair is left, so the game ends.
			Start (LevelManager.Instance.Map.CheckEnd () == -1 ? FSStateType.FSGameEnd : FSStateType.FSCheckEnd);
			break;
		default:
			// After FSCheckEnd or FSGameEnd the flow moves to no state, which IsIdle reports as
			// idle.
			m_CurState = null;
			break;
		}
	}
}
