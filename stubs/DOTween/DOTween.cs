// Stand-in for DOTween (DG.Tweening), written from the game's calls. Tweens advance with the engine
// stand-in's frame time: each takes its start value when it starts (after its delay), writes eased
// values until it reaches its end, loops (Restart or Yoyo; -1 until killed) and fires OnComplete once.
// Sequences place tweens and callbacks on one timeline. Angles are interpolated as given.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, OutCubic, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum LogBehaviour { ErrorsOnly }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        /// <summary>
        /// Tweens start Linear here. DOTween's default ease is OutQuad, so a tween with no SetEase
        /// moves differently.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal bool relative, started, killed, complete;
        internal Action onComplete;

        public float Duration() => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Moves the tween to `time` seconds after it was placed, delay included; true once it has ended.
        internal bool Goto(float time)
        {
            float t = time - delay;
            if (t < 0)
            {
                if (started)
                    Apply(0);
                return false;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            bool ended = loops >= 0 && t >= duration * loops;
            float p;
            if (ended || duration <= 0)
            {
                p = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1;
            }
            else
            {
                int loop = (int)(t / duration);
                p = t / duration - loop;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                    p = 1 - p;
            }
            Apply(p == 0 || p == 1 ? p : Evaluate(p));
            return ended;
        }

        internal virtual void Begin()
        {
        }

        internal abstract void Apply(float p);

        private float Evaluate(float p)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InSine: return 1 - MathF.Cos(p * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(p * MathF.PI / 2);
                case Ease.OutCubic: return 1 - MathF.Pow(1 - p, 3);
                case Ease.InBack: return p * p * ((s + 1) * p - s);
                case Ease.OutBack: p -= 1; return p * p * ((s + 1) * p + s) + 1;
                default: return p;
            }
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Func<Vector3> _getter;
        private readonly Action<Vector3> _setter;
        private Vector3 _start, _end;

        internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target;
            this.duration = duration;
            _getter = getter;
            _setter = setter;
            _end = endValue;
        }

        internal override void Begin()
        {
            _start = _getter();
            if (relative)
                _end = _start + _end;
        }

        internal override void Apply(float p) => _setter(_start + (_end - _start) * p);
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> _tweens = new List<(float, Tween)>();
        private readonly List<(float at, Action call)> _callbacks = new List<(float, Action)>();
        private float _lastStart, _lastTime = -1;

        public Sequence Append(Tween t)
        {
            _lastStart = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t) => Insert(_lastStart, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.active.Remove(t);
            _tweens.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.delay + t.Duration());
            return this;
        }

        public Sequence AppendCallback(Action callback)
        {
            _callbacks.Add((duration, callback));
            return this;
        }

        internal override void Apply(float p)
        {
            float now = p * duration;
            foreach (var (at, tween) in _tweens)
                tween.Goto(now - at);
            if (now < _lastTime && loopType == LoopType.Restart)
                _lastTime = -1;
            foreach (var (at, call) in _callbacks)
                if (_lastTime < at && at <= now)
                    call();
            _lastTime = now;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        private static DOTweenComponent _runner;

        /// <summary>
        /// All settings are ignored here, unlike DOTween's Init, which applies them. Safe mode is
        /// always on in Update below.
        /// </summary>
        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
        {
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Play(new Tweener(null, getter, setter, endValue, duration));
        }

        public static Sequence Sequence() => Play(new Sequence());

        /// <summary>
        /// destroy is ignored; with true, DOTween also destroys its own object and resets its
        /// settings.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            foreach (var t in active)
                t.killed = true;
            active.Clear();
        }

        internal static int Kill(object target)
        {
            var killed = active.FindAll(t => ReferenceEquals(t.target, target));
            foreach (var t in killed)
                t.killed = true;
            active.RemoveAll(t => t.killed);
            return killed.Count;
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            // A new world (the player's first frame, or a test's) drops the tweens of the last one.
            if (!_runner)
            {
                active.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }
            active.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var t in active.ToArray())
            {
                // Safe mode: a tween whose target is destroyed, or that throws, is killed.
                if (t.killed || t.target is UnityEngine.Object o && !o)
                {
                    active.Remove(t);
                    continue;
                }
                try
                {
                    t.elapsed += deltaTime;
                    if (!t.Goto(t.elapsed))
                        continue;
                    active.Remove(t);
                    t.complete = true;
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    t.killed = true;
                    active.Remove(t);
                }
            }
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update() => DOTween.Update(Time.deltaTime);
    }

    internal sealed class TweenWait : CustomYieldInstruction
    {
        private readonly Tween _tween;
        public TweenWait(Tween tween) => _tween = tween;
        public override bool keepWaiting => !_tween.complete && !_tween.killed;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween => t;

        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        }

        /// <summary>
        /// mode is ignored. In DOTween, Fast turns the shortest way and FastBeyond360 allows whole
        /// turns.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Float(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        }

        public static int DOKill(this Component target) => DOTween.Kill(target);

        private static Tweener Vector(Component target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, getter, setter, endValue, duration));
        }

        private static Tweener Float(Component target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Vector(target, () => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration);
        }
    }
}
