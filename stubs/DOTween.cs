// Stand-in for the DOTween tweening library (namespace DG.Tweening), written for this project from
// its callers; no maker's code. Tweens advance on a hidden updater object, one step per frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Curves of the eases the code names; each runs from 0 to 1.
    public enum Ease { Linear, OutQuad, OutBack, OutBounce, InOutExpo }

    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool started;
        internal bool complete;
        internal bool killed;
        internal bool paused;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;

        internal Tween(UnityEngine.Object target, bool hasTarget, float duration)
        {
            this.target = target;
            this.hasTarget = hasTarget;
            this.duration = duration;
            DOTween.Add(this);
        }

        // Start values are taken here, once the delay has passed.
        internal abstract void Startup();

        // Sets the tweened value for a time between 0 and duration.
        internal abstract void Apply(float time);

        internal void Advance(float dt)
        {
            if (killed || complete)
            {
                return;
            }
            if (hasTarget && target == null)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float time = elapsed - delay;
            Apply(Math.Min(time, duration));
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (time >= duration)
            {
                complete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal float Evaluate(float time)
        {
            float x = duration > 0 ? time / duration : 1f;
            switch (ease)
            {
                case Ease.Linear:
                    return x;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    return 1f + (s + 1f) * (x - 1f) * (x - 1f) * (x - 1f) + s * (x - 1f) * (x - 1f);
                case Ease.OutBounce:
                    if (x < 1f / 2.75f) return 7.5625f * x * x;
                    if (x < 2f / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
                    if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
                    x -= 2.625f / 2.75f;
                    return 7.5625f * x * x + 0.984375f;
                case Ease.InOutExpo:
                    if (x <= 0f) return 0f;
                    if (x >= 1f) return 1f;
                    if (x < 0.5f) return (float)Math.Pow(2, 20 * x - 10) / 2f;
                    return (2f - (float)Math.Pow(2, -20 * x + 10)) / 2f;
                default:
                    return 1f - (1f - x) * (1f - x);
            }
        }
    }

    public class Tweener : Tween
    {
        private Action startup;
        private Action<float> apply;

        internal Tweener(UnityEngine.Object target, bool hasTarget, float duration, Action startup, Action<float> apply)
            : base(target, hasTarget, duration)
        {
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() { startup(); }

        internal override void Apply(float time) { apply(Evaluate(time)); }
    }

    public class Sequence : Tween
    {
        private class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private List<Item> items = new List<Item>();
        private float appendAt;

        internal Sequence() : base(null, false, 0f) { }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            items.Add(new Item { at = appendAt, tween = t });
            appendAt += t.delay + t.duration;
            duration = Math.Max(duration, appendAt);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            appendAt += interval;
            duration = Math.Max(duration, appendAt);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback(appendAt, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add(new Item { at = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        internal override void Startup() { }

        // Drives each part that has been reached up to the sequence's time.
        internal override void Apply(float time)
        {
            // The raw time is used and Evaluate is never called here, so SetEase has no effect on
            // a sequence in this stub, unlike DOTween, where a sequence's ease shapes its whole
            // timeline.
            foreach (Item item in items)
            {
                if (item.at > time)
                {
                    continue;
                }
                if (item.tween != null)
                {
                    item.tween.Advance(time - item.at - item.tween.elapsed);
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    item.callback();
                }
            }
        }
    }

    public static class DOTween
    {
        private static List<Tween> tweens = new List<Tween>();
        private static TweenUpdater updater;

        private class TweenUpdater : MonoBehaviour
        {
            private void Update()
            {
                foreach (Tween t in tweens.ToArray())
                {
                    if (t.paused)
                    {
                        continue;
                    }
                    t.Advance(Time.deltaTime);
                    if (t.killed || t.complete)
                    {
                        tweens.Remove(t);
                    }
                }
            }
        }

        // The updater is made on first use, and again when it was destroyed (tweens of the old
        // scene are dropped then).
        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                tweens.Clear();
                updater = new GameObject("[DOTween]").AddComponent<TweenUpdater>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        // Calls back after a delay unless the target was destroyed meanwhile.
        internal static void DelayedCall(UnityEngine.Object target, float delay, TweenCallback callback)
        {
            Sequence s = Sequence();
            s.target = target;
            s.hasTarget = true;
            s.AppendInterval(delay).AppendCallback(callback);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tweener(null, false, duration, () => from = getter(),
                e => setter((int)Math.Round(from + (endValue - from) * e)));
        }
    }

    public static class ShortcutExtensions
    {
        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return a + (b - a) * e;
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, true, duration, () => from = target.alpha,
                e => target.alpha = from + (endValue - from) * e);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, true, duration, () => from = target.color.a, e =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * e);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, true, duration, () => from = target.localScale,
                e => target.localScale = Lerp(from, endValue, e));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, true, duration, () => from = target.position, e =>
            {
                target.position = Lerp(from, endValue, e);
            });
        }

        // Scale shakes around its start value, fading out, and ends on it.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            Tweener t = new Tweener(target, true, duration, () => from = target.localScale, e =>
            {
                // The randomness argument is ignored and all three axes move by the same amount
                // along a sine, unlike DOTween, whose shake picks random directions.
                float amount = strength * (fadeOut ? 1f - e : 1f) * Mathf.Sin(e * vibrato * Mathf.PI);
                target.localScale = e >= 1f ? from : from + new Vector3(amount, amount, amount);
            });
            t.ease = Ease.Linear;
            return t;
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = Quaternion.identity;
            Vector3 fromEuler = Vector3.zero;
            return new Tweener(target, true, duration, () =>
            {
                from = target.localRotation;
                fromEuler = target.localRotation.eulerAngles;
            }, e =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    target.localRotation = from * Quaternion.Euler(endValue * e);
                }
                else
                {
                    // Lerping Euler angles can turn the long way round (a start of 350 degrees and
                    // an end of 10 pass through 180), unlike DOTween's Fast mode, which takes the
                    // shortest way.
                    target.localRotation = Quaternion.Euler(Lerp(fromEuler, endValue, e));
                }
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = Vector2.zero;
            return new Tweener(target, true, duration, () => from = target.anchoredPosition, e =>
            {
                Vector2 p = from + (endValue - from) * e;
                target.anchoredPosition = snapping ? new Vector2(Mathf.Round(p.x), Mathf.Round(p.y)) : p;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            // The argument is ignored and a finished tween is always dropped by the updater,
            // unlike DOTween, where SetAutoKill(false) keeps a completed tween alive so it can be
            // replayed.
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

        public static T Play<T>(this T t) where T : Tween
        {
            t.paused = false;
            return t;
        }
    }
}
