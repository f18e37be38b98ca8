// Stand-in for DOTween (DG.Tweening): the transform tweens the scripts make, run each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A tween of one transform value; it starts on the next frame unless paused.</summary>
    public class Tweener
    {
        internal Transform target;
        internal float duration, elapsed;
        internal bool playing = true, started, complete, autoKill = true;
        internal Action begin;
        internal Action<float> apply;
        AnimationCurve ease;
        TweenCallback onComplete;

        public Tweener SetAutoKill(bool autoKillOnCompletion) { autoKill = autoKillOnCompletion; return this; }
        /// <summary>
        /// The curve is read at the tween's progress from 0 to 1 as it stands, unlike DOTween,
        /// which stretches that progress over the time of the curve's last key, so a curve whose
        /// keys end at a time other than 1 plays differently here.
        /// </summary>
        public Tweener SetEase(AnimationCurve animCurve) { ease = animCurve; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener Pause() { playing = false; return this; }

        /// <summary>Advances by dt; returns false once the tween is to be dropped.</summary>
        internal bool Step(float dt)
        {
            if (target == null) return false;
            if (!playing || complete) return true;
            if (!started) { started = true; begin(); }
            elapsed = Math.Min(elapsed + dt, duration);
            float t = duration > 0 ? elapsed / duration : 1;
            // DOTween's default ease is OutQuad.
            apply(ease != null ? ease.Evaluate(t) : 1 - (1 - t) * (1 - t));
            if (t < 1) return true;
            complete = true;
            playing = false;
            onComplete?.Invoke();
            return !autoKill;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Add(Transform target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            DOTweenRunner.Tweens.Add(t);
            DOTweenRunner.Ensure();
            return t;
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return Add(target, duration, () => from = target.localPosition.y, f =>
            {
                float y = from + (endValue - from) * f;
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, snapping ? MathF.Round(y) : y, p.z);
            });
        }

        /// <summary>
        /// There is no RotateMode argument, unlike DOTween's DOLocalRotate, which takes one
        /// defaulting to RotateMode.Fast; the Slerp here always takes the shortest way, so end
        /// angles of 360 or more add no extra turns.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = Quaternion.identity, to = Quaternion.Euler(endValue);
            return Add(target, duration, () => from = target.localRotation, f => target.localRotation = Quaternion.Slerp(from, to, f));
        }

        /// <summary>Plays every paused, unfinished tween on the target; returns how many.</summary>
        public static int DOPlayForward(this Component target)
        {
            int n = 0;
            foreach (Tweener t in DOTweenRunner.Tweens)
                if (t.target == target && !t.playing && !t.complete) { t.playing = true; n++; }
            return n;
        }
    }

    /// <summary>Hidden object whose Update steps all tweens each frame.</summary>
    public class DOTweenRunner : MonoBehaviour
    {
        internal static readonly List<Tweener> Tweens = new List<Tweener>();
        static DOTweenRunner instance;

        internal static void Ensure()
        {
            if (instance != null) return;
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            instance = go.AddComponent<DOTweenRunner>();
        }

        void Update()
        {
            foreach (Tweener t in Tweens.ToArray())
                if (!t.Step(Time.deltaTime)) Tweens.Remove(t);
        }
    }
}
