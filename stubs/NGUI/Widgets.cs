// Stand-in for NGUI (widgets, button, toggle, input, grid, panel, progress bar, NGUITools): plain values, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public int width = 100;
    public int height = 100;
    public Color color = new Color(1f, 1f, 1f, 1f);

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>
    /// x and y are ignored here; NGUI's SetRect also moves the widget.
    /// </summary>
    public void SetRect(float x, float y, float width, float height)
    {
        this.width = (int)width;
        this.height = (int)height;
    }

    /// <summary>
    /// Empty here, and UISprite does not override it, so a UISprite keeps its size; in NGUI a
    /// simple UISprite takes its sprite's size and the widget snaps to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public enum Overflow { ResizeFreely, ResizeHeight }

    public string text = "";
    public Overflow overflowMethod;
    public UIFont font;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public Shader shader;

    // The widget takes the sprite's own size.
    public override void MakePixelPerfect()
    {
        if (sprite2D == null) return;
        width = (int)sprite2D.rect.width;
        height = (int)sprite2D.rect.height;
    }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}

public class UIDrawCall
{
    public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
    public UIDrawCall.Clipping clipping;
    public Vector2 clipOffset;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool state;

    public bool value
    {
        get { return state; }
        set
        {
            if (state == value) return;
            state = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    // Lays the active children out in one row, in name order.
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) list.Add(t);
        }
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(i * cellWidth, 0f, 0f);
    }
}

public class AnimatedColor : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);

    void LateUpdate()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = color;
    }
}

public static class NGUITools
{
    // Children leave the parent at once and are destroyed at the end of the frame.
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
