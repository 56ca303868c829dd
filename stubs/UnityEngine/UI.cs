// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Graphic : Behaviour
{
    public Color color { get; set; } = Color.white;
    public RectTransform rectTransform => (RectTransform)transform;
}

public class Text : Graphic
{
    public string text { get; set; } = "";
}

public class Image : Graphic
{
    private float m_fillAmount = 1;

    public Sprite sprite { get; set; }

    public float fillAmount
    {
        get => m_fillAmount;
        set => m_fillAmount = Mathf.Clamp01(value);
    }
}

public class RawImage : Graphic
{
    public Texture texture { get; set; }
}

public class Shadow : Behaviour
{
    public Color effectColor { get; set; }
}

public class Outline : Shadow
{
}

public class Button : Behaviour
{
    private ButtonClickedEvent m_onClick = new();

    public ButtonClickedEvent onClick
    {
        get => m_onClick;
        set => m_onClick = value ?? new ButtonClickedEvent();
    }

    public class ButtonClickedEvent : UnityEvent
    {
    }
}

public static class LayoutRebuilder
{
    // No-op: there is no layout engine in this stand-in.
    public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
    {
    }
}
