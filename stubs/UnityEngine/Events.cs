// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

[Serializable]
public class UnityEvent
{
    private readonly List<UnityAction> m_listeners = new();

    public void AddListener(UnityAction call) => m_listeners.Add(call);
    public void RemoveListener(UnityAction call) => m_listeners.Remove(call);

    /// <summary>
    /// Calls only AddListener listeners; Unity's Invoke also calls persistent ones set in the
    /// Inspector.
    /// </summary>
    public void Invoke()
    {
        foreach (UnityAction call in m_listeners.ToArray())
            call();
    }
}
