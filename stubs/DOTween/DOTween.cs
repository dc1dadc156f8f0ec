// Replacement for DOTween, running on the Unity stand-in: tweens of transforms and sprite
// renderers over game time, advanced each frame by a behaviour on an object of their own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutBack, InOutBack, OutBounce }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum ShakeRandomnessMode { Full }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target, id;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, paused, complete, killed;
        internal TweenCallback onComplete;
        internal Func<Action<float>> begin;
        Action<float> apply;

        internal void Update(float deltaTime)
        {
            if (paused || complete || killed) return;
            if (target is UnityEngine.Object obj && obj == null)
            {
                killed = true;
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay) return;
            apply ??= begin();
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(Evaluate(ease, t));
            if (t < 1) return;
            complete = true;
            killed = autoKill;
            onComplete?.Invoke();
        }

        internal void Restart()
        {
            elapsed = 0;
            complete = killed = paused = false;
            apply?.Invoke(0);
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.OutBack: return 1 + (s + 1) * (t - 1) * (t - 1) * (t - 1) + s * (t - 1) * (t - 1);
                case Ease.InOutBack:
                    float u = 2 * t;
                    return u < 1 ? u * u * ((s2 + 1) * u - s2) / 2 : ((u - 2) * (u - 2) * ((s2 + 1) * (u - 2) + s2) + 2) / 2;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        /// <summary>Starts a tween; the first one after the scene was cleared brings a new updater.</summary>
        internal static Tween To(object target, float duration, Func<Action<float>> begin)
        {
            if (component == null)
            {
                tweens.Clear();
                component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            var tween = new Tween { target = target, duration = duration, begin = begin };
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
                tween.Update(deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Kill(object target)
        {
            foreach (Tween tween in tweens)
            {
                if (Equals(tween.target, target)) tween.killed = true;
            }
        }

        public static bool IsTweening(object target) => tweens.Exists(t => Equals(t.target, target) && !t.complete && !t.killed);

        /// <summary>
        /// Only a tween's id is matched here, whereas DOTween.Restart also restarts tweens whose
        /// target is the given object.
        /// </summary>
        public static void Restart(object id)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (Equals(tween.id, id)) tween.Restart();
            }
        }
    }

    /// <summary>The behaviour that advances every tween each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.paused = true; return t; }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float k) => a + (b - a) * k;

        static Vector3 Lerp(Vector3 a, Vector3 b, float k) =>
            new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));

        public static Tween DOMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, duration, () => { Vector3 s = t.position; return k => t.position = Lerp(s, end, k); });

        /// <summary>snapping is taken, as the games pass false, and ignored.</summary>
        public static Tween DOMoveX(this Transform t, float end, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () =>
            {
                float s = t.position.x;
                return k => { Vector3 p = t.position; p.x = Lerp(s, end, k); t.position = p; };
            });

        public static Tween DOMoveY(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () =>
            {
                float s = t.position.y;
                return k => { Vector3 p = t.position; p.y = Lerp(s, end, k); t.position = p; };
            });

        public static Tween DOLocalMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, duration, () => { Vector3 s = t.localPosition; return k => t.localPosition = Lerp(s, end, k); });

        public static Tween DOLocalMoveX(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.localPosition.x; return k => t.localPosition.x = Lerp(s, end, k); });

        public static Tween DOLocalMoveY(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.localPosition.y; return k => t.localPosition.y = Lerp(s, end, k); });

        public static Tween DOScale(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, duration, () => { Vector3 s = t.localScale; return k => t.localScale = Lerp(s, end, k); });

        public static Tween DOScale(this Transform t, float end, float duration) => t.DOScale(Vector3.one * end, duration);

        /// <summary>Fast takes the short way round; FastBeyond360 turns by the whole difference (-360 is one turn).</summary>
        public static Tween DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, duration, () =>
            {
                Vector3 s = t.eulerAngles, turn = end - s;
                if (mode == RotateMode.Fast)
                    turn = new Vector3(Shortest(turn.x), Shortest(turn.y), Shortest(turn.z));
                return k => t.rotation = Quaternion.Euler(s + turn * k);
            });

        static float Shortest(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }

        /// <summary>Turns to random angles up to strength, vibrato times a second, and ends where it began.</summary>
        public static Tween DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10,
            float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            DOTween.To(t, duration, () =>
            {
                Quaternion s = t.localRotation;
                // The randomness and randomnessMode arguments are ignored and every direction is
                // fully random, unlike DOTween, where randomness limits how far each shake
                // direction may vary.
                int n = Math.Max(2, (int)(vibrato * duration));
                var points = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    var direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                    points[i] = direction.normalized * strength * (fadeOut ? 1 - (float)i / n : 1);
                }
                return k =>
                {
                    float f = Math.Min(k * n, n - 1e-4f);
                    int i = (int)f;
                    t.localRotation = s * Quaternion.Euler(Vector3.Lerp(points[i], points[i + 1], f - i));
                };
            }).SetEase(Ease.Linear);

        public static Tween DOFade(this SpriteRenderer r, float end, float duration) =>
            DOTween.To(r, duration, () =>
            {
                Color s = r.color;
                return k => r.color = new Color(s.r, s.g, s.b, Lerp(s.a, end, k));
            });

        public static Tween DOColor(this SpriteRenderer r, Color end, float duration) =>
            DOTween.To(r, duration, () => { Color s = r.color; return k => r.color = Color.Lerp(s, end, k); });

        public static void DOKill(this Component target) => DOTween.Kill(target);
    }
}
