// Stand-in for Demigiant DOTween (DG.Tweening, DG.Tweening.Core): only the API src/ calls.
// Tweens advance on UnityEngine.Engine.OnFrame by Time.deltaTime; all are dropped on Engine.OnReset.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only five eases are defined here. DOTween's Ease has many more, such as InQuad or OutBack.
    /// </summary>
    public enum Ease { Linear, OutSine, InOutSine, OutQuad, OutExpo }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayed, position;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal bool started, playing = true, complete, killed;
        internal TweenCallback onUpdate, onComplete;

        internal abstract void Begin();
        internal abstract void Apply(float eased);

        internal float Eval(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                default: return -t * (t - 2);
            }
        }

        internal void Tick(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            if (!playing) return;
            if (delayed < delay)
            {
                delayed += dt;
                if (delayed < delay) return;
                dt = delayed - delay;
            }
            if (!started) { started = true; Begin(); }
            position += dt;
            if (position >= duration)
            {
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops) { Finish(); return; }
                position = duration > 0 ? position % duration : 0;
            }
            Apply(Eval(duration > 0 ? position / duration : 1));
            onUpdate?.Invoke();
        }

        internal void Finish()
        {
            if (!started) { started = true; Begin(); }
            Apply(1);
            onUpdate?.Invoke();
            complete = true;
            playing = false;
            killed = true; // auto-kill on completion
            onComplete?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void SetFrom();
    }

    internal sealed class Tweener<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        T start, end;
        bool from;

        internal Tweener(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.lerp = lerp;
            DOTween.Add(this);
        }

        internal override void Begin() { if (!from) start = get(); }
        internal override void Apply(float eased) => set(lerp(start, end, eased));

        // From(): the given value becomes the start, the current value the end; jumps there at once
        internal override void SetFrom() { from = true; start = end; end = get(); set(start); }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            Engine.OnFrame += Update;
            Engine.OnReset += () => { s_Tweens.ForEach(t => t.killed = true); s_Tweens.Clear(); };
        }

        internal static void Add(Tween t) => s_Tweens.Add(t);

        // The target's live tweens killed (complete: each first jumps to its end); how many there were
        internal static int Kill(object target, bool complete)
        {
            var found = s_Tweens.FindAll(t => !t.killed && ReferenceEquals(t.target, target));
            found.ForEach(t => t.Kill(complete));
            return found.Count;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in s_Tweens.ToArray())
            {
                if (t.killed) continue;
                try { t.Tick(dt); }
                catch (Exception e)
                {
                    // DOTween's safe mode: an error inside a tween or its callbacks kills it with a warning
                    t.killed = true;
                    Debug.LogWarning("DOTween: an error inside a tween was silently taken care of: " + e);
                }
            }
            s_Tweens.RemoveAll(t => t.killed);
        }

        /// <summary>
        /// Only an int overload exists here. DOTween.To also has float, vector, color and other
        /// overloads.
        /// </summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new Tweener<int>(null, () => getter(), v => setter(v), endValue, duration,
                (a, b, e) => (int)Math.Round(a + (b - a) * (double)e));

        // e == 1 gives exactly the end value
        internal static float Lerp(float a, float b, float e) => e == 1 ? b : a + (b - a) * e;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e) => e == 1 ? b : a + (b - a) * e;
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float e) => e == 1 ? b : a + (b - a) * e;
        internal static float Round(float v) => (float)Math.Round(v);
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Finish();
            t.killed = true;
        }

        public static bool IsPlaying(this Tween t) => t != null && !t.killed && t.playing;

        public static bool IsComplete(this Tween t) => t != null && !t.killed && t.complete;

        public static void TogglePause(this Tween t)
        {
            if (t != null && !t.killed) t.playing = !t.playing;
        }
    }

    /// <summary>
    /// DOTween's SetAutoKill, which can keep a finished tween alive, is absent here, so every tween
    /// in this stub is killed when it completes.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        /// <summary>
        /// There is no LoopType argument, so each loop restarts from the start, as DOTween's
        /// default Restart does. Yoyo and Incremental loops can't be chosen here.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T From<T>(this T t) where T : Tweener { if (t != null && !t.killed) t.SetFrom(); return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector3Tween(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false) =>
            new Tweener<Vector3>(tr, get, snapping ? v => set(new Vector3(DOTween.Round(v.x), DOTween.Round(v.y), DOTween.Round(v.z))) : set,
                end, duration, DOTween.Lerp);

        static Tweener FloatTween(object target, Func<float> get, Action<float> set, float end, float duration) =>
            new Tweener<float>(target, get, set, end, duration, DOTween.Lerp);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            FloatTween(target, () => target.position.x, v => { var p = target.position; p.x = v; target.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            FloatTween(target, () => target.position.y, v => { var p = target.position; p.y = v; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, true, endValue, duration, mode);

        // Euler tween: Fast takes the shortest way per axis, FastBeyond360 goes the full distance,
        // LocalAxisAdd turns by endValue around the object's own axes.
        static Tweener Rotate(Transform tr, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                Vector3 applied = Vector3.zero;
                return Vector3Tween(tr, () => applied = Vector3.zero, v => { tr.Rotate(v - applied); applied = v; }, endValue, duration);
            }
            Action<Vector3> set = local ? v => tr.localEulerAngles = v : v => tr.eulerAngles = v;
            return new Tweener<Vector3>(tr, () => local ? tr.localEulerAngles : tr.eulerAngles, set, endValue, duration,
                (a, b, e) => mode == RotateMode.Fast
                    ? a + new Vector3(Shortest(b.x - a.x), Shortest(b.y - a.y), Shortest(b.z - a.z)) * e
                    : DOTween.Lerp(a, b, e));
        }

        static float Shortest(float d)
        {
            d %= 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato, elasticity);

        // Decaying oscillation around the start value (back-swings scaled by elasticity); ends on the start value.
        static Tweener Punch(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int swings = Math.Max(2, (int)(vibrato * duration));
            return new Tweener<Vector3>(tr, get, set, punch, duration, (a, p, e) =>
            {
                float s = (float)Math.Sin(e * Math.PI * swings) * (1 - e);
                return a + p * (s < 0 ? s * elasticity : s);
            }).SetEase(Ease.Linear);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            new Tweener<float>(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; },
                endValue, duration, DOTween.Lerp);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tweener<float>(target, () => target.alpha, v => target.alpha = v, endValue, duration, DOTween.Lerp);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            new Tweener<float>(target, () => target.fillAmount, v => target.fillAmount = v,
                Math.Clamp(endValue, 0f, 1f), duration, DOTween.Lerp);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            new Tweener<Vector2>(target, () => target.anchoredPosition,
                v => target.anchoredPosition = snapping ? new Vector2(DOTween.Round(v.x), DOTween.Round(v.y)) : v,
                endValue, duration, DOTween.Lerp);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            new Tweener<float>(target, () => target.anchoredPosition.x,
                v => { var p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration, DOTween.Lerp);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            new Tweener<Vector2>(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, DOTween.Lerp);

        // Typewriter: shows the first part of the end text in proportion to the tween's progress.
        public static Tweener DOText(this Text target, string endValue, float duration) =>
            new Tweener<string>(target, () => target.text, v => target.text = v, endValue, duration,
                (a, b, e) => b.Substring(0, (int)Math.Round(b.Length * (double)e)));
    }
}
