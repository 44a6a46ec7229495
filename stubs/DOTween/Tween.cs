// Stand-in for DOTween's tween types (DG.Tweening.Tween, Tweener, DG.Tweening.Core.TweenerCore and
// the plug-in option structs) and its tween manager: every live tween advances once a frame after
// Update (Engine.AfterUpdate), linearly, by Time.deltaTime (Time.unscaledDeltaTime with SetUpdate(true)),
// honouring delay, loops (Restart/Yoyo, -1 = forever), relative end values, pause and kill.
// The start value is read when the tween starts, after its delay. A tween whose target object is
// destroyed is killed silently; Engine.Reset clears every tween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart = 0, Yoyo = 1 }

    public enum LogBehaviour { ErrorsOnly = 2 }

    public abstract class Tween : ABSSequentiable
    {
        internal object target;
        internal float duration, delay;
        // time is summed in double and compared with a small tolerance, so that n frames of 1/n s make 1 s
        internal double elapsedDelay, position;
        const double Tolerance = 1e-6;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal bool isRelative, isIndependentUpdate;
        internal bool active = true, isPlaying = true, startupDone, delayComplete, isComplete;
        internal TweenCallback onUpdate, onComplete;
        /// <summary>Run before OnComplete when the tween ends: the callback of a DOVirtual.DelayedCall.</summary>
        internal TweenCallback onEnd;

        internal Tween() { TweenManager.Add(this); }

        /// <summary>Reads the start value (and makes a relative end value absolute).</summary>
        internal virtual void Startup() { }
        /// <summary>Sets the value at a point of one loop, 0 = start, 1 = end.</summary>
        internal virtual void Apply(float t) { }

        internal bool TargetDestroyed { get { return target is UnityEngine.Object o && o == null; } }

        void Goto(int loop, float t)
        {
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
        }

        static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Runs getter and setter; an error there (its target is gone) kills the tween, as
        /// DOTween's safe mode does.</summary>
        bool Safely(Action action)
        {
            try { action(); return true; }
            catch (Exception e)
            {
                if (!TargetDestroyed) Debug.LogWarning("DOTween: a tween was killed because its getter or setter failed: " + e.Message);
                active = false;
                return false;
            }
        }

        internal void Update(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            if (TargetDestroyed) { active = false; return; }
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Tolerance) return;
                position = Math.Max(0, elapsedDelay - delay);
                delayComplete = true;
                dt = 0;
            }
            if (!startupDone)
            {
                startupDone = true;
                if (!Safely(Startup)) return;
            }
            position += dt;
            bool finished = false;
            if (duration <= 0)
            {
                finished = true;
                completedLoops = loops < 0 ? 0 : loops - 1;
                position = duration;
            }
            else
            {
                while (position >= duration - Tolerance)
                {
                    if (loops >= 0 && completedLoops + 1 >= loops) { finished = true; position = duration; break; }
                    position = Math.Max(0, position - duration);
                    completedLoops++;
                }
            }
            float t = duration <= 0 ? 1f : (float)(position / duration);
            if (!Safely(() => Goto(completedLoops, t))) return;
            Call(onUpdate);
            if (finished && active) Finish();
        }

        void Finish()
        {
            isComplete = true;
            active = false;
            Call(onEnd);
            Call(onComplete);
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && !isComplete)
            {
                if (!startupDone) { startupDone = true; delayComplete = true; if (!Safely(Startup)) return; }
                int last = loops < 0 ? 0 : loops - 1;
                if (!Safely(() => Goto(last, 1f))) return;
                Call(onUpdate);
                Finish();
            }
            active = false;
        }

        internal void Restart(bool includeDelay, float changeDelayTo)
        {
            if (!active) return;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            if (startupDone && !Safely(() => Goto(0, 0f))) return;
            position = 0;
            completedLoops = 0;
            isComplete = false;
            elapsedDelay = includeDelay ? 0 : delay;
            delayComplete = !includeDelay || delay <= 0;
            isPlaying = true;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    /// <summary>The tween made by DOVirtual.DelayedCall: it only waits, then calls back.</summary>
    internal sealed class DelayedCallTween : Tween
    {
        internal DelayedCallTween(float delay, TweenCallback callback, bool ignoreTimeScale)
        {
            duration = delay;
            onEnd = callback;
            isIndependentUpdate = ignoreTimeScale;
        }
    }

    /// <summary>All live tweens; advanced after Update each frame.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.AfterUpdate += Update;
            Engine.OnReset += Clear;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }

        static void Update()
        {
            // tweens made during this update start next frame, as in DOTween
            foreach (Tween t in tweens.ToArray())
                t.Update(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class ABSSequentiable
    {
        internal ABSSequentiable() { }
    }

    /// <summary>A tween of one value read by a getter and written by a setter. The value is moved from
    /// the start read at startup toward the end value; an axis or alpha tween changes only its part of
    /// the value as it is at each frame.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal readonly DOGetter<T1> getter;
        internal readonly DOSetter<T1> setter;
        internal T2 startValue, endValue;
        readonly Func<T1, T2> read;
        readonly Func<T2, T2, T2> add;
        readonly Func<T1, T2, T2, float, T1> evaluate;

        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2> read, Func<T2, T2, T2> add, Func<T1, T2, T2, float, T1> evaluate)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.read = read;
            this.add = add;
            this.evaluate = evaluate;
        }

        internal override void Startup()
        {
            startValue = read(getter());
            if (isRelative) endValue = add(startValue, endValue);
        }

        internal override void Apply(float t)
        {
            setter(evaluate(getter(), startValue, endValue, t));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
}
