// Stand-in for the DOTween plug-in (DG.Tweening): tweens really move their values over the frames' time and
// end on the target; a Sequence plays its parts in turn (Append), beside the one before (Join), and runs callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only two eases; DOTween offers many more, Linear among them.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        OutBack
    }

    public abstract class Tween
    {
        internal Ease m_Ease;
        internal float m_Elapsed;

        internal abstract float Duration { get; }

        /// <summary>
        /// Moves to the given time from the tween's start; false once it is complete or its target is gone.
        /// </summary>
        internal abstract bool Goto(float time);

        internal float Eased(float t)
        {
            if (m_Ease == Ease.OutBack)
            {
                const float c1 = 1.70158f;
                const float c3 = c1 + 1f;
                return 1f + c3 * (float)Math.Pow(t - 1f, 3) + c1 * (float)Math.Pow(t - 1f, 2);
            }
            return 1f - (1f - t) * (1f - t);
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Transform m_Target;
        private readonly Func<Transform, Vector3> m_Get;
        private readonly Action<Transform, Vector3> m_Set;
        private readonly Func<Vector3, Vector3> m_End;
        private readonly float m_Duration;
        private bool m_Begun;
        private Vector3 m_From;
        private Vector3 m_To;

        internal Tweener(Transform target, Func<Transform, Vector3> get, Action<Transform, Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            m_Target = target;
            m_Get = get;
            m_Set = set;
            m_End = end;
            m_Duration = duration;
        }

        internal override float Duration
        {
            get { return m_Duration; }
        }

        internal override bool Goto(float time)
        {
            if (!m_Target)
            {
                return false;
            }
            if (!m_Begun)
            {
                // The start value is taken when the tween starts playing, as DOTween does.
                m_Begun = true;
                m_From = m_Get(m_Target);
                m_To = m_End(m_From);
            }
            float t = m_Duration <= 0 ? 1f : Math.Min(time / m_Duration, 1f);
            float k = Eased(t);
            m_Set(m_Target, t >= 1f ? m_To : new Vector3(m_From.x + (m_To.x - m_From.x) * k, m_From.y + (m_To.y - m_From.y) * k, m_From.z + (m_To.z - m_From.z) * k));
            return t < 1f;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_Parts = new List<KeyValuePair<float, Tween>>();
        private readonly List<KeyValuePair<float, TweenCallback>> m_Callbacks = new List<KeyValuePair<float, TweenCallback>>();
        private float m_LastStart;
        private float m_Duration;
        private int m_NextCallback;

        internal override float Duration
        {
            get { return m_Duration; }
        }

        internal void Add(Tween tween, bool join)
        {
            DOTween.s_Running.Remove(tween);
            float start = join ? m_LastStart : m_Duration;
            m_Parts.Add(new KeyValuePair<float, Tween>(start, tween));
            m_LastStart = start;
            m_Duration = Math.Max(m_Duration, start + tween.Duration);
        }

        internal void AddCallback(TweenCallback callback)
        {
            m_Callbacks.Add(new KeyValuePair<float, TweenCallback>(m_Duration, callback));
        }

        /// <summary>
        /// This stub ignores the Sequence's own m_Ease, so SetEase on a Sequence has no effect,
        /// while DOTween eases the whole sequence's timeline.
        /// </summary>
        internal override bool Goto(float time)
        {
            foreach (KeyValuePair<float, Tween> part in m_Parts)
            {
                if (time >= part.Key && part.Value.m_Elapsed < part.Value.Duration)
                {
                    part.Value.m_Elapsed = time - part.Key;
                    part.Value.Goto(part.Value.m_Elapsed);
                }
            }
            while (m_NextCallback < m_Callbacks.Count && time >= m_Callbacks[m_NextCallback].Key)
            {
                m_Callbacks[m_NextCallback++].Value();
            }
            return time < m_Duration || m_NextCallback < m_Callbacks.Count;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Running = new List<Tween>();

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            s_Running.Add(tween);
            return tween;
        }

        /// <summary>
        /// Called by the frame loop: advances every playing tween by the frame's time, in the order they were made.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in new List<Tween>(s_Running))
            {
                tween.m_Elapsed += deltaTime;
                bool playing;
                try
                {
                    playing = tween.Goto(tween.m_Elapsed);
                }
                catch (Exception e)
                {
                    playing = false;
                    PlayerLoop.LogException(e);
                }
                if (!playing)
                {
                    s_Running.Remove(tween);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t, false);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(t, true);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddCallback(callback);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, t => t.localScale, (t, v) => t.localScale = v, v => new Vector3(endValue, endValue, endValue), duration));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // The stub ignores snapping; in DOTween, true rounds the moved value to whole numbers.
            return DOTween.Play(new Tweener(target, t => t.position, (t, v) => t.position = v, v => new Vector3(endValue, v.y, v.z), duration));
        }
    }
}
