// Stand-in for the DOTween library (DG.Tweening): tweens of a transform's position, scale and
// rotation that really run on the engine stand-in's player loop, with the eases the game names.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InBack, OutBack, InQuint, InCubic, OutCubic }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object target;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 from, to;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal bool speedBased, started, killed;
        internal Ease ease = Ease.OutQuad;
        internal Action onComplete;

        public Tween OnComplete(Action action) { onComplete = action; return this; }
        public Tween SetEase(Ease value) { ease = value; return this; }
        public Tween SetDelay(float value) { delay = value; return this; }
        public Tween SetLoops(int value) { loops = value; return this; }
        public Tween SetSpeedBased(bool value = true) { speedBased = value; return this; }
        public void Kill() => killed = true;

        /// <summary>Moves the value; true once the tween has finished.</summary>
        internal bool Update(float deltaTime)
        {
            if (killed) return true;
            if (delay > 0)
            {
                delay -= deltaTime;
                if (delay > 0) return false;
                deltaTime = -delay;
            }
            if (!started)
            {
                started = true;
                from = getter();
                if (speedBased) duration = (to - from).magnitude / duration;
            }
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
            setter(from + (to - from) * Evaluate(t));
            if (t < 1) return false;
            if (loops < 0 || --loops > 0)
            {
                elapsed = 0;
                return false;
            }
            onComplete?.Invoke();
            return true;
        }

        float Evaluate(float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return (back + 1) * t * t * t - back * t * t;
                case Ease.OutBack: return 1 + (back + 1) * (t - 1) * (t - 1) * (t - 1) + back * (t - 1) * (t - 1);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween
    {
        static List<Tween> tweens;
        static List<Tween> Tweens => tweens ??= new List<Tween>();

        internal static Tween Add(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration)
        {
            var tween = new Tween { target = target, getter = getter, setter = setter, to = to, duration = duration };
            Tweens.Add(tween);
            return tween;
        }

        public static void Kill(object target)
        {
            foreach (var tween in Tweens)
                if (tween.target == target) tween.Kill();
        }

        /// <summary>Called by the engine stand-in once a frame.</summary>
        public static void Update(float deltaTime)
        {
            foreach (var tween in new List<Tween>(Tweens))
                if (tween.Update(deltaTime)) Tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform transform, Vector3 to, float duration) =>
            DOTween.Add(transform, () => transform.position, v => transform.position = v, to, duration);

        public static Tween DOScale(this Transform transform, Vector3 to, float duration) =>
            DOTween.Add(transform, () => transform.localScale, v => transform.localScale = v, to, duration);

        /// <summary>
        /// The mode argument is ignored here: the Euler angles are blended straight from their
        /// start values to their end values, whereas DOTween's Fast mode takes the shortest turn.
        /// </summary>
        public static Tween DORotate(this Transform transform, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Add(transform, () => transform.eulerAngles, v => transform.eulerAngles = v, to, duration);

        public static void DOKill(this Transform transform) => DOTween.Kill(transform);
    }
}
