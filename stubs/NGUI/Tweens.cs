// Stand-in for NGUI (UITweener and the Tween* components): a tween runs on Time.deltaTime and runs onFinished once when it ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    float waited;

    protected abstract void Sample(float f);

    public void ResetToBeginning()
    {
        factor = 0f;
        waited = 0f;
        Sample(0f);
    }

    public void RemoveAllOnFinished()
    {
        onFinished.Clear();
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (waited < delay)
        {
            waited += dt;
            return;
        }
        // The factor reaches Sample unchanged, so every tween is linear here; NGUI first passes it
        // through the tween's easing method and animation curve.
        factor += duration > 0f ? dt / duration : 1f;
        if (factor < 1f)
        {
            Sample(factor);
            return;
        }
        Sample(1f);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected static float Lerp(float a, float b, float f)
    {
        return a + (b - a) * f;
    }

    protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
    {
        return a + (b - a) * f;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = go.GetComponent<TweenAlpha>();
        if (t == null) t = go.AddComponent<TweenAlpha>();
        UIWidget w = go.GetComponent<UIWidget>();
        t.from = w != null ? w.alpha : 1f;
        t.to = alpha;
        t.duration = duration;
        t.ResetToBeginning();
        t.enabled = true;
        return t;
    }

    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        // Only a UIWidget is faded here; NGUI's TweenAlpha also fades a UIPanel.
        if (w != null) w.alpha = Lerp(from, to, f);
    }
}

public class TweenColor : UITweener
{
    public Color from = new Color(1f, 1f, 1f, 1f);
    public Color to = new Color(1f, 1f, 1f, 1f);

    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = new Color(Lerp(from.r, to.r, f), Lerp(from.g, to.g, f), Lerp(from.b, to.b, f), Lerp(from.a, to.a, f));
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.width = (int)System.MathF.Round(Lerp(from, to, f));
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localPosition = Lerp(from, to, f);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float f)
    {
        transform.localScale = Lerp(from, to, f);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localRotation = Quaternion.Euler(Lerp(from, to, f));
    }
}
