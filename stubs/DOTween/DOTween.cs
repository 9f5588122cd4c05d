// Small working replacement of the DG.Tweening library (no registry serves it), written from its
// callers in the game: sequences, eases, loops, and the transform and image tweens that the game
// starts. Tweens advance with the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's Ease has many more members, Linear among them. Only these six exist here.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InSine,
        OutSine,
        OutBounce,
        InBack,
        OutBack
    }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal float duration;
        internal int loops = 1;
        internal TweenCallback onKill;
        internal bool killed;
        private float elapsed;

        /// <summary>Puts the tween at a time of its own; false when its target is gone.</summary>
        internal abstract bool Goto(float time);

        internal abstract bool Rewind();

        /// <summary>Loops (-1 forever) go back to the start; a finished tween is killed, and one whose
        /// target is gone dies quietly.</summary>
        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            while (loops != 1 && duration > 0 && elapsed >= duration)
            {
                if (!Goto(duration) || !Rewind())
                {
                    killed = true;
                    return;
                }
                elapsed -= duration;
                loops -= loops > 0 ? 1 : 0;
            }
            if (!Goto(Math.Min(elapsed, duration)))
            {
                killed = true;
            }
            else if (elapsed >= duration)
            {
                Kill();
            }
        }

        /// <summary>
        /// DOTween's Kill takes an optional complete argument that first sends the tween to its
        /// end. This Kill has none, so it always leaves the target where it is.
        /// </summary>
        public void Kill()
        {
            if (!killed)
            {
                killed = true;
                Engine.Guard(() => onKill?.Invoke());
            }
        }
    }

    /// <summary>Reads its start values when it starts, then eases from them to its end.</summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly Func<Action<float>> start;
        private Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            DOTween.tweens.Add(this);
        }

        internal override bool Goto(float time)
        {
            if (!target)
            {
                return false;
            }
            apply = apply ?? start();
            apply(Evaluate(duration > 0 ? Mathf.Clamp01(time / duration) : 1));
            return true;
        }

        internal override bool Rewind() => apply == null || Goto(0);

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InBack:
                    return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * (2.70158f * t + 1.70158f) + 1;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2 / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return t * (2 - t);
            }
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline.</summary>
    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        private float previous = -1;

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add((atPosition, t, null));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        /// <summary>
        /// A sequence's own ease is never read here. DOTween eases a whole sequence's timeline by
        /// the ease set on it.
        /// </summary>
        internal override bool Goto(float time)
        {
            foreach (var (at, tween, callback) in items.ToArray())
            {
                if (callback != null && previous < at && at <= time)
                {
                    Engine.Guard(() => callback());
                }
                else if (tween != null && time >= at && previous < at + tween.duration && !tween.Goto(time - at))
                {
                    return false;
                }
            }
            previous = time;
            return true;
        }

        internal override bool Rewind()
        {
            previous = -1;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].tween != null && !items[i].tween.Rewind())
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.tweenUpdate += () =>
            {
                foreach (Tween t in tweens.ToArray())
                {
                    if (!t.killed)
                    {
                        t.Advance(Time.deltaTime);
                    }
                }
                tweens.RemoveAll(t => t.killed);
            };
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            tweens.Add(sequence);
            return sequence;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// DOTween's SetLoops also takes a LoopType such as Yoyo or Incremental. This one has no
        /// such argument, and every loop restarts from the start values.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Vector3.Lerp(from, endValue, p);
            });

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = Vector3.Lerp(from, endValue, p);
            });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return p => target.localPosition = Vector3.Lerp(from, endValue, p);
            });

        /// <summary>Adds its own change to the position, so that other tweens can move it too.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Vector3 moved = Vector3.zero;
                return p =>
                {
                    target.localPosition += byValue * p - moved;
                    moved = byValue * p;
                };
            });

        /// <summary>
        /// DOTween's DORotate takes a RotateMode and by default turns the shortest way. This one
        /// lerps each Euler angle, so going from 350 to 10 degrees turns back through 340 degrees.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.rotation.eulerAngles;
                return p => target.rotation = Quaternion.Euler(Vector3.Lerp(from, endValue, p));
            });

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return p => target.color = Color.Lerp(from, endValue, p);
            });
    }
}
