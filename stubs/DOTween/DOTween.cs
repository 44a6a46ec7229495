// Stand-in for DOTween's entry points: DG.Tweening.DOTween (Init, To for float/int/Vector3, ToAlpha),
// DOVirtual.DelayedCall, and the extension methods that set up and control a tween
// (TweenSettingsExtensions: OnComplete, OnUpdate, SetDelay, SetLoops, SetRelative, SetUpdate;
// TweenExtensions: Kill, Pause, Play, Restart, IsPlaying). Tweens run in Tween.cs.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit { }

    /// <summary>
    /// Only the entry points shown exist here: there is no Sequence, SetEase, SetOptions, From or
    /// SetAutoKill as in DOTween, and every tween becomes inactive after its last loop, as with
    /// DOTween's default auto-kill.
    /// </summary>
    public static class DOTween
    {
        sealed class Settings : IDOTweenInit { }
        static readonly Settings settings = new Settings();

        /// <summary>Nothing to set up here: recycling, safe mode and logging keep their one behaviour.</summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return settings;
        }

        /// <summary>
        /// The value moves linearly from start to end, while DOTween eases every tween with its
        /// default ease, OutQuad, unless SetEase changes it.
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(null, getter, setter, endValue, duration,
                v => v, (a, b) => a + b, (cur, s, e, t) => s + (e - s) * t);
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int, int, NoOptions>(null, getter, setter, endValue, duration,
                v => v, (a, b) => a + b, (cur, s, e, t) => (int)Math.Round(s + (e - s) * (double)t));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Vector3Tween(null, getter, setter, endValue, duration, false);
        }

        /// <summary>Tweens only the alpha of a colour to endValue.</summary>
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return AlphaTween(null, getter, setter, endValue, duration);
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector3Tween(object target, DOGetter<Vector3> getter,
            DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, setter, endValue, duration,
                v => v, (a, b) => a + b, (cur, s, e, t) => Snap(s + (e - s) * t, snapping));
        }

        /// <summary>A Vector3 tween of one axis (0 = x, 1 = y): the other axes keep their value of the moment.</summary>
        internal static TweenerCore<Vector3, Vector3, VectorOptions> AxisTween(object target, DOGetter<Vector3> getter,
            DOSetter<Vector3> setter, int axis, float endValue, float duration, bool snapping)
        {
            Vector3 end = axis == 0 ? new Vector3(endValue, 0, 0) : new Vector3(0, endValue, 0);
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, setter, end, duration,
                v => v, (a, b) => a + b, (cur, s, e, t) =>
                {
                    float v = Snap(axis == 0 ? s.x + (e.x - s.x) * t : s.y + (e.y - s.y) * t, snapping);
                    if (axis == 0) cur.x = v; else cur.y = v;
                    return cur;
                });
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> Vector2Tween(object target, DOGetter<Vector2> getter,
            DOSetter<Vector2> setter, Vector2 endValue, float duration, bool snapping, bool xOnly)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, getter, setter, endValue, duration,
                v => v, (a, b) => a + b, (cur, s, e, t) =>
                {
                    float x = Snap(s.x + (e.x - s.x) * t, snapping);
                    return xOnly ? new Vector2(x, cur.y) : new Vector2(x, Snap(s.y + (e.y - s.y) * t, snapping));
                });
        }

        internal static TweenerCore<Color, Color, ColorOptions> AlphaTween(object target, DOGetter<Color> getter,
            DOSetter<Color> setter, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, getter, setter, new Color(0, 0, 0, endValue), duration,
                v => v, (a, b) => new Color(a.r, a.g, a.b, a.a + b.a), (cur, s, e, t) =>
                {
                    cur.a = s.a + (e.a - s.a) * t;
                    return cur;
                });
        }

        internal static TweenerCore<float, float, FloatOptions> FloatTween(object target, DOGetter<float> getter,
            DOSetter<float> setter, float endValue, float duration)
        {
            var tween = To(getter, setter, endValue, duration);
            tween.target = target;
            return tween;
        }

        static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds: unscaled time when ignoreTimeScale, else scaled time.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new DelayedCallTween(delay, callback, ignoreTimeScale);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onUpdate = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || !t.active || t.startupDone) return t;
            t.delay = delay;
            t.delayComplete = delay <= 0;
            return t;
        }

        /// <summary>loops: how many times it plays, -1 = forever (0 counts as 1).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active || t.startupDone) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end value is added to the start value when the tween starts.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.startupDone) return t;
            t.isRelative = true;
            return t;
        }

        /// <summary>isIndependentUpdate: run on unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.Kill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active) t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active) t.isPlaying = true;
            return t;
        }

        /// <summary>Back to the start value and playing; includeDelay waits the delay again.</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t != null) t.Restart(includeDelay, changeDelayTo);
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying && !t.isComplete;
        }
    }
}
