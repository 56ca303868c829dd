/*
 * Keeps pooled GameObjects in one stack per resource path and hands them back out before it loads
 * a prefab from Resources. Pop and Push must be called with the same path string, because that
 * string is both the pool key and the Resources path. Push with a positive delay runs a coroutine
 * on AppFacade.Instance, which later calls Push again with zero delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按 GlobalResPath 的预制体路径缓存物体
/// </summary>
public class ResourcePool
{
    private static ResourcePool m_Instance;
    public static ResourcePool Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ResourcePool();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Keyed by the exact path string and created lazily in Push; Pop never creates an entry.
    /// </summary>
    private Dictionary<string, Stack<GameObject>> m_Pools = new Dictionary<string, Stack<GameObject>>();

    /// <summary>
    /// 取出一个物体，池里没有就实例化预制体
    /// </summary>
    public GameObject Pop(string path)
    {
        Stack<GameObject> pool;
        if (m_Pools.TryGetValue(path, out pool) && pool.Count > 0)
        {
            // An object taken from the stack is still inactive from Push, so the caller must
            // activate it. A freshly instantiated object keeps the prefab's active state.
            return pool.Pop();
        }
        return Object.Instantiate(Resources.Load<GameObject>(path));
    }

    /// <summary>
    /// 延迟 delay 秒后放回池中
    /// </summary>
    public void Push(string path, GameObject obj, float delay)
    {
        if (delay > 0)
        {
            AppFacade.Instance.StartCoroutine(DelayPush(path, obj, delay));
            return;
        }
        obj.SetActive(false);
        Stack<GameObject> pool;
        if (!m_Pools.TryGetValue(path, out pool))
        {
            pool = new Stack<GameObject>();
            m_Pools.Add(path, pool);
        }
        pool.Push(obj);
    }

    private IEnumerator DelayPush(string path, GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        Push(path, obj, 0f);
    }
}
