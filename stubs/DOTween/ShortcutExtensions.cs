// Stand-in for DOTween's shortcut extensions (DOMove, DOScale, DOScaleY, DORotateQuaternion, DOFade, DOColor, DOKill):
// each makes a tween of that value from its current value (or ChangeStartValue's) to the end value.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        /// <summary>
        /// DOTween's DOMove also takes an optional snapping flag that rounds values to whole
        /// numbers; this stub has none.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.localScale.y, v =>
            {
                Vector3 s = target.localScale;
                s.y = v;
                target.localScale = s;
            }, endValue, duration, Lerp);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new TweenerCore<Quaternion>(target, () => target.rotation, v => target.rotation = v, endValue, duration, Quaternion.SlerpUnclamped);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.alpha, v => target.alpha = v, endValue, duration, Lerp);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new TweenerCore<Color>(target, () => target.color, v => target.color = v, endValue, duration, Lerp);
        }

        // Kills the tweens of this target without completing them; returns how many.
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes an optional complete flag; this stub has none, so killed
            // tweens leave their values where the last frame put them.
            return TweenManager.Kill(target);
        }
    }
}
