// Stand-in for the Asset Store package LeanTween: the calls the scripts make (scaleX, delayedCall, cancel,
// LTDescr.uniqueId), advancing with the engine's frames in scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    public int uniqueId;
    internal GameObject target;
    internal float from, to, duration, elapsed;
    internal Action onComplete;
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int nextId;

    public static LTDescr scaleX(GameObject gameObject, float to, float time) =>
        Add(new LTDescr { target = gameObject, from = gameObject.transform.localScale.x, to = to, duration = time });

    public static LTDescr delayedCall(float delayTime, Action callback) =>
        Add(new LTDescr { duration = delayTime, onComplete = callback });

    public static void cancel(int uniqueId) => tweens.RemoveAll(t => t.uniqueId == uniqueId);

    static LTDescr Add(LTDescr d)
    {
        // Ids here count up from 1, whereas LeanTween packs a slot index and a reuse counter into
        // uniqueId.
        d.uniqueId = ++nextId;
        tweens.Add(d);
        return d;
    }

    internal static void Reset() => tweens.Clear();

    internal static void Update()
    {
        foreach (LTDescr t in tweens.ToList())
        {
            t.elapsed += Time.deltaTime;
            float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
            if (t.target != null)
            {
                Vector3 s = t.target.transform.localScale;
                s.x = t.from + (t.to - t.from) * k;
                t.target.transform.localScale = s;
            }
            if (k >= 1) { tweens.Remove(t); t.onComplete?.Invoke(); }
        }
    }
}
