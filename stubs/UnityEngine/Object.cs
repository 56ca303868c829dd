// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class Object
{
    internal const BindingFlags k_Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal bool m_destroyed;
    internal bool m_destroying;

    public virtual string name { get; set; } = "";

    // Immediate here (Unity waits for the end of the frame).
    public static void Destroy(Object obj)
    {
        if (obj == null || obj.m_destroying)
            return;
        if (obj is Transform)
        {
            Debug.LogError("A Transform cannot be destroyed; destroy its GameObject.");
            return;
        }
        obj.m_destroying = true;
        (obj as GameObject)?.DestroyTree();
        (obj as Component)?.DestroyComponent();
        obj.m_destroyed = true;
    }

    public static T Instantiate<T>(T original) where T : Object
    {
        GameObject asset = original as GameObject;
        // Unity's Instantiate clones any Object, such as scene objects or components; here
        // anything but a prefab returned by Resources.Load throws NotSupportedException.
        if (asset == null || asset.m_prefab == null)
            throw new NotSupportedException("This stand-in instantiates only prefabs loaded by Resources.Load.");
        return (T)(Object)asset.m_prefab.Instantiate(asset);
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        return GameObject.SceneObjects(true).SelectMany(go => go.m_components.Prepend<Object>(go)).OfType<T>().ToArray();
    }

    // Unity's "fake null": a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o is not null && !o.m_destroyed;
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
    /// <summary>
    /// Gives the name alone, while Unity's ToString adds the type in parentheses after the name.
    /// </summary>
    public override string ToString() => name;
}

public class GameObject : Object
{
    // Root objects of the one scene, in creation order.
    internal static readonly List<GameObject> s_roots = new();
    // Above 0 while a prefab instance is built: Awake/OnEnable wait until it is complete.
    internal static int s_deferLifecycle;

    internal readonly List<Component> m_components = new();
    internal Prefab m_prefab;
    internal bool m_activeSelf = true;
    internal bool m_inScene;
    private readonly RectTransform m_transform;

    public GameObject() : this("New Game Object", true)
    {
    }

    public GameObject(string name) : this(name, true)
    {
    }

    // A prefab asset is not in the scene.
    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        // Simplification: every transform is a RectTransform, so both
        // GetComponent<Transform>() and GetComponent<RectTransform>() return it.
        m_transform = (RectTransform)CreateComponent(typeof(RectTransform));
        m_inScene = inScene;
        if (inScene)
            s_roots.Add(this);
    }

    public Transform transform => m_transform;
    public GameObject gameObject => this;
    public bool activeSelf => m_activeSelf;

    public bool activeInHierarchy
    {
        get
        {
            Transform parent = m_transform.m_parent;
            return m_activeSelf && !m_destroyed && (parent is null ? m_inScene : parent.gameObject.activeInHierarchy);
        }
    }

    public void SetActive(bool value)
    {
        if (m_activeSelf == value)
            return;
        m_activeSelf = value;
        RefreshTree();
    }

    public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => m_components.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(!includeInactive).SelectMany(go => go.m_components).OfType<T>().ToArray();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type))
            return m_transform;
        Component component = CreateComponent(type);
        (component as MonoBehaviour)?.Refresh();
        return component;
    }

    /// <summary>
    /// Matches the whole name only, so a name containing '/' finds nothing unless an object bears
    /// that exact name, while Unity walks such a name as a path through the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => SceneObjects(true).Find(go => go.name == name);
    public void SendMessage(string methodName) => Send(methodName, null, false);
    public void SendMessage(string methodName, object value) => Send(methodName, value, true);

    private void Send(string methodName, object value, bool hasValue)
    {
        bool received = false;
        foreach (MonoBehaviour mb in m_components.OfType<MonoBehaviour>().ToArray())
        {
            // The most derived method of that name that takes the value, or else nothing.
            MethodInfo method = MonoBehaviour.Lineage(mb.GetType())
                .SelectMany(t => t.GetMethods(k_Declared).Where(m => m.Name == methodName).OrderBy(m => m.GetParameters().Length == 0))
                .FirstOrDefault(m => m.GetParameters().Length == 0 || hasValue && Accepts(m.GetParameters(), value));
            received |= method != null;
            method?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 1 ? new[] { value } : null, null);
        }
        if (!received)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    private static bool Accepts(ParameterInfo[] ps, object value)
    {
        Type p = ps.Length == 1 ? ps[0].ParameterType : null;
        return p != null && (value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value));
    }

    private Component CreateComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type, true);
        component.m_gameObject = this;
        m_components.Add(component);
        return component;
    }

    // Brings each MonoBehaviour on this object and below in line with its active state.
    internal void RefreshTree()
    {
        foreach (MonoBehaviour mb in Tree(false).SelectMany(go => go.m_components).OfType<MonoBehaviour>().ToArray())
            mb.Refresh();
    }

    // OnDisable on all, then OnDestroy on all, then all are marked destroyed.
    internal void DestroyTree()
    {
        List<GameObject> tree = Tree(false);
        List<Object> all = tree.Concat<Object>(tree.SelectMany(go => go.m_components)).ToList();
        all.ForEach(o => o.m_destroying = true);
        List<MonoBehaviour> behaviours = all.OfType<MonoBehaviour>().ToList();
        behaviours.ForEach(mb => mb.Disable());
        behaviours.ForEach(mb => mb.SendDestroy());
        all.ForEach(o => o.m_destroyed = true);
        m_transform.Detach();
    }

    // This object and its descendants, depth first; activeOnly skips inactive ones.
    internal List<GameObject> Tree(bool activeOnly) => !activeOnly || activeInHierarchy ? Walk(activeOnly).ToList() : new List<GameObject>();

    internal static List<GameObject> SceneObjects(bool activeOnly) => s_roots.SelectMany(root => root.Tree(activeOnly)).ToList();

    private IEnumerable<GameObject> Walk(bool activeOnly)
    {
        return m_transform.m_children.Where(c => !activeOnly || c.gameObject.m_activeSelf).SelectMany(c => c.gameObject.Walk(activeOnly)).Prepend(this);
    }
}

public class Component : Object
{
    internal GameObject m_gameObject;

    public GameObject gameObject => m_gameObject;
    public Transform transform => m_gameObject?.transform;

    public override string name
    {
        get => m_gameObject?.name;
        set => m_gameObject.name = value;
    }

    public T GetComponent<T>() => m_gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

    internal void DestroyComponent()
    {
        (this as MonoBehaviour)?.Disable();
        (this as MonoBehaviour)?.SendDestroy();
        m_gameObject?.m_components.Remove(this);
    }
}

public class Behaviour : Component
{
    private bool m_enabled = true;

    public bool enabled
    {
        get => m_enabled;
        set
        {
            m_enabled = value;
            (this as MonoBehaviour)?.Refresh();
        }
    }

    public bool isActiveAndEnabled => m_enabled && gameObject && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal enum Message
    {
        Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy
    }

    private static readonly Dictionary<Type, MethodInfo[]> s_messages = new();
    private bool m_awoken;
    private bool m_started;
    // OnEnable has run, and OnDisable has not run since.
    private bool m_live;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!m_destroyed && gameObject.activeInHierarchy)
            return Coroutine.Start(this, routine);
        Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
        return null;
    }

    public void StopAllCoroutines() => Coroutine.StopAll(this);

    internal bool IsLive => m_live && !m_destroyed;

    // Runs Awake, OnEnable or OnDisable as the object's and the component's state now asks.
    internal void Refresh()
    {
        if (m_destroyed || m_destroying || GameObject.s_deferLifecycle > 0)
            return;
        if (!m_awoken && gameObject.activeInHierarchy)
        {
            m_awoken = true;
            Send(Message.Awake);
        }
        bool live = m_awoken && enabled && gameObject.activeInHierarchy;
        if (live != m_live)
        {
            m_live = live;
            Send(live ? Message.OnEnable : Message.OnDisable);
        }
        if (!gameObject.activeInHierarchy)
            StopAllCoroutines();
    }

    internal void RunStart()
    {
        if (!IsLive || m_started)
            return;
        m_started = true;
        Send(Message.Start);
    }

    // FixedUpdate or Update, for live components that have started.
    internal void Run(Message message)
    {
        if (IsLive && m_started)
            Send(message);
    }

    internal void Disable()
    {
        StopAllCoroutines();
        if (m_live)
        {
            m_live = false;
            Send(Message.OnDisable);
        }
    }

    internal void SendDestroy()
    {
        if (m_awoken)
            Send(Message.OnDestroy);
    }

    private void Send(Message message)
    {
        Type type = GetType();
        if (!s_messages.TryGetValue(type, out MethodInfo[] methods))
        {
            // The most derived parameterless method of each name, at any access level.
            methods = Enum.GetNames<Message>()
                .Select(n => Lineage(type).Select(t => t.GetMethod(n, k_Declared, null, Type.EmptyTypes, null)).FirstOrDefault(m => m != null))
                .ToArray();
            s_messages[type] = methods;
        }
        methods[(int)message]?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    // The type and its bases below MonoBehaviour, most derived first.
    internal static IEnumerable<Type> Lineage(Type type)
    {
        for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            yield return t;
    }
}
