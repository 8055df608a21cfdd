// Stand-in for DOTween (DG.Tweening, third-party package not available here): the shortcut extensions the scripts
// call, SetEase and SetUpdate. A tween takes its start value on its first update, then moves the value over its
// duration with its ease (default OutQuad) on scaled time, or unscaled time after SetUpdate(true). All tweens advance
// in Engine.Tweens once a frame and are cleared on Engine.OnReset. Starting a tween on the same target and property
// replaces the running one (a replaced zero-length tween that never ran is applied first, so snap-then-ease works).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only the eases up to InOutBack exist here, while DOTween also has Elastic, Bounce and Flash
    /// eases.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack
    }

    public enum UpdateType { Normal, Late, Fixed, Manual }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal string property;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool independent, dead;
        internal Func<Action<float>> startup;
        internal Action<float> set;

        internal void Apply(float p)
        {
            if (set == null) set = startup();
            set(Eval(ease, p));
        }

        internal static float Eval(Ease e, float t)
        {
            if (e == Ease.Unset) e = Ease.OutQuad;
            if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
            if (e == Ease.Linear) return t;
            int family = (e - Ease.InSine) / 3, kind = (e - Ease.InSine) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1f - In(family, 1f - t);
            // For InOutBack this reuses the In curve's overshoot of 1.70158, whereas DOTween
            // scales the overshoot by 1.525 for the in-out form, so here that ease overshoots
            // less.
            return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 5: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1f - (float)Math.Sqrt(1 - t * t);
                case 7: return t * t * (2.70158f * t - 1.70158f);
                default: return (float)Math.Pow(t, family + 1);
            }
        }
    }

    public class Tweener : Tween { }

    internal static class Tweens
    {
        private static readonly List<Tween> all = new List<Tween>();

        static Tweens()
        {
            Engine.Tweens += Tick;
            Engine.OnReset += all.Clear;
        }

        internal static Tweener Start(UnityEngine.Object target, string property, float duration, Func<Action<float>> startup)
        {
            var t = new Tweener { target = target, property = property, duration = duration, startup = startup };
            int i = all.FindIndex(o => o.target == target && o.property == property);
            if (i >= 0)
            {
                var old = all[i];
                if (old.set == null && old.duration <= 0f && !old.dead) old.Apply(1f);
                old.dead = true;
                all.RemoveAt(i);
            }
            all.Add(t);
            return t;
        }

        private static void Tick()
        {
            foreach (var t in all.ToArray())
            {
                if (t.dead) continue;
                if (!t.target) { t.dead = true; continue; }
                t.elapsed += t.independent ? Time.unscaledDeltaTime : Time.deltaTime;
                float p = t.duration <= 0f ? 1f : Math.Min(1f, t.elapsed / t.duration);
                if (p >= 1f) t.dead = true;
                Engine.Call(() => t.Apply(p));
            }
            all.RemoveAll(t => t.dead);
        }

        internal static float L(float a, float b, float e, bool snap = false)
        {
            float v = a + (b - a) * e;
            return snap ? (float)Math.Round(v) : v;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored, and every tween runs in the same once-a-frame tick, unlike
        /// DOTween, which drives Late and Fixed tweens from those loops and Manual ones only on
        /// request.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            Tweens.Start(target, "scale", duration, () =>
            {
                Vector3 s = target.localScale;
                return e => target.localScale = new Vector3(Tweens.L(s.x, endValue, e), Tweens.L(s.y, endValue, e), Tweens.L(s.z, endValue, e));
            });

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweens.Start(target, "localMoveY", duration, () =>
            {
                float s = target.localPosition.y;
                return e => { Vector3 p = target.localPosition; target.localPosition = new Vector3(p.x, Tweens.L(s, endValue, e, snapping), p.z); };
            });

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            Tweens.Start(target, "anchorPos", duration, () =>
            {
                Vector2 s = target.anchoredPosition;
                return e => target.anchoredPosition = new Vector2(Tweens.L(s.x, endValue.x, e, snapping), Tweens.L(s.y, endValue.y, e, snapping));
            });

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweens.Start(target, "anchorPosX", duration, () =>
            {
                float s = target.anchoredPosition.x;
                return e => target.anchoredPosition = new Vector2(Tweens.L(s, endValue, e, snapping), target.anchoredPosition.y);
            });

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweens.Start(target, "anchorPosY", duration, () =>
            {
                float s = target.anchoredPosition.y;
                return e => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Tweens.L(s, endValue, e, snapping));
            });
    }
}
