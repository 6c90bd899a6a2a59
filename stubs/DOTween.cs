// Stand-in for the DOTween asset (DG.Tweening): tweens and sequences that interpolate over the frames, advanced by a
// DontDestroyOnLoad component.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only these two eases exist here, so SetEase with any other name does not compile, while
    /// DOTween's Ease enum has many more, such as InOutSine or OutBounce.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, killed, paused, started;
        internal TweenCallback onComplete;
        internal float position;

        protected Tween() { DOTween.active.Add(this); }

        internal float fullDuration { get { return loops < 0 ? duration : duration * loops; } }

        /// <summary>Moves to a time from the start, loops included.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            int loop = duration <= 0 ? 0 : (int)(time / duration);
            if (loops >= 0 && loop >= loops)
            {
                GotoLocal(duration, Math.Max(0, loops - 1));
                return;
            }
            float local = time - loop * duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                local = duration - local;
            GotoLocal(local, loop);
        }

        protected virtual void Begin() { }

        protected abstract void GotoLocal(float local, int loop);
    }

    public abstract class Tweener : Tween
    {
        internal virtual void MakeFrom() { }
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private T start, end;

        public TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.add = add;
            this.duration = duration;
            end = endValue;
        }

        /// <summary>From: the end value is set at once and the tween goes back to the value it had.</summary>
        internal override void MakeFrom()
        {
            started = true;
            start = end;
            end = getter();
            setter(start);
        }

        protected override void Begin()
        {
            start = getter();
            if (relative)
                end = add(start, end);
        }

        protected override void GotoLocal(float local, int loop)
        {
            float t = duration <= 0 ? 1 : Math.Min(1, local / duration);
            if (ease == Ease.OutQuad)
                t = -t * (t - 2);
            setter(lerp(start, end, t));
        }
    }

    /// <summary>A shake around the value read at the start, ending on it.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Vector3 strength;
        private Vector3 origin;

        public ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
        }

        protected override void Begin() { origin = getter(); }

        protected override void GotoLocal(float local, int loop)
        {
            float fade = duration <= 0 ? 0 : 1 - Math.Min(1, local / duration);
            // A fresh random offset is drawn every frame and shrinks linearly to zero at the end.
            // DOTween instead moves between shake points set by vibrato and randomness, which this
            // stub never reads.
            setter(origin + new Vector3(strength.x * UnityEngine.Random.Range(-fade, fade),
                                        strength.y * UnityEngine.Random.Range(-fade, fade),
                                        strength.z * UnityEngine.Random.Range(-fade, fade)));
        }
    }

    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastStart;
        private float done = -1;
        private int doneLoop;

        internal Sequence() { ease = Ease.Linear; }

        private Sequence insert(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTween.active.Remove(tween);
                duration = Math.Max(duration, at + tween.fullDuration);
            }
            items.Add(new Item { at = at, tween = tween, callback = callback });
            lastStart = at;
            return this;
        }

        public Sequence Append(Tween tween) { return insert(duration, tween, null); }
        public Sequence Join(Tween tween) { return insert(lastStart, tween, null); }
        public Sequence Insert(float atPosition, Tween tween) { return insert(atPosition, tween, null); }
        public Sequence AppendCallback(TweenCallback callback) { return insert(duration, null, callback); }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        protected override void GotoLocal(float local, int loop)
        {
            if (loop != doneLoop)
            {
                run(duration);
                done = -1;
                doneLoop = loop;
            }
            run(local);
        }

        private void run(float local)
        {
            foreach (var item in items.ToList())
            {
                if (item.at > local || killed)
                    continue;
                if (item.tween != null && !item.tween.killed)
                    item.tween.Goto(Math.Min(local - item.at, item.tween.fullDuration));
                else if (item.callback != null && item.at > done)
                    DOTween.Call(this, item.callback);
            }
            done = local;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        private static DOTweenComponent component;

        private static void ensureComponent()
        {
            if (component == null)
            {
                active.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
        }

        public static Sequence Sequence()
        {
            ensureComponent();
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            ensureComponent();
            return new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            ensureComponent();
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.Lerp, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            ensureComponent();
            return new TweenerCore<Color>(getter, setter, endValue, duration, Color.Lerp,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return To(() => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration);
        }

        internal static Tweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength)
        {
            ensureComponent();
            return new ShakeTweener(getter, setter, duration, strength);
        }

        /// <summary>A callback that throws is logged and its tween killed.</summary>
        internal static void Call(Tween tween, TweenCallback callback)
        {
            try { callback(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                tween.killed = true;
            }
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in active.ToList())
            {
                if (tween.killed || tween.paused)
                    continue;
                tween.position += deltaTime;
                try { tween.Goto(tween.position); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tween.killed = true;
                }
                if (!tween.killed && tween.loops >= 0 && tween.position >= tween.fullDuration)
                {
                    tween.killed = true;
                    if (tween.onComplete != null)
                        Call(tween, tween.onComplete);
                }
            }
            active.RemoveAll(t => t.killed);
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener From(this Tweener t)
        {
            t.MakeFrom();
            return t;
        }
    }

    /// <summary>Controls that do nothing on a null tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// The complete flag is ignored, so the tween stops where it is and OnComplete never runs.
        /// DOTween's Kill(true) first jumps the tween to its end and fires its completion callback.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
                t.killed = true;
        }

        public static void Pause(this Tween t)
        {
            if (t != null)
                t.paused = true;
        }

        public static void Play(this Tween t)
        {
            if (t != null)
                t.paused = false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            return DOTween.Shake(() => target.transform.position, x => target.transform.position = x, duration, strength);
        }

        public static Tweener DOShakeRotation(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            return DOTween.Shake(() => target.transform.rotation.eulerAngles, x => target.transform.rotation = Quaternion.Euler(x.x, x.y, x.z), duration, strength);
        }
    }
}
