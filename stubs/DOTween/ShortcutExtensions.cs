// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO... methods on transforms, UI and sprites.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>The DO... shortcuts the game calls; each tween's target is the object it was called on.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Seeded with a fixed value, so every run of this stub produces the same shake pushes,
        /// unlike DOTween, whose shakes differ each time.
        /// </summary>
        static readonly System.Random random = new System.Random(1);

        /// <summary>Kills the tweens of this target; a null target kills nothing.</summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, endValue, () => target.position.x, x =>
            {
                Vector3 v = target.position;
                v.x = Snap(x, snapping);
                target.position = v;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, endValue, () => target.position.y, y =>
            {
                Vector3 v = target.position;
                v.y = Snap(y, snapping);
                target.position = v;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec3(target, duration, endValue, () => target.localPosition,
                v => target.localPosition = snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, endValue, () => target.localPosition.y, y =>
            {
                Vector3 v = target.localPosition;
                v.y = Snap(y, snapping);
                target.localPosition = v;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec3(target, duration, endValue, () => target.localScale, v => target.localScale = v);
        }

        /// <summary>Turns the local euler angles; Fast takes the short way unless relative, LocalAxisAdd adds the angles.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener t = new Tweener(target, duration);
            Vector3 from = Vector3.zero;
            Vector3 to = endValue;
            t.startup = () =>
            {
                from = target.localEulerAngles;
                if (t.isRelative || mode == RotateMode.LocalAxisAdd)
                {
                    to = from + endValue;
                }
                else
                {
                    to = new Vector3(Near(from.x, endValue.x), Near(from.y, endValue.y), Near(from.z, endValue.z));
                }
            };
            t.apply = p => target.localEulerAngles = from + (to - from) * p;
            return t;
        }

        /// <summary>Swings the scale by punch and back, fading out, ending at the start scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Tweener t = new Tweener(target, duration) { ease = Ease.Linear };
            Vector3 from = Vector3.zero;
            t.startup = () => from = target.localScale;
            t.apply = p =>
            {
                float wave = MathF.Sin(p * Math.Max(vibrato, 1) * MathF.PI);
                if (wave < 0f)
                {
                    wave *= elasticity;
                }
                target.localScale = from + punch * (wave * (1f - p));
            };
            return t;
        }

        /// <summary>Shakes the scale in vibrato random pushes of up to strength, ending at the start scale.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            // The randomness argument is ignored here and each push takes an independent random
            // value on each axis, unlike DOTween, where randomness limits how far each shake
            // direction turns from the last one.
            Tweener t = new Tweener(target, duration) { ease = Ease.Linear };
            int steps = Math.Max(vibrato, 1);
            Vector3[] pushes = new Vector3[steps];
            Vector3 from = Vector3.zero;
            t.startup = () =>
            {
                from = target.localScale;
                for (int i = 0; i < steps; i++)
                {
                    pushes[i] = new Vector3(Spread(), Spread(), Spread());
                }
            };
            t.apply = p =>
            {
                float k = p * steps;
                int i = Math.Min((int)k, steps - 1);
                float size = strength * MathF.Sin((k - i) * MathF.PI) * (fadeOut ? 1f - p : 1f);
                target.localScale = from + pushes[i] * size;
            };
            return t;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, endValue, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping),
                (a, b) => a + b, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, endValue, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(Snap(x, snapping), target.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, endValue, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Snap(y, snapping)));
        }

        /// <summary>Moves to endValue in numJumps hops of jumpPower height.</summary>
        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Tweener t = new Tweener(target, duration) { ease = Ease.Linear };
            int jumps = Math.Max(numJumps, 1);
            Vector2 from = Vector2.zero;
            t.startup = () => from = target.anchoredPosition;
            t.apply = p =>
            {
                float hop = p * jumps - (int)(p * jumps);
                Vector2 v = from + (endValue - from) * p;
                v.y += jumpPower * 4f * hop * (1f - hop);
                target.anchoredPosition = Snap(v, snapping);
            };
            Sequence s = DOTween.Sequence();
            s.target = target;
            return s.Append(t);
        }

        /// <summary>Fades the colour's alpha only.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Float(target, duration, endValue, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Col(target, duration, endValue, () => target.color, c => target.color = c);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Col(target, duration, endValue, () => target.color, c => target.color = c);
        }

        static Tweener Float(object target, float duration, float endValue, Func<float> get, Action<float> set)
        {
            return Make(target, duration, endValue, get, set, (a, b) => a + b, (a, b, p) => a + (b - a) * p);
        }

        static Tweener Vec3(object target, float duration, Vector3 endValue, Func<Vector3> get, Action<Vector3> set)
        {
            return Make(target, duration, endValue, get, set, (a, b) => a + b, (a, b, p) => a + (b - a) * p);
        }

        static Tweener Col(object target, float duration, Color endValue, Func<Color> get, Action<Color> set)
        {
            return Make(target, duration, endValue, get, set, (a, b) => a + b, (a, b, p) => a + (b - a) * p);
        }

        /// <summary>A tween from the value read at start to endValue (or start + endValue when relative).</summary>
        static Tweener Make<T>(object target, float duration, T endValue, Func<T> get, Action<T> set, Func<T, T, T> add, Func<T, T, float, T> lerp)
        {
            Tweener t = new Tweener(target, duration);
            T from = endValue;
            T to = endValue;
            t.startup = () =>
            {
                from = get();
                to = t.isRelative ? add(from, endValue) : endValue;
            };
            t.apply = p => set(lerp(from, to, p));
            return t;
        }

        static float Snap(float v, bool snapping)
        {
            return snapping ? MathF.Round(v) : v;
        }

        static Vector2 Snap(Vector2 v, bool snapping)
        {
            return new Vector2(Snap(v.x, snapping), Snap(v.y, snapping));
        }

        /// <summary>The angle b moved by whole turns to within half a turn of a.</summary>
        static float Near(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return a + d;
        }

        static float Spread()
        {
            return (float)(random.NextDouble() * 2.0 - 1.0);
        }
    }
}
