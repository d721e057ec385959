// Stand-in for DOTween (DG.Tweening): moves or turns a transform to an end value over the
// stand-in's frames, through an ease.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { InOutQuad, InCirc, InOutSine }

    public class Tweener
    {
        internal static List<Tweener> all = new List<Tweener>();

        Transform target;
        bool rotate;
        Vector3 from, to;
        float duration, elapsed;
        /// <summary>
        /// A tween without SetEase keeps the enum's first value, InOutQuad; DOTween's own default
        /// ease is OutQuad.
        /// </summary>
        Ease ease;

        internal Tweener(Transform target, bool rotate, Vector3 to, float duration)
        {
            this.target = target;
            this.rotate = rotate;
            this.to = to;
            this.duration = duration;
            from = rotate ? target.localEulerAngles : target.position;
            all.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        static float eased(Ease ease, float t) => ease switch
        {
            Ease.InOutQuad => t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f,
            Ease.InCirc => 1f - (float)Math.Sqrt(1f - t * t),
            _ => (1f - (float)Math.Cos(Math.PI * t)) / 2f,
        };

        internal static void stepAll(float seconds)
        {
            foreach (Tweener t in all.ToList())
            {
                t.elapsed += seconds;
                bool done = t.elapsed >= t.duration;
                Vector3 value = done ? t.to : t.from + (t.to - t.from) * eased(t.ease, t.elapsed / t.duration);
                if (t.rotate)
                    t.target.localEulerAngles = value;
                else
                    t.target.position = value;
                if (done)
                    all.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 end, float duration) => new Tweener(target, false, end, duration);
        public static Tweener DORotate(this Transform target, Vector3 end, float duration) => new Tweener(target, true, end, duration);
    }
}
