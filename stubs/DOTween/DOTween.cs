// Working replacement of the DOTween library (DG.Tweening), written from the calls the seat makes:
// tweens and sequences that interpolate for real as the engine stand-in steps frames. A tween takes
// its start values on its first step, and a zero-length tween completes on that step.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        Linear,
        InOutQuint
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        private float _elapsed;
        private bool _started;
        private bool _completed;
        private bool _killed;

        internal float FullDuration
        {
            get { return duration * loops; }
        }

        /// <summary> Moves to the given time from the start; completes at the end. </summary>
        internal void Goto(float time)
        {
            if (!_started)
            {
                _started = true;
                Startup ();
            }
            _elapsed = Math.Min (time, FullDuration);
            Render (_elapsed);
            if (_elapsed >= FullDuration && !_completed)
            {
                _completed = true;
                if (onComplete != null)
                {
                    onComplete ();
                }
            }
        }

        internal void Update(float deltaTime)
        {
            Goto (_elapsed + deltaTime);
            if (_completed)
            {
                Kill ();
            }
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Render(float time);

        /// <summary> Stops the tween; with complete, it first goes to its end and runs OnComplete. </summary>
        public void Kill(bool complete = false)
        {
            if (_killed)
            {
                return;
            }
            if (complete)
            {
                Goto (FullDuration);
            }
            _killed = true;
            DOTween.Remove (this);
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitWhile (() => !_killed && !_completed);
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Action _startup;
        private readonly Action<float> _apply;

        internal Tweener(Action startup, Action<float> apply)
        {
            _startup = startup;
            _apply = apply;
        }

        internal override void Startup()
        {
            _startup ();
        }

        internal override void Render(float time)
        {
            float k = 1f;
            if (duration > 0f)
            {
                // A loop count of -1 makes the full length negative here, so the time is clamped
                // to it and the tween completes on its first step, while DOTween treats -1 as
                // looping forever.
                int loop = Math.Min ((int)(time / duration), loops - 1);
                k = (time - loop * duration) / duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    k = 1f - k;
                }
            }
            switch (ease)
            {
                case Ease.OutQuad:
                    k = k * (2f - k);
                    break;
                case Ease.InOutQuint:
                    k = k < 0.5f ? 16f * k * k * k * k * k : 1f - (float)Math.Pow (2f - 2f * k, 5) / 2f;
                    break;
            }
            _apply (k);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove (t);
            _items.Add (new KeyValuePair<float, Tween> (atPosition, t));
            duration = Math.Max (duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence Append(Tween t)
        {
            return Insert (duration, t);
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        /// <summary>
        /// Children are driven by the total time with no loop handling. SetLoops on a sequence
        /// therefore only lengthens it, and its children stay at their ends after the first pass,
        /// unlike DOTween, which replays them on each loop.
        /// </summary>
        internal override void Render(float time)
        {
            foreach (KeyValuePair<float, Tween> item in _items)
            {
                if (time >= item.Key)
                {
                    item.Value.Goto (time - item.Key);
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _component;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Play (() => from = getter (), k => setter (from + (endValue - from) * k), duration);
        }

        public static Sequence Sequence()
        {
            return Add (new Sequence ());
        }

        /// <summary>
        /// Returns nothing here, while DOTween's KillAll returns how many tweens it killed.
        /// </summary>
        public static void KillAll()
        {
            foreach (Tween t in _tweens.ToArray ())
            {
                t.Kill ();
            }
        }

        internal static Tweener Play(Action startup, Action<float> apply, float duration)
        {
            return Add (new Tweener (startup, apply) { duration = duration });
        }

        internal static void Remove(Tween t)
        {
            _tweens.Remove (t);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in _tweens.ToArray ())
            {
                if (_tweens.Contains (t))
                {
                    t.Update (deltaTime);
                }
            }
        }

        private static T Add<T>(T t) where T : Tween
        {
            if (_component == null)
            {
                _component = new GameObject ("[DOTween]").AddComponent<DOTweenComponent> ();
            }
            _tweens.Add (t);
            return t;
        }
    }

    /// <summary> Steps the tweens from the engine's frame, as the library's own updater does. </summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update (Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Play (() => from = target.position, k => target.position = Vector3.Lerp (from, endValue, k), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Play (() => from = target.localPosition, k => target.localPosition = Vector3.Lerp (from, endValue, k), duration);
        }

        /// <summary>
        /// The rotate mode is ignored and each Euler angle is lerped on its own, so a turn from 350
        /// to 10 degrees passes through 180, where DOTween's Fast mode takes the shortest way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Play (() => from = target.eulerAngles, k => target.eulerAngles = Vector3.Lerp (from, endValue, k), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Play (() => from = target.localScale, k => target.localScale = Vector3.Lerp (from, endValue, k), duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale (Vector3.one * endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Play (() => from = target.color, k => target.color = Color.Lerp (from, endValue, k), duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To (() => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2 (x, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To (() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2 (target.anchoredPosition.x, y), endValue, duration);
        }
    }
}
