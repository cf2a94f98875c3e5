// Stand-in for DOTween's shortcut extensions on Transform, Material and UI Graphic (the ones the
// scripts call); each tween has its object as target and stops when that object is destroyed.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's move shortcuts, DOMove through DOLocalMoveZ, also take an optional snapping
        /// flag that rounds the tweened values to whole numbers; these take none, so their values
        /// are never snapped.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(() => target.position, v => target.position = v, endValue, duration, Lerp, target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return AxisTo(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(() => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp, target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return AxisTo(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return AxisTo(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return AxisTo(target, () => target.localPosition, v => target.localPosition = v, 2, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return AxisTo(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return AxisTo(target, () => target.localScale, v => target.localScale = v, 2, endValue, duration);
        }

        // Fast: to the given local angles by the shortest way; LocalAxisAdd: turns by them about
        // the local axes, from wherever the transform is.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                float done = 0f;
                return new Tweener(duration, target, () => done = 0f, e =>
                {
                    target.Rotate(endValue * (e - done));
                    done = e;
                });
            }
            return Tweener.Create(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (a, b, e) => Lerp(a, new Vector3(Near(a.x, b.x), Near(a.y, b.y), Near(a.z, b.z)), e), target);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Tweener.Create(() => target.color, c => target.color = c, endValue, duration, LerpColor, target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweener.Create(() => target.color, c => target.color = c, endValue, duration, LerpColor, target);
        }

        // Tweens one axis (0 x, 1 y, 2 z) of a vector property, leaving the others as they are.
        private static Tweener AxisTo(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
        {
            return Tweener.Create(() => axis == 0 ? get().x : axis == 1 ? get().y : get().z, f =>
            {
                Vector3 v = get();
                if (axis == 0)
                {
                    v.x = f;
                }
                else if (axis == 1)
                {
                    v.y = f;
                }
                else
                {
                    v.z = f;
                }
                set(v);
            }, endValue, duration, (a, b, e) => a + (b - a) * e, target);
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }

        private static Color LerpColor(Color a, Color b, float e)
        {
            return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
        }

        // The angle equal to `to` that is at most 180 degrees from `from`.
        private static float Near(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return from + d;
        }
    }
}
