// Stand-in for DOTween (DG.Tweening): tweens moved in the Update of one hidden MonoBehaviour, so
// they follow the engine stand-in's frames. Linear is the only ease. Not DOTween's code.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public delegate void TweenCallback();

public enum Ease { Linear }

public enum LoopType { Incremental }

public abstract class Tween
{
    private static readonly List<Tween> s_Running = new();
    private static GameObject s_Runner;
    private readonly float m_StartTime = Time.time;

    protected Tween()
    {
        if (s_Runner == null)
        {
            s_Runner = new GameObject("[DOTween]");
            s_Runner.AddComponent<TweenRunner>();
        }
        s_Running.Add(this);
    }

    // False once over.
    internal abstract bool Step(float elapsed);

    private class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween tween in s_Running.ToArray())
            {
                if (!tween.Step(Time.time - tween.m_StartTime))
                {
                    s_Running.Remove(tween);
                }
            }
        }
    }
}

public class Tweener : Tween
{
    private readonly Transform m_Target;
    private readonly Vector3 m_From;
    private readonly Vector3 m_Change;
    private readonly float m_Duration;
    private int m_Loops = 1;

    internal Tweener(Transform target, Vector3 endValue, float duration)
    {
        m_Target = target;
        m_From = target.eulerAngles;
        m_Change = endValue - m_From;
        m_Duration = duration;
    }

    /// <summary>
    /// The ease argument is ignored and motion stays linear; DOTween applies the chosen ease, with
    /// OutQuad by default.
    /// </summary>
    public Tweener SetEase(Ease ease) => this;

    // -1 loops for ever; Incremental adds the change again each loop.
    public Tweener SetLoops(int loops, LoopType loopType)
    {
        m_Loops = loops;
        return this;
    }

    internal override bool Step(float elapsed)
    {
        float done = m_Loops < 0 ? elapsed / m_Duration : System.Math.Min(elapsed / m_Duration, m_Loops);
        m_Target.eulerAngles = m_From + m_Change * done;
        return m_Loops < 0 || done < m_Loops;
    }
}

public class Sequence : Tween
{
    private readonly Queue<(float at, TweenCallback callback)> m_Callbacks = new();
    private float m_Length;

    public Sequence AppendInterval(float interval)
    {
        m_Length += interval;
        return this;
    }

    public Sequence AppendCallback(TweenCallback callback)
    {
        m_Callbacks.Enqueue((m_Length, callback));
        return this;
    }

    internal override bool Step(float elapsed)
    {
        while (m_Callbacks.Count > 0 && m_Callbacks.Peek().at <= elapsed)
        {
            m_Callbacks.Dequeue().callback();
        }
        return m_Callbacks.Count > 0 || elapsed < m_Length;
    }
}

public static class DOTween
{
    public static Sequence Sequence() => new Sequence();
}

public static class ShortcutExtensions
{
    public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) => new Tweener(target, endValue, duration);
}
