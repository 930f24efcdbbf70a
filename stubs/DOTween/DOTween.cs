// Stand-in for the DOTween plug-in (not DOTween): DOTween.To moves a float linearly over its duration
// on the engine stand-in's frame loop and ends exactly at the end value.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public static class DOTween
    {
        private static readonly List<System.Func<bool>> tweens = new List<System.Func<bool>>();

        static DOTween()
        {
            EngineLoop.Tick += () => tweens.RemoveAll(step => step());
        }

        public static void To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = getter(), start = Time.time;
            tweens.Add(() =>
            {
                float t = duration <= 0 ? 1 : (Time.time - start) / duration;
                setter(t >= 1 ? endValue : from + (endValue - from) * t);
                return t >= 1;
            });
        }
    }
}
