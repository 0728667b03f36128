// Stand-in for DOTween (DG.Tweening), the tweening asset: a small working replacement. Tweens play on their own from
// the next frame of the host clock, read their start value when they start (after their delay), ease, loop, call
// OnComplete once, and can be killed; a tween appended to a Sequence is played by the Sequence. A tween whose target
// object was destroyed stops.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only these five eases; DOTween's Ease enum has many more, such as the Sine,
    /// Expo, Back, Elastic and Bounce families.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutCubic,
        Flash
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// This stub has only two modes; DOTween also has WorldAxisAdd and LocalAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool isIndependentUpdate;
        internal bool isSequenced;
        internal bool active = true;
        internal bool isComplete;
        private bool started;
        private float delayElapsed;
        private float elapsed;
        private int renderedLoops;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        // Length of one loop.
        internal abstract float Duration { get; }

        internal float TotalDuration
        {
            get { return Duration * (loops < 0 ? 1 : loops); }
        }

        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        // Reads the start values; runs once, when the tween (or the sequence that owns it) first reaches it.
        internal virtual void Startup()
        {
        }

        // Sets the target to the eased position (0 = start, 1 = end) of the given loop.
        internal abstract void Apply(float eased, int loopIndex);

        private void EnsureStarted()
        {
            if (started)
                return;
            started = true;
            Startup();
        }

        private void Render(int loopIndex, float loopTime)
        {
            float d = Duration;
            bool backward = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            float t = backward ? d - loopTime : loopTime;
            float fraction = d > 0f ? t / d : 1f;
            Apply(EaseCurve.Evaluate(easeType, fraction), loopIndex);
        }

        internal void Update(float deltaTime)
        {
            if (!started)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                    return;
                deltaTime = delayElapsed - delay;
                EnsureStarted();
            }
            elapsed += deltaTime;
            float d = Duration;
            if (d <= 0f)
            {
                Render(loops < 0 ? 0 : loops - 1, 0f);
                Finish();
                return;
            }
            int loopIndex = (int)(elapsed / d);
            bool done = loops >= 0 && loopIndex >= loops;
            // Every loop passed since the last frame is rendered to its end, so sequence callbacks in it still run.
            while (renderedLoops < (done ? loops : loopIndex))
            {
                Render(renderedLoops, d);
                renderedLoops++;
                if (!active)
                    return;
            }
            if (done)
                Finish();
            else
                Render(loopIndex, elapsed - loopIndex * d);
        }

        // Played by a sequence: time is this tween's own time since the sequence reached it (infinite loops play once).
        internal void RenderInSequence(float time)
        {
            EnsureStarted();
            int count = loops < 0 ? 1 : loops;
            float d = Duration;
            int loopIndex = d > 0f ? Math.Min((int)(time / d), count - 1) : count - 1;
            Render(loopIndex, time - loopIndex * d);
        }

        internal void FinishInSequence()
        {
            isComplete = true;
            onComplete?.Invoke();
        }

        private void Finish()
        {
            if (!active)
                return;
            active = false;
            isComplete = true;
            onComplete?.Invoke();
        }

        internal void DoKill(bool complete)
        {
            if (!active)
                return;
            if (complete)
            {
                EnsureStarted();
                Render(loops < 0 ? renderedLoops : loops - 1, Duration);
                Finish();
            }
            else
                active = false;
        }
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Action startup;
        private readonly Action<float> setAt;

        // setAt receives the position along start..end (0 = start, 1 = end; more than 1 on incremental loops).
        internal Tweener(object target, float duration, Action startup, Action<float> setAt)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.setAt = setAt;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override void Startup()
        {
            startup?.Invoke();
        }

        internal override void Apply(float eased, int loopIndex)
        {
            setAt((loopType == LoopType.Incremental ? loopIndex : 0) + eased);
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> items = new List<Item>();
        private float duration;
        private float lastInsertAt;
        private int currentLoop = -1;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal void InsertAt(float at, Tween tween)
        {
            tween.isSequenced = true;
            items.Add(new Item { at = at, tween = tween });
            lastInsertAt = at;
            duration = Math.Max(duration, at + tween.TotalDuration);
        }

        internal void DoAppend(Tween tween)
        {
            InsertAt(duration, tween);
        }

        internal void DoJoin(Tween tween)
        {
            InsertAt(lastInsertAt, tween);
        }

        internal void DoAppendInterval(float interval)
        {
            // An interval leaves the join point unchanged, so in this stub a Join after
            // AppendInterval lands at the insert time of the last tween or callback before the
            // interval; in DOTween, a Join after an interval goes to the time where the interval
            // starts.
            duration += interval;
        }

        internal void DoAppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            lastInsertAt = duration;
        }

        internal override void Apply(float eased, int loopIndex)
        {
            if (loopIndex != currentLoop)
            {
                currentLoop = loopIndex;
                foreach (Item item in items)
                    item.done = false;
            }
            float time = eased * duration;
            foreach (Item item in items.ToArray())
            {
                if (!active)
                    return;
                if (time < item.at)
                    continue;
                if (item.callback != null)
                {
                    if (!item.done)
                    {
                        item.done = true;
                        item.callback();
                    }
                    continue;
                }
                Tween tween = item.tween;
                if (!tween.active || tween.TargetDestroyed)
                    continue;
                float total = tween.TotalDuration;
                bool reachedEnd = time >= item.at + total;
                tween.RenderInSequence(reachedEnd ? total : time - item.at);
                if (reachedEnd && !item.done)
                {
                    item.done = true;
                    tween.FinishInSequence();
                }
            }
        }
    }

    // The running tweens, advanced once a frame by the host clock.
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static void Add(Tween tween)
        {
            if (!hooked)
            {
                hooked = true;
                Host.Frame += Update;
            }
            tweens.Add(tween);
        }

        // For Host.Reset: a fresh scene has no tweens.
        internal static void Clear()
        {
            tweens.Clear();
        }

        internal static int KillByTarget(Component target, bool complete)
        {
            int killed = 0;
            Transform transform = target.transform;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || tween.isSequenced)
                    continue;
                if (ReferenceEquals(tween.target, target) || ReferenceEquals(tween.target, transform))
                {
                    tween.DoKill(complete);
                    killed++;
                }
            }
            return killed;
        }

        private static void Update()
        {
            // Tweens made during this update start on the next frame.
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || tween.isSequenced)
                    continue;
                if (tween.TargetDestroyed)
                {
                    tween.active = false;
                    continue;
                }
                tween.Update(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active || t.isSequenced);
        }
    }

    internal static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t >= 1f)
                return 1f;
            if (t <= 0f)
                return 0f;
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
                case Ease.Flash:
                    // Flashes between start and end: start -> end -> start -> end.
                    return (1f - (float)Math.Cos(t * 3f * Math.PI)) / 2f;
                default:
                    return t;
            }
        }
    }

    internal sealed class TweenWait : YieldInstruction
    {
        private readonly Tween tween;

        internal TweenWait(Tween tween)
        {
            this.tween = tween;
        }

        internal override bool KeepWaiting
        {
            get { return tween.active && !tween.isComplete; }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(null, duration, () => start = getter(), p => setter(start + (endValue - start) * p));
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence sequence = new Sequence();
            sequence.DoAppendInterval(delay);
            sequence.DoAppendCallback(callback);
            sequence.isIndependentUpdate = ignoreTimeScale;
            return sequence;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return MoveTween(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return MoveTween(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return MoveTween(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotateTween(target, duration, () => target.eulerAngles, r => target.rotation = r, endValue, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotateTween(target, duration, () => target.localEulerAngles, r => target.localRotation = r, endValue, mode);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = Quaternion.identity;
            return new Tweener(target, duration, () => start = target.rotation, p => target.rotation = Quaternion.Slerp(start, endValue, p));
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return JumpTween(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration, snapping);
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return JumpTween(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration, snapping);
        }

        // Shakes the scale around its start value in random directions; the shakes shrink to nothing when fadeOut
        // is set, and the scale ends where it started.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 start = Vector3.one;
            Vector3[] points = null;
            Tweener tweener = new Tweener(target, duration, () =>
            {
                start = target.localScale;
                points = ShakePoints(duration, strength, vibrato, randomness, fadeOut);
            }, p =>
            {
                float position = Mathf.Clamp01(p) * (points.Length - 1);
                int index = Math.Min((int)position, points.Length - 2);
                target.localScale = start + Vector3.LerpUnclamped(points[index], points[index + 1], position - index);
            });
            tweener.easeType = Ease.Linear;
            return tweener;
        }

        /// <summary>
        /// This stub also kills tweens whose target is the component's Transform, so DOKill on any
        /// component stops that object's transform tweens; DOTween kills only tweens whose target
        /// is the component itself.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        private static Tweener MoveTween(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, bool snapping)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = get(), p => set(Snap(Vector3.LerpUnclamped(start, endValue, p), snapping)));
        }

        private static Tweener RotateTween(Transform target, float duration, Func<Vector3> getEuler, Action<Quaternion> set, Vector3 endValue, RotateMode mode)
        {
            Vector3 start = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(target, duration, () =>
            {
                start = getEuler();
                change = endValue - start;
                if (mode == RotateMode.Fast)
                    change = new Vector3(ShortestAngle(change.x), ShortestAngle(change.y), ShortestAngle(change.z));
            }, p => set(Quaternion.Euler(start + change * p)));
        }

        private static Sequence JumpTween(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            int jumps = Math.Max(1, numJumps);
            Vector3 start = Vector3.zero;
            Tweener jump = new Tweener(target, duration, () => start = get(), p =>
            {
                Vector3 value = Vector3.LerpUnclamped(start, endValue, p);
                float f = p * jumps;
                f -= (float)Math.Floor(f);
                value.y += jumpPower * 4f * f * (1f - f);
                set(Snap(value, snapping));
            });
            jump.easeType = Ease.Linear;
            Sequence sequence = new Sequence();
            sequence.target = target;
            sequence.DoAppend(jump);
            return sequence;
        }

        private static Vector3[] ShakePoints(float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            int shakes = Math.Max(1, (int)Math.Round(vibrato * duration));
            Vector3[] points = new Vector3[shakes + 2];
            // randomness 0 shakes back and forth along one line; 180 picks each direction freely.
            float freedom = Mathf.Clamp01(randomness / 180f);
            Vector3 direction = RandomDirection();
            for (int i = 1; i <= shakes; i++)
            {
                if (i > 1)
                {
                    direction = (direction * -(1f - freedom) + RandomDirection() * freedom).normalized;
                    if (direction == Vector3.zero)
                        direction = RandomDirection();
                }
                float size = fadeOut ? strength * (1f - (i - 1f) / shakes) : strength;
                points[i] = direction * size;
            }
            return points;
        }

        private static Vector3 RandomDirection()
        {
            Vector3 v = UnityEngine.Random.insideUnitSphere;
            return v == Vector3.zero ? Vector3.up : v.normalized;
        }

        private static float ShortestAngle(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
                angle -= 360f;
            else if (angle <= -180f)
                angle += 360f;
            return angle;
        }

        internal static Vector3 Snap(Vector3 value, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z)) : value;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.anchoredPosition.x, p =>
            {
                Vector2 position = target.anchoredPosition;
                float x = start + (endValue - start) * p;
                position.x = snapping ? (float)Math.Round(x) : x;
                target.anchoredPosition = position;
            });
        }

        public static Tweener DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.color.a, p =>
            {
                Color color = target.color;
                color.a = start + (endValue - start) * p;
                target.color = color;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (t != null)
                s.DoAppend(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (t != null)
                s.DoJoin(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.DoAppendInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (callback != null)
                s.DoAppendCallback(callback);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        // -1 loops forever (once inside a sequence).
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }

        // Tweens play on their own from the next frame; Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenWait(t);
        }
    }
}
