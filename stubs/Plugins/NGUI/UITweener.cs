// Stand-in for NGUI's tweens: a tween ends at once (there are no frames of animation to see) and
// raises its finished callbacks.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_callback;

    public EventDelegate(Callback callback) { m_callback = callback; }

    public void Execute() { m_callback?.Invoke(); }

    /// <summary>
    /// Returns nothing here, while NGUI's Add returns the delegate it added or found.
    /// </summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list.Exists(d => d.m_callback == callback)) return;
        list.Add(new EventDelegate(callback));
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d.m_callback == callback) > 0;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float duration = 1f;
    public float delay;

    /// <summary>0 at the start of the tween, 1 at its end.</summary>
    public float tweenFactor { get; set; }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        enabled = true;
        tweenFactor = forward ? 1f : 0f;
        OnUpdate(tweenFactor, true);
        EventDelegate.Execute(onFinished);
    }

    /// <summary>
    /// Always returns to factor 0, even after PlayReverse; NGUI resets a reversed tween to factor
    /// 1, the start of the direction it last played.
    /// </summary>
    public void ResetToBeginning()
    {
        tweenFactor = 0f;
        OnUpdate(0f, false);
    }

    protected abstract void OnUpdate(float factor, bool is_finished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool is_finished)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
    }
}
