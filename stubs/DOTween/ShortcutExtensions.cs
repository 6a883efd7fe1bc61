// Replacement for DOTween: the shortcut tweens (DOFade, DOScale, DOAnchorPos, DOValue, ...) that the scripts call.
using System;
using UnityEngine;
using UnityEngine.UI;
using static DG.Tweening.ShortcutExtensions;

namespace DG.Tweening {
    public static class ShortcutExtensions {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration) {
            return DOTween.Play(target, duration, () => { float a = target.volume; return t => target.volume = Lerp(a, endValue, t); });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            return DOTween.Play(target, duration, () => { Vector3 a = target.localScale; return t => target.localScale = Lerp(a, endValue, t); });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) {
            return DOTween.Play(target, duration, () => {
                Vector3 a = target.localScale;
                return t => target.localScale = new Vector3(target.localScale.x, Lerp(a.y, endValue, t), target.localScale.z);
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
            return DOTween.Play(target, duration, () => { Vector3 a = target.position; return t => target.position = Lerp(a, endValue, t); });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) {
            return DOTween.Play(target, duration, () => {
                Vector3 a = target.position;
                return t => target.position = new Vector3(target.position.x, Lerp(a.y, endValue, t), target.position.z);
            });
        }

        // Random offsets in the XY plane that shrink to nothing (fadeOut); it ends where it started.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) {
            // In this stub, vibrato and randomness are ignored, and every frame jumps to a fresh
            // random point on a circle whose radius fades. In DOTween, by contrast, vibrato sets
            // how many shakes happen over the duration.
            System.Random random = new System.Random();
            return DOTween.Play(target, duration, () => {
                Vector3 a = target.position;
                return t => {
                    double angle = random.NextDouble() * Math.PI * 2;
                    float r = t >= 1 ? 0 : strength * (fadeOut ? 1 - t : 1);
                    float x = a.x + r * (float)Math.Cos(angle), y = a.y + r * (float)Math.Sin(angle);
                    target.position = new Vector3(Snap(x, snapping), Snap(y, snapping), a.z);
                };
            }).SetEase(Ease.Linear);
        }

        internal static float Lerp(float a, float b, float t) {
            return a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static float Snap(float v, bool snapping) {
            return snapping ? MathF.Round(v) : v;
        }
    }

    public static class ShortcutExtensions46 {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
            return DOTween.Play(target, duration, () => { float a = target.alpha; return t => target.alpha = Lerp(a, endValue, t); });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration) {
            return DOTween.Play(target, duration, () => {
                float a = target.color.a;
                return t => { Color c = target.color; target.color = new Color(c.r, c.g, c.b, Lerp(a, endValue, t)); };
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) {
            return DOTween.Play(target, duration, () => {
                Color a = target.color;
                return t => target.color = new Color(Lerp(a.r, endValue.r, t), Lerp(a.g, endValue.g, t),
                    Lerp(a.b, endValue.b, t), Lerp(a.a, endValue.a, t));
            });
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false) {
            return DOTween.Play(target, duration, () => {
                float a = target.value;
                return t => target.value = Snap(Lerp(a, endValue, t), snapping);
            });
        }

        // Types endValue over the old text, one more character of it as time passes.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) {
            // In this stub, richTextEnabled, scrambleMode and scrambleChars are ignored, so any
            // rich-text tag in endValue is typed out one character at a time. In DOTween, by
            // contrast, tags are kept whole while the text animates when richTextEnabled is true.
            return DOTween.Play(target, duration, () => {
                string a = target.text ?? "";
                return t => {
                    int n = (int)MathF.Round(endValue.Length * t);
                    target.text = endValue.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
                };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) {
            return DOTween.Play(target, duration, () => {
                Vector2 a = target.anchoredPosition;
                return t => target.anchoredPosition = new Vector2(Snap(Lerp(a.x, endValue.x, t), snapping),
                    Snap(Lerp(a.y, endValue.y, t), snapping));
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) {
            return DOTween.Play(target, duration, () => {
                float a = target.anchoredPosition.x;
                return t => target.anchoredPosition = new Vector2(Snap(Lerp(a, endValue, t), snapping), target.anchoredPosition.y);
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) {
            return DOTween.Play(target, duration, () => {
                float a = target.anchoredPosition.y;
                return t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Snap(Lerp(a, endValue, t), snapping));
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) {
            return DOTween.Play(target, duration, () => {
                Vector2 a = target.sizeDelta;
                return t => target.sizeDelta = new Vector2(Snap(Lerp(a.x, endValue.x, t), snapping),
                    Snap(Lerp(a.y, endValue.y, t), snapping));
            });
        }
    }
}
