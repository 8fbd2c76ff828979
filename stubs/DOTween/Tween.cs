// Stand-in for DOTween's tween core (DG.Tweening Tween/Tweener, ease curves, settings and control calls):
// real tweens, advanced once a frame by the engine stand-in's EngineLoop.Tweening, killed on EngineLoop.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween offers many more ease types; this stub has only these three, and Eased treats any
    /// value other than Linear and OutBack as OutQuad.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal bool autoKill = true;
        internal TweenCallback onComplete;
        internal TweenCallback onRewind;
        internal bool active = true;
        bool playing = true;
        bool backwards;
        bool started;
        int loop;
        internal float position;

        internal abstract void Startup();
        internal abstract void Apply(float t);

        // Called once a frame with the frame's delta time.
        internal void Update(float dt)
        {
            if (!active)
                return;
            if (target == null)
            {
                // The target was destroyed: killed silently, as DOTween's safe mode does.
                active = false;
                return;
            }
            if (!playing)
                return;
            if (!started)
            {
                started = true;
                Startup();
            }
            if (!backwards)
            {
                position += dt;
                while (position >= duration)
                {
                    if (duration > 0 && (loops < 0 || loop + 1 < loops))
                    {
                        loop++;
                        position -= duration;
                        continue;
                    }
                    position = duration;
                    Complete();
                    return;
                }
            }
            else
            {
                position -= dt;
                while (position <= 0 && loop > 0)
                {
                    loop--;
                    position += duration;
                }
                if (position <= 0)
                {
                    // Back at its start: the tween is rewound and pauses (OnRewind, no OnComplete).
                    position = 0;
                    playing = false;
                    Apply(Eased(0));
                    Fire(onRewind);
                    return;
                }
            }
            Apply(Eased(duration > 0 ? position / duration : 1));
        }

        void Complete()
        {
            Apply(Eased(1));
            playing = false;
            Fire(onComplete);
            if (autoKill && active && !playing)
                active = false;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default:
                    return -t * (t - 2);
            }
        }

        internal static void Fire(TweenCallback callback)
        {
            try
            {
                if (callback != null)
                    callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal void Rewind()
        {
            position = 0;
            loop = 0;
        }

        /// <summary>
        /// DOTween's Kill takes an optional flag that completes the tween before killing it; this
        /// stub has none, so the value stays where it is and OnComplete never fires.
        /// </summary>
        public void Kill()
        {
            active = false;
        }

        /// <summary>
        /// In DOTween, Pause is an extension that returns the tween for chaining; here it returns
        /// nothing.
        /// </summary>
        public void Pause()
        {
            playing = false;
        }

        public void PlayBackwards()
        {
            backwards = true;
            playing = true;
        }
    }

    public abstract class Tweener : Tween
    {
        // As in DOTween, a value of another type than the tween's own is ignored. Rewinds the tween.
        public abstract Tweener ChangeStartValue(object newStartValue);
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;
        bool hasStart;

        internal TweenerCore(UnityEngine.Object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            TweenManager.Add(this);
        }

        // The start value is read on the tween's first update, unless ChangeStartValue gave one.
        internal override void Startup()
        {
            if (!hasStart)
                start = getter();
        }

        internal override void Apply(float t)
        {
            setter(lerp(start, end, t));
        }

        public override Tweener ChangeStartValue(object newStartValue)
        {
            if (newStartValue is T value)
            {
                start = value;
                hasStart = true;
            }
            Rewind();
            return this;
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.Tweening += Step;
            EngineLoop.Resetting += KillAll;
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        // Tweens made during this step (in callbacks) first move on the next one.
        static void Step()
        {
            foreach (Tween t in tweens.ToArray())
            {
                try
                {
                    t.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static int Kill(UnityEngine.Object target)
        {
            int n = 0;
            foreach (Tween t in tweens)
            {
                if (t.active && t.target == target)
                {
                    t.active = false;
                    n++;
                }
            }
            return n;
        }

        static void KillAll()
        {
            foreach (Tween t in tweens)
                t.active = false;
            tweens.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // -1 loops forever; each loop restarts from the start value.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // DOTween's SetLoops also has an overload that takes a LoopType such as Yoyo or
            // Incremental; this stub has only this form, which behaves as Restart.
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        // true: the tween runs on unscaled time; Time.timeScale is always 1 here, so that is game time.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onRewind = action;
            return t;
        }
    }
}
