// Stand-in for DOTween (not the real library): a small working replacement whose tweens run over frames in scaled time, advanced by UnityEngine.EngineLoop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tweener
    {
        internal float duration, elapsed;
        internal bool started, killed, complete;
        internal UnityEngine.Object target;        // dropped once destroyed (null when there is none)
        internal Action begin;                     // takes the start value, on the first update
        internal Action<float> apply;              // eased progress 0..1
        internal Action finish;                    // sets the final value exactly

        // Ease OutQuad.
        internal void Update(float dt)
        {
            if (!started) { started = true; begin(); }
            elapsed += dt;
            if (elapsed >= duration) { complete = true; finish(); return; }
            float t = elapsed / duration;
            apply(1 - (1 - t) * (1 - t));
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Add(new Tweener
            {
                duration = duration,
                begin = () => start = getter(),
                apply = e => setter(start + (endValue - start) * e),
                finish = () => setter(endValue),
            });
        }

        internal static Tweener Add(Tweener t) { tweens.Add(t); return t; }

        // Called once a frame by EngineLoop with the scaled delta time; creation order.
        internal static void Advance(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.complete) continue;
                if (!(t.target is null) && t.target == null) { t.killed = true; continue; }
                try { t.Update(dt); }
                catch (Exception e) { Debug.LogException(e); t.killed = true; }
            }
            tweens.RemoveAll(t => t.killed || t.complete);
        }

        internal static void Clear() => tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        // Uniform scale.
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = Vector3.one, end = new Vector3(endValue, endValue, endValue);
            return DOTween.Add(new Tweener
            {
                duration = duration,
                target = target,
                begin = () => start = target.localScale,
                apply = e => target.localScale = start + (end - start) * e,
                finish = () => target.localScale = end,
            });
        }
    }
}
