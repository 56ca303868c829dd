/*
 * Base state for a sequence run by FSManager: each state keeps its type, and Finish asks the
 * manager to advance to the next state.
 */
using UnityEngine;

public class FSBase
{
    FSStateType m_StateType;
    public FSStateType StateType { get { return m_StateType; } }

    protected WaitForSeconds m_Interval = new WaitForSeconds(0.06f);

    public FSBase(FSStateType stateType)
    {
        this.m_StateType = stateType;
    }

    public virtual void Reset() { }
    public virtual void Start() { }

    public virtual void Finish()
    {
        FSManager.Instance.CheckNextState();
    }
}
