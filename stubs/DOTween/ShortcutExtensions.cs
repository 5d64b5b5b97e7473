// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Unity components the game calls.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, DOTween.Lerp);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => DOTween.Make(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration, DOTween.Lerp);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.Lerp);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        // Fast: to the end rotation by the shortest way; LocalAxisAdd: rotates by endValue around the local axes.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = default;
            var t = new Tweener(target, duration);
            t.startup = () => from = target.rotation;
            // Every mode but LocalAxisAdd is treated as Fast in this stub, while DOTween handles
            // each rotate mode its own way.
            t.apply = p => target.rotation = mode == RotateMode.LocalAxisAdd
                ? from * Quaternion.Euler(endValue * p)
                : Quaternion.Slerp(from, Quaternion.Euler(endValue), p);
            return t;
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
            => DOTween.Make(target, () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.Slerp);

        /// <summary>
        /// The axisConstraint argument is ignored in this stub, so the rotation turns on all axes,
        /// while DOTween limits it to the constrained axis.
        /// </summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            Quaternion from = default, to = default;
            var t = new Tweener(target, duration);
            t.startup = () => { from = target.rotation; to = Quaternion.LookRotation(towards - target.position, up ?? Vector3.up); };
            t.apply = p => target.rotation = Quaternion.Slerp(from, to, p);
            return t;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => DOTween.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, DOTween.Lerp);

        // Image and TMP text alike
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.Lerp);

        public static Tweener DOFade(this Image target, float endValue, float duration)
            => DOTween.Make(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, DOTween.Lerp);

        public static Tweener DOIntensity(this Light target, float endValue, float duration)
            => DOTween.Make(target, () => target.intensity, v => target.intensity = v, endValue, duration, DOTween.Lerp);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
