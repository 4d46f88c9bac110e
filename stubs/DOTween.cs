// Small working replacement for DOTween: the tweens the game starts really run over the frames,
// updated by one hidden runner that is kept across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InOutSine,
        OutBounce
    }

    public enum LinkBehaviour
    {
        KillOnDestroy
    }

    public delegate void TweenCallback();

    public class Tween
    {
        private readonly Object target;
        private readonly float duration;
        private readonly Action<float> apply;
        private GameObject link;
        // Below 0 while the delay runs.
        private float time;
        private Ease ease = Ease.OutQuad;
        private TweenCallback onComplete;

        /// <param name="apply">Sets the value for an eased 0..1.</param>
        internal Tween(Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            time = -delay;
            return this;
        }

        /// <summary>
        /// The behaviour argument is ignored. Step stops a tween once its linked object is
        /// destroyed, which is what DOTween does for KillOnDestroy, the only value of the enum
        /// here.
        /// </summary>
        public Tween SetLink(GameObject gameObject, LinkBehaviour behaviour)
        {
            link = gameObject;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <returns>Whether the tween is still running.</returns>
        internal bool Step(float deltaTime)
        {
            if (target == null || (link is not null && link == null))
                return false;
            time += deltaTime;
            if (time < 0f)
                return true;
            float t = Math.Min(1f, time / duration);
            apply(Evaluate(t));
            if (t < 1f)
                return true;
            onComplete?.Invoke();
            return false;
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InOutSine:
                    return (1f - MathF.Cos(MathF.PI * t)) / 2f;
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1f / d)
                        return n * t * t;
                    if (t < 2f / d)
                        return n * (t -= 1.5f / d) * t + 0.75f;
                    if (t < 2.5f / d)
                        return n * (t -= 2.25f / d) * t + 0.9375f;
                    return n * (t -= 2.625f / d) * t + 0.984375f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner runner;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                var go = new GameObject("DOTween");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.Step(Time.deltaTime))
                    tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        // Each start value is read at the first step, once the delay is over.
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3? start = null;
            return new Tween(target, duration, t => target.localScale = Vector3.Lerp(start ??= target.localScale, Vector3.one * endValue, t));
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3? start = null;
            return new Tween(target, duration, t => target.position = Vector3.Lerp(start ??= target.position, endValue, t));
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion? start = null;
            return new Tween(target, duration, t => target.rotation = Quaternion.Slerp(start ??= target.rotation, Quaternion.Euler(endValue), t));
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float? start = null;
            return new Tween(target, duration, t => target.color.a = (start ??= target.color.a) + (endValue - start.Value) * t);
        }
    }
}
