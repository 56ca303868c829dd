/*
 * Moves one tile's blocker across the board a tile at a time. Start hands the blocker to the
 * destination tile at once, then each Tick slides its drawn position toward that tile and, on
 * arrival, chains to the next tile. Normal falling continues down NextTiled while the next tile is
 * empty; in column-move mode it moves left for a set number of steps instead.
 */
using UnityEngine;
using BELVEVEXBase;

public class FallingAnimation
{
	const float SPEED = 20f;
    Tiled m_StartTiled;
    Tiled m_DestTiled;

    bool m_Falling;
    bool m_IsMoveCol;
    int m_MoveTimes;

    Vector3 m_Dir;

    public void Start (Tiled start, Tiled dest, bool moveCol, int moveTimes)
    {
    	m_Falling = true;
    	m_IsMoveCol = moveCol;
    	m_MoveTimes = moveTimes;
		m_StartTiled = start;
		m_DestTiled = dest;
		// Ownership moves before any motion, so the board already sees the destination as occupied
		// while the blocker is still drawn at the start.
		m_DestTiled.Blocker = m_StartTiled.Blocker;
		m_DestTiled.Blocker.SelfTiled = m_DestTiled;
		m_StartTiled.Blocker = null;
		m_Dir = (m_DestTiled.LocalPosition - m_StartTiled.LocalPosition).normalized;
    }

	public void Tick ()
	{
		if (!m_Falling)
			return;

		if (m_DestTiled.Blocker == null) {
			m_Falling = false;
			return;
		}

		Vector3 start = m_DestTiled.Blocker.LocalPosition;
		float dis = Vector2.Distance(start, m_DestTiled.LocalPosition);
		if (!dis.IsZero ()) {
			float speed = SPEED * Time.deltaTime;
			Vector3 newPos = start + m_Dir * speed;
			if (speed >= dis) {
				newPos = m_DestTiled.LocalPosition;
			}
			m_DestTiled.Blocker.LocalPosition = newPos;
		} else {
			m_DestTiled.Blocker.LocalPosition = m_DestTiled.LocalPosition;
		}

		dis = Vector2.Distance(m_DestTiled.Blocker.LocalPosition, m_DestTiled.LocalPosition);
		if (dis.IsZero ()) {
		    TryFallingNext ();
		}
	}

    void TryFallingNext ()
    {
		Tiled next = m_DestTiled.NextTiled;
    	// In column mode the step count, not emptiness, ends the move: moveTimes 2 gives two tile
    	// moves in total, since the count drops to 1 after the first and to 0 after the second.
    	if (m_IsMoveCol) {
    		m_MoveTimes--;
    		if (m_MoveTimes <= 0) {
				m_Falling = false;
    			return;
    		}
    		next = m_DestTiled.GetNeighborLeft ();
    	} else if (next == null || next.Blocker != null) {
            m_Falling = false;
            return;
        }

        Start(m_DestTiled, next, m_IsMoveCol, m_MoveTimes);
    }

	public bool IsFinish ()
	{
		return !m_Falling;
	}
}
