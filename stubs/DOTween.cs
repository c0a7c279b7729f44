// Stand-in for DOTween (DG.Tweening): tweens of local position, local rotation and alpha that the
// frame loop advances each frame, with easing, From, OnComplete, Kill and WaitForCompletion.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two eases exist here; a tween given none uses OutQuad, as DOTween's default does,
    /// computed as t * (2 - t).
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;

        internal abstract void Apply(float t);

        public void Kill()
        {
            active = false;
            Tweens.active.Remove(this);
        }

        internal void Update(float dt)
        {
            if (target == null)
            {
                Kill();
                return;
            }
            elapsed = Math.Min(elapsed + dt, duration);
            float t = duration > 0 ? elapsed / duration : 1f;
            Apply(ease == Ease.Linear ? t : t * (2 - t));
            if (elapsed >= duration)
            {
                Kill();
                onComplete?.Invoke();
            }
        }
    }

    /// <summary>
    /// Apply is empty and a sequence holds no tweens here, unlike DOTween, where a Sequence plays
    /// the tweens appended to it.
    /// </summary>
    public sealed class Sequence : Tween
    {
        internal override void Apply(float t)
        {
        }
    }

    /// <summary>Interpolates a Vector3 (alpha in x) from a start value to an end value.</summary>
    public sealed class Tweener : Tween
    {
        internal Vector3 from, to;
        internal Action<Vector3, Vector3, float> set;

        internal override void Apply(float t) => set(from, to, t);

        public Tweener From(float fromValue)
        {
            from = new Vector3(fromValue, 0, 0);
            Apply(0);
            return this;
        }
    }

    internal static class Tweens
    {
        internal static readonly List<Tween> active = new List<Tween>();

        internal static void Update(float dt)
        {
            foreach (var t in active.ToArray())
            {
                if (t.active)
                {
                    t.Update(dt);
                }
            }
        }

        internal static Tweener Start(UnityEngine.Object target, Vector3 from, Vector3 to, float duration, Action<Vector3, Vector3, float> set)
        {
            var t = new Tweener { target = target, from = from, to = to, duration = duration, set = set };
            active.Add(t);
            return t;
        }
    }

    public static class DOTweenModuleExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tweens.Start(target, target.localPosition, endValue, duration, (a, b, t) => target.localPosition = Vector3.Lerp(a, b, t));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Tweens.Start(target, new Vector3(target.localPosition.y, 0, 0), new Vector3(endValue, 0, 0), duration, (a, b, t) =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, Mathf.Lerp(a.x, b.x, t), p.z);
            });

        /// <summary>Fast turns the short way; FastBeyond360 turns through the whole angle.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var startRotation = target.localRotation;
            return Tweens.Start(target, target.localEulerAngles, endValue, duration, (a, b, t) =>
                target.localRotation = mode == RotateMode.Fast
                    ? Quaternion.Slerp(startRotation, Quaternion.Euler(b), t)
                    : Quaternion.Euler(Vector3.Lerp(a, b, t)));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Tweens.Start(target, new Vector3(target.color.a, 0, 0), new Vector3(endValue, 0, 0), duration, (a, b, t) =>
            {
                var c = target.color;
                target.color = new Color(c.r, c.g, c.b, Mathf.Lerp(a.x, b.x, t));
            });

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>Waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween tween) => new WaitWhileTrue(() => tween.active);
    }
}
