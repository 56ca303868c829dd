// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute
{
}

// No rotation or scale is applied: world position = parent's position + localPosition.
public class Transform : Component
{
    internal readonly List<Transform> m_children = new();
    internal Transform m_parent;

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 position
    {
        get => m_parent is null ? localPosition : m_parent.position + localPosition;
        set => localPosition = m_parent is null ? value : value - m_parent.position;
    }

    public Transform parent
    {
        get => m_parent;
        set => SetParent(value);
    }

    public int childCount => m_children.Count;
    public Transform GetChild(int index) => m_children[index];
    public void SetParent(Transform parent) => SetParent(parent, true);

    // A null parent makes the object a scene root again.
    public void SetParent(Transform parent, bool worldPositionStays)
    {
        if (ReferenceEquals(parent, m_parent) || m_destroyed)
            return;
        for (Transform t = parent; t is not null; t = t.m_parent)
        {
            if (t == this)
                throw new InvalidOperationException("Cannot make " + name + " a child of itself or of its own descendant.");
        }
        Vector3 world = position;
        Detach();
        m_parent = parent;
        if (parent is null)
        {
            gameObject.m_inScene = true;
            GameObject.s_roots.Add(gameObject);
        }
        else
            parent.m_children.Add(this);
        if (worldPositionStays)
            position = world;
        gameObject.RefreshTree();
    }

    // Direct child by name; "a/b" walks down.
    public Transform Find(string n)
    {
        Transform current = this;
        foreach (string part in n.Split('/'))
            current = current?.m_children.Find(child => child.name == part);
        return current;
    }

    internal void Detach()
    {
        GameObject.s_roots.Remove(gameObject);
        gameObject.m_inScene = false;
        m_parent?.m_children.Remove(this);
        m_parent = null;
    }
}

public class RectTransform : Transform
{
    // In this stand-in anchoredPosition is the x, y of localPosition.
    public Vector2 anchoredPosition
    {
        get => localPosition;
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }

    public Vector2 sizeDelta { get; set; }
    public Vector2 offsetMin { get; set; }
    public Vector2 offsetMax { get; set; }
}

public class Sprite : Object
{
}

public class AudioClip : Object
{
}

public class Texture : Object
{
    public int width { get; internal set; }
    public int height { get; internal set; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    private Texture2D()
    {
    }
}

public class TextAsset : Object
{
    public TextAsset(string text) => this.text = text;

    private TextAsset() : this("")
    {
    }

    public string text { get; }
}

public class SpriteRenderer : Component
{
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
    public string sortingLayerName { get; set; } = "Default";
    public int sortingOrder { get; set; }
}

public class Canvas : Behaviour
{
    public bool overrideSorting { get; set; }
    public int sortingOrder { get; set; }
}

public static class Screen
{
    /// <summary>
    /// Fixed at 1080 by 1920 here, unlike Unity, where Screen.width and Screen.height report the
    /// current window or display size in pixels.
    /// </summary>
    public static int width => 1080;
    public static int height => 1920;
}

// Orthographic; screen (0, 0) is the bottom left corner.
public class Camera : Behaviour
{
    /// <summary>
    /// Starts at 9.6, where a new Unity camera starts at 5; with the fixed 1920-pixel height, Scale
    /// is 2 * 9.6 / 1920 = 0.01 world units per pixel.
    /// </summary>
    public float orthographicSize { get; set; } = 9.6f;
    /// <summary>
    /// Takes the first enabled Camera in the scene whatever its tag, unlike Unity, which returns
    /// the first enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
    private float Scale => 2 * orthographicSize / Screen.height;
    private static Vector3 Center => new Vector3(Screen.width / 2f, Screen.height / 2f);

    public Vector3 ScreenToWorldPoint(Vector3 screen)
    {
        Vector3 d = screen - Center;
        return transform.position + new Vector3(d.x * Scale, d.y * Scale, screen.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 world)
    {
        Vector3 d = world - transform.position;
        return Center + new Vector3(d.x / Scale, d.y / Scale, d.z);
    }
}

public class AnimationClip : Object
{
    public float length { get; set; }
}

public class AnimationState
{
    internal readonly AnimationClip m_clip;
    private float m_startTime;

    internal AnimationState(AnimationClip clip) => m_clip = clip;

    // Time since the clip's start; setting it moves the start.
    public float time
    {
        get => Time.time - m_startTime;
        set => m_startTime = Time.time - value;
    }

    public float normalizedTime
    {
        get => m_clip.length > 0 ? time / m_clip.length : 0;
        set => time = value * m_clip.length;
    }
}

// Clips are one-second placeholders made on demand by name; nothing is animated.
public class Animation : Behaviour
{
    private readonly Dictionary<string, AnimationState> m_states = new();
    // The clip played last, null once stopped.
    private AnimationState m_current;

    public AnimationClip clip => this["Default"].m_clip;
    public bool isPlaying => m_current != null && m_current.time < m_current.m_clip.length;

    public AnimationState this[string name] => m_states.TryGetValue(name, out AnimationState state)
        ? state : m_states[name] = new AnimationState(new AnimationClip { name = name, length = 1 });

    public AnimationClip GetClip(string name) => this[name].m_clip;
    public bool Play() => Play("Default");

    public bool Play(string name)
    {
        m_current = this[name];
        m_current.time = 0;
        return true;
    }

    public void Stop() => m_current = null;

    public void Rewind()
    {
        if (isPlaying)
            m_current.time = 0;
    }

    // No-op: there is no pose to apply in this stand-in.
    public void Sample()
    {
    }
}

// There is no audio device: these members only record state.
public class AudioSource : Behaviour
{
    public AudioClip clip { get; set; }
    public bool loop { get; set; }
    public float volume { get; set; } = 1f;
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;

    public void PlayOneShot(AudioClip clip)
    {
    }

    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
    }
}
