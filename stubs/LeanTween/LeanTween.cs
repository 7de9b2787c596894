// Stand-in of LeanTween: the scale tween and the delayed call the game calls.
using System;
using UnityEngine;

public enum LeanTweenType { easeOutElastic }

public class LTDescr
{
    public LTDescr setEase(LeanTweenType ease) { return this; }
}

public static class LeanTween
{
    // The object takes its final scale at once.
    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        go.transform.localScale = to;
        return new LTDescr();
    }

    public static void delayedCall(float delay, Action callback)
    {
        Engine.After(delay, callback);
    }
}
