// Stand-in for the DOTween plug-in (DG.Tweening): tweens of Transform and Material values, advanced by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InOutQuad, Flash }

    /// <summary>Only FastBeyond360 is used: the Euler angles are interpolated as given, so +360 is a full turn.</summary>
    public enum RotateMode { FastBeyond360 }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        public static void PauseAll() { foreach (Tween t in active) t.playing = false; }

        public static void PlayAll() { foreach (Tween t in active) t.playing = true; }

        /// <summary>Called by the engine once a frame: advances every playing tween by dt, drops the ones whose
        /// target was destroyed, and fires OnComplete of the ones that end (callbacks may start new tweens).</summary>
        internal static void Tick(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (!active.Contains(t)) continue;              // ended or appended to a sequence meanwhile
                if (t.Dead) { active.Remove(t); continue; }
                if (!t.playing || !t.Advance(dt)) continue;
                active.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease? ease;                                    // null: DOTween's default, out-quad
        internal int loops = 1, done;
        internal bool playing = true;
        internal TweenCallback onComplete;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.active.Add(this);
        }

        public void Play() => playing = true;

        public void Pause() => playing = false;

        internal virtual bool Dead => target is UnityEngine.Object o && (o == null || o is Component c && c.gameObject == null);

        /// <summary>Writes the value at time fraction t (0..1) through the ease.</summary>
        internal void Seek(float t) => Write(Eased(Math.Clamp(t, 0f, 1f)));

        internal abstract void Write(float e);

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.Flash: return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);   // bursts in, settles
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        /// <summary>Moves time on; true when the last loop has ended (the end value is written).</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (duration <= 0f) { Seek(1f); return loops >= 0; }
            while (elapsed >= duration)
            {
                if (loops >= 0 && ++done >= loops) { Seek(1f); return true; }
                elapsed -= duration;                            // loop: restart from the start values
            }
            Seek(elapsed / duration);
            return false;
        }
    }

    /// <summary>A tween of one value. Its start value is read when it first runs (setup), not when it is made.</summary>
    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> write;
        internal int shakeKind;                                 // 1 position, 2 scale; 0 not a shake
        internal Vector3? shakeOrigin;

        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(target, duration) { this.setup = setup; }

        internal override void Write(float e) => (write ??= setup())(e);
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() : base(null, 0f) { ease = Ease.Linear; }

        /// <summary>Appends the tween at the sequence's end; from now on the sequence runs it.</summary>
        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            items.Add((duration, t));
            duration += t.duration;
            return this;
        }

        internal override bool Dead => items.Exists(i => i.tween.Dead);

        internal override void Write(float e)
        {
            float time = e * duration;
            foreach (var (start, tween) in items)
                if (time >= start) tween.Seek(tween.duration <= 0f ? 1f : (time - start) / tween.duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>-1 loops forever (each loop restarts from the start values); n runs n times.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float e) => a + (b - a) * e;

        public static Tweener DOMove(this Transform t, Vector3 to, float duration) =>
            new Tweener(t, duration, () => { Vector3 from = t.position; return e => t.position = Lerp(from, to, e); });

        public static Tweener DOMoveX(this Transform t, float to, float duration) =>
            new Tweener(t, duration, () =>
            {
                float from = t.position.x;
                return e => { Vector3 p = t.position; p.x = from + (to - from) * e; t.position = p; };
            });

        public static Tweener DORotate(this Transform t, Vector3 to, float duration, RotateMode mode) =>
            new Tweener(t, duration, () => { Vector3 from = t.rotation.eulerAngles; return e => t.rotation = Quaternion.Euler(Lerp(from, to, e)); });

        public static Tweener DOColor(this Material m, Color to, float duration) =>
            new Tweener(m, duration, () =>
            {
                Color a = m.color;
                return e => m.color = new Color(a.r + (to.r - a.r) * e, a.g + (to.g - a.g) * e, a.b + (to.b - a.b) * e, a.a + (to.a - a.a) * e);
            });

        /// <summary>Ends the tweens of this target; complete writes their end values and fires OnComplete first.</summary>
        public static int DOKill(this Component t, bool complete = false)
        {
            List<Tween> killed = DOTween.active.FindAll(x => x.target == (object)t);
            foreach (Tween tw in killed)
            {
                DOTween.active.Remove(tw);
                if (complete) { tw.Seek(1f); tw.onComplete?.Invoke(); }
            }
            return killed.Count;
        }

        /// <summary>Deterministic shake (randomness is not used): a sine wobble of vibrato swings per second, fading out,
        /// around the position it started from; it ends exactly there.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f) =>
            Shake(t, 1, duration, strength, vibrato, true);

        /// <summary>Deterministic uniform pulse of the local scale around its starting scale; ends exactly there.</summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            Shake(t, 2, duration, strength, vibrato, fadeOut);

        static Tweener Shake(Transform t, int kind, float duration, float strength, int vibrato, bool fadeOut)
        {
            Tweener tw = null;
            tw = new Tweener(t, duration, () =>
            {
                // A shake started while another of the same kind runs on this transform shakes around that one's origin,
                // so overlapping shakes don't leave the object displaced.
                Tweener other = (Tweener)DOTween.active.Find(x => x != tw && x.target == (object)t && x is Tweener o && o.shakeKind == kind && o.shakeOrigin != null);
                Vector3 origin = other?.shakeOrigin ?? (kind == 1 ? t.position : t.localScale);
                tw.shakeOrigin = origin;
                float swings = Math.Max(1f, (float)Math.Round(vibrato * duration));
                return e =>
                {
                    float k = e >= 1f ? 0f : strength * (fadeOut ? 1f - e : 1f);
                    float a = 2f * (float)Math.PI * swings * e;
                    if (kind == 1) t.position = origin + new Vector3((float)Math.Sin(a), (float)Math.Sin(2f * a), 0f) * k;
                    else t.localScale = origin + Vector3.one * ((float)Math.Sin(a) * k);
                };
            });
            tw.shakeKind = kind;
            return tw;
        }
    }
}
