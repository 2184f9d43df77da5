/*
 * Stand-in for DOTween: the tweens the scripts start (local X move, image colour), stepped frame by
 * frame on the engine's loop with DOTween's default ease, OnComplete at the end, DOKill to stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static ShortcutExtensions() => Engine.Ticked += Step;

        static Tweener Add(Component target, float duration, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            var from = target.localPosition.x;
            return Add(target, duration, k => target.localPosition = new Vector3(from + (endValue - from) * k, target.localPosition.y, target.localPosition.z));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            var from = target.color;
            return Add(target, duration, k => target.color = Color.Lerp(from, endValue, k));
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static int DOKill(this Component target) => tweens.RemoveAll(t => t.target == target);

        static void Step()
        {
            foreach (var tween in tweens.ToList().Where(tweens.Contains))
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                var t = Mathf.Clamp01(tween.elapsed / tween.duration);
                // t * (2 - t) is the OutQuad curve, which is DOTween's default ease. This stub has
                // no SetEase, so every tween here runs on that curve.
                tween.apply(t * (2 - t));
                if (t < 1) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
