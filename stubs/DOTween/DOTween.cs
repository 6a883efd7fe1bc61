// Replacement for DOTween: tweens that interpolate on the engine stand-in's clock, driven by a hidden "[DOTween]" object.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening {
    public delegate void TweenCallback();
    public delegate void DOSetter<T>(T pNewValue);

    public enum Ease { Linear, InQuad, OutQuad, InCubic, InOutQuint, OutElastic, OutBounce }
    public enum ScrambleMode { None }

    public class Tweener {
        internal Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        // Reads the start value when the tween starts and returns the setter for an eased progress 0..1.
        internal Func<Action<float>> setup;
        internal Action<float> apply;
        internal bool active = true;

        // Moves to progress t (0..1); at 1 the tween completes: it is removed and its OnComplete runs.
        internal void Goto(float t) {
            if (apply == null) apply = setup();
            apply(DOTween.Evaluate(ease, t));
            if (t >= 1) {
                active = false;
                DOTween.tweens.Remove(this);
                if (onComplete != null) {
                    try { onComplete(); } catch (Exception e) { Console.Error.WriteLine("DOTween: an error inside a tween callback was taken care of: " + e); }
                }
            }
        }
    }

    public static class DOTween {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        static DOTweenComponent driver;

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) {
            return Play(null, duration, () => t => setter(startValue + (endValue - startValue) * t));
        }

        internal static Tweener Play(Object target, float duration, Func<Action<float>> setup) {
            if (driver == null) {
                GameObject go = new GameObject("[DOTween]");
                driver = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
            Tweener t = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        // Advances every live tween by dt seconds; a tween whose target was destroyed is killed.
        internal static void Update(float dt) {
            foreach (Tweener t in tweens.ToArray()) {
                if (!t.active) continue;
                if ((object)t.target != null && t.target == null) {
                    t.active = false;
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += dt;
                try {
                    t.Goto(t.duration <= 0 ? 1 : MathF.Min(t.elapsed / t.duration, 1));
                } catch (Exception e) {
                    Console.Error.WriteLine("DOTween: tween killed after an error: " + e.Message);
                    t.active = false;
                    tweens.Remove(t);
                }
            }
        }

        internal static float Evaluate(Ease ease, float t) {
            switch (ease) {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - MathF.Pow(-2 * t + 2, 5) / 2;
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t;
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * (2 * MathF.PI / 3)) + 1;
                default:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
            }
        }
    }

    // The hidden driver: its Update advances all tweens on the engine clock.
    class DOTweenComponent : MonoBehaviour {
        void Update() {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions {
        public static Tweener SetEase(this Tweener t, Ease ease) {
            t.ease = ease;
            return t;
        }

        public static Tweener OnComplete(this Tweener t, TweenCallback action) {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions {
        // With complete, the tween first jumps to its end and calls OnComplete; a null or finished tween is ignored.
        public static void Kill(this Tweener t, bool complete = false) {
            if (t == null || !t.active) return;
            if (complete && ((object)t.target == null || t.target != null)) {
                t.Goto(1);
            }
            t.active = false;
            DOTween.tweens.Remove(t);
        }
    }
}
