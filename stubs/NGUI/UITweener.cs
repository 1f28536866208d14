// Stand-in for the UI widget library's tweens: UITweener advances over its duration each
// frame, calls OnUpdate, and at the end sends callWhenFinished; TweenColor and TweenPosition.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float m_Factor;

    protected abstract void OnUpdate(float factor);

    void Update()
    {
        m_Factor = duration > 0f ? Mathf.Clamp01(m_Factor + Time.deltaTime / duration) : 1f;
        OnUpdate(m_Factor);
        if (m_Factor < 1f) return;
        // Disabled before the message, so its receiver may Begin it again.
        enabled = false;
        if (!string.IsNullOrEmpty(callWhenFinished))
            (eventReceiver != null ? eventReceiver : gameObject).SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Reuses (or adds) the object's T and restarts it; receiver and callback stay as set.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.duration = duration;
        comp.m_Factor = 0f;
        comp.enabled = true;
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        UIWidget w = go.GetComponent<UIWidget>();
        comp.from = w != null ? w.color : comp.from;
        comp.to = color;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}
