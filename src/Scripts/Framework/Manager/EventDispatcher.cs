/*
 * Keeps one multicast delegate per string key in a static dictionary, and every typed Add, Remove
 * and Notify overload goes through three private helpers. Listeners are combined onto the key's
 * delegate, removing the last one drops the key, and Notify casts the stored delegate to the exact
 * Action type it expects. Each key must therefore use one signature everywhere, and each
 * AddListener needs a RemoveListener with the same method, or the handler keeps firing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 按字符串键分发的类型化事件：同一个键只能挂同一种委托类型
/// </summary>
public static class EventDispatcher
{
    /// <summary>
    /// The dictionary is static and shared by every caller in the game.
    /// </summary>
    private static Dictionary<string, Delegate> m_Listeners = new Dictionary<string, Delegate>();

    /// <summary>
    /// 添加无参监听
    /// </summary>
    public static void AddListener(string key, Action handler)
    {
        Add(key, handler);
    }

    /// <summary>
    /// 添加一个参数的监听
    /// </summary>
    public static void AddListener<T>(string key, Action<T> handler)
    {
        Add(key, handler);
    }

    /// <summary>
    /// 添加两个参数的监听
    /// </summary>
    public static void AddListener<T1, T2>(string key, Action<T1, T2> handler)
    {
        Add(key, handler);
    }

    /// <summary>
    /// 移除无参监听
    /// </summary>
    public static void RemoveListener(string key, Action handler)
    {
        Remove(key, handler);
    }

    /// <summary>
    /// 移除一个参数的监听
    /// </summary>
    public static void RemoveListener<T>(string key, Action<T> handler)
    {
        Remove(key, handler);
    }

    /// <summary>
    /// 移除两个参数的监听
    /// </summary>
    public static void RemoveListener<T1, T2>(string key, Action<T1, T2> handler)
    {
        Remove(key, handler);
    }

    /// <summary>
    /// 派发无参事件，没有监听时什么也不做
    /// </summary>
    public static void Notify(string key)
    {
        Get<Action>(key)?.Invoke();
    }

    /// <summary>
    /// 派发一个参数的事件，监听者类型必须是 Action&lt;T&gt;
    /// </summary>
    public static void Notify<T>(string key, T arg)
    {
        Get<Action<T>>(key)?.Invoke(arg);
    }

    /// <summary>
    /// 派发两个参数的事件，监听者类型必须是 Action&lt;T1, T2&gt;
    /// </summary>
    public static void Notify<T1, T2>(string key, T1 arg1, T2 arg2)
    {
        Get<Action<T1, T2>>(key)?.Invoke(arg1, arg2);
    }

    /// <summary>
    /// 合并到该键已有的委托上；类型不同时 Delegate.Combine 抛出 ArgumentException
    /// </summary>
    private static void Add(string key, Delegate handler)
    {
        Delegate existing;
        // A missing key leaves existing null, and Delegate.Combine(null, handler) returns the
        // handler, so the first add needs no special case. Adding the same handler twice makes it
        // fire twice.
        m_Listeners.TryGetValue(key, out existing);
        m_Listeners[key] = Delegate.Combine(existing, handler);
    }

    /// <summary>
    /// 从该键的委托上移除；移除后为空则删除该键
    /// </summary>
    private static void Remove(string key, Delegate handler)
    {
        Delegate existing;
        // Removing from a key that has no listeners does nothing.
        if (!m_Listeners.TryGetValue(key, out existing))
        {
            return;
        }

        // Delegate.Remove takes out only the last matching occurrence, so a handler that was added
        // twice is still registered once.
        Delegate rest = Delegate.Remove(existing, handler);
        if (rest == null)
        {
            m_Listeners.Remove(key);
        }
        else
        {
            m_Listeners[key] = rest;
        }
    }

    /// <summary>
    /// 取该键的委托并强转为确切类型；类型不符抛出 InvalidCastException，没有监听返回 null
    /// </summary>
    private static TDelegate Get<TDelegate>(string key) where TDelegate : class
    {
        Delegate existing;
        if (m_Listeners.TryGetValue(key, out existing))
        {
            // Example: a key registered with Action<int> but notified through Notify<long> fails
            // at this cast.
            return (TDelegate)(object)existing;
        }
        return null;
    }
}
