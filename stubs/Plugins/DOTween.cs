// Stand-in for the DOTween plug-in (DG.Tweening): the tweens the scripts start, linear, advanced once per frame
// from the engine's loop (Host.Frame) by Time.deltaTime. A tween takes its start value when it first runs and is
// dropped when it ends, is killed, or its target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Yoyo }

    /// <summary>A running animation of one target.</summary>
    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;             // -1: forever
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool paused;
        internal bool killed;

        bool started;
        float elapsed;                      // time into the current loop
        int completedLoops;

        protected Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            running.Add(this);
            Host.Frame -= Update;           // subscribed once, even if the host dropped its handlers
            Host.Frame += Update;
        }

        /// <summary>Takes the start value from the target.</summary>
        internal abstract void Capture();
        /// <summary>Puts the target at fraction t (0 start, 1 end) of the current loop.</summary>
        internal abstract void Set(float t);

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.killed && tween.target == null)
                {
                    tween.killed = true;
                }
                if (!tween.killed && !tween.paused)
                {
                    tween.Advance(dt);
                }
            }
            running.RemoveAll(t => t.killed);
        }

        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                Capture();
            }
            elapsed += dt;
            while (elapsed >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
                {
                    Set(loopType == LoopType.Yoyo && completedLoops % 2 == 0 ? 0f : 1f);
                    killed = true;
                    onComplete?.Invoke();
                    return;
                }
                if (duration <= 0f)
                {
                    elapsed = 0f;           // an endless loop of no length: one loop a frame
                    break;
                }
                elapsed -= duration;
            }
            float f = duration > 0f ? elapsed / duration : 0f;
            Set(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1f - f : f);
        }
    }

    /// <summary>A tween of one value (a Vector3; single floats use x) between a start and an end.</summary>
    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly bool snapping;
        Vector3 startValue;
        readonly Vector3 endValue;

        internal Tweener(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter,
            Vector3 endValue, bool snapping = false) : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.snapping = snapping;
        }

        internal override void Capture()
        {
            startValue = getter();
        }

        internal override void Set(float t)
        {
            setter(new Vector3(Lerp(startValue.x, endValue.x, t), Lerp(startValue.y, endValue.y, t),
                Lerp(startValue.z, endValue.z, t)));
        }

        float Lerp(float a, float b, float t)
        {
            float v = a + (b - a) * t;
            return snapping ? (float)Math.Round(v) : v;
        }
    }

    /// <summary>The DO* shortcuts the scripts call.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => new Vector3(target.localPosition.x, 0f, 0f), v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(v.x, p.y, p.z);
            }, new Vector3(endValue, 0f, 0f), snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => new Vector3(target.localPosition.y, 0f, 0f), v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, v.x, p.z);
            }, new Vector3(endValue, 0f, 0f), snapping);
        }

        /// <summary>Turns the body to endValue degrees (no wrapping: -720 turns twice).</summary>
        public static Tweener DORotate(this Rigidbody2D target, float endValue, float duration)
        {
            return new Tweener(target, duration, () => new Vector3(target.rotation, 0f, 0f),
                v => target.rotation = v.x, new Vector3(endValue, 0f, 0f));
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>loops -1 repeats forever; Yoyo runs back and forth.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.paused = true;
            return t;
        }

        /// <summary>Stops the tween for good; complete first puts it at its end and calls OnComplete
        /// (no effect on endless loops).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed)
            {
                return;
            }
            if (complete && t.loops >= 0 && t.target != null)
            {
                t.Advance(float.PositiveInfinity);
            }
            t.killed = true;
        }
    }
}
