// Stand-in for LeanTween: value, move, rotateAround and delayed-call tweens that advance with the
// engine's frames, with the eases, loops, delays and completion callbacks the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInSine, easeOutSine, easeInOutSine, easeOutBack, easeSpring, once, clamp, pingPong }

public class LTDescr
{
	internal GameObject target;
	internal float time, passed, delay;
	internal bool forward = true, removed;
	internal LeanTweenType ease = LeanTweenType.linear, loop = LeanTweenType.once;
	/// <summary>Called first when the delay is over; sets the start of a move.</summary>
	internal Action begin;
	/// <summary>Takes the eased fraction, 0 at the start and 1 at the end.</summary>
	internal Action<float> apply;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType pEase) { ease = pEase; return this; }
	public LTDescr setLoopType(LeanTweenType pLoop) { loop = pLoop; return this; }
	public LTDescr setLoopPingPong() { loop = LeanTweenType.pingPong; return this; }
	public LTDescr setLoopClamp() { loop = LeanTweenType.clamp; return this; }
	public LTDescr setDelay(float pDelay) { delay = pDelay; return this; }
	public LTDescr setOnComplete(Action pOnComplete) { onComplete = pOnComplete; return this; }

	internal static float Ease(LeanTweenType pEase, float t)
	{
		switch (pEase)
		{
			case LeanTweenType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case LeanTweenType.easeInOutSine: return (1 - Mathf.Cos(t * Mathf.PI)) / 2;
			case LeanTweenType.easeOutBack: return 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
			case LeanTweenType.easeSpring: return 1 - (1 - t) * (1 - t) * Mathf.Cos(t * Mathf.PI * 3);
			default: return t;
		}
	}
}

public static class LeanTween
{
	private static List<LTDescr> tweens = new List<LTDescr>();
	private static GameObject runner;

	/// <summary>Runs the tweens each frame from an object that outlives scene loads.</summary>
	private class Runner : MonoBehaviour
	{
		void Update() { LeanTween.Update(); }
	}

	private static LTDescr Add(GameObject pTarget, float pTime, Action<float> pApply)
	{
		if (runner == null || runner.destroyed)
		{
			runner = new GameObject("LeanTween");
			runner.AddComponent<Runner>();
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}
		LTDescr tween = new LTDescr();
		tween.target = pTarget;
		tween.time = pTime;
		tween.apply = pApply;
		tweens.Add(tween);
		return tween;
	}

	public static LTDescr value(GameObject pTarget, Action<float> pCallback, float pFrom, float pTo, float pTime)
	{
		return Add(pTarget, pTime, t => pCallback(pFrom + (pTo - pFrom) * t));
	}

	public static LTDescr value(GameObject pTarget, Action<Vector3> pCallback, Vector3 pFrom, Vector3 pTo, float pTime)
	{
		return Add(pTarget, pTime, t => pCallback(pFrom + (pTo - pFrom) * t));
	}

	public static LTDescr move(GameObject pTarget, Vector3 pTo, float pTime)
	{
		Vector3 from = Vector3.zero;
		LTDescr tween = Add(pTarget, pTime, t => pTarget.transform.position = from + (pTo - from) * t);
		tween.begin = () => from = pTarget.transform.position;
		return tween;
	}

	/// <summary>Turns the object by pAdd degrees about pAxis over pTime.</summary>
	public static LTDescr rotateAround(GameObject pTarget, Vector3 pAxis, float pAdd, float pTime)
	{
		Quaternion from = Quaternion.identity;
		LTDescr tween = Add(pTarget, pTime, t => pTarget.transform.rotation = Quaternion.AngleAxis(pAdd * t, pAxis) * from);
		tween.begin = () => from = pTarget.transform.rotation;
		return tween;
	}

	public static LTDescr delayedCall(float pDelay, Action pCallback)
	{
		return Add(null, pDelay, t => { }).setOnComplete(pCallback);
	}

	public static void cancel(GameObject pTarget)
	{
		foreach (LTDescr tween in tweens)
			if (tween.target == pTarget) tween.removed = true;
		tweens.RemoveAll(tween => tween.removed);
	}

	public static void reset()
	{
		foreach (LTDescr tween in tweens) tween.removed = true;
		tweens.Clear();
	}

	private static void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.removed) continue;
			if (tween.target != null && tween.target.destroyed)
			{
				tween.removed = true;
				continue;
			}
			if (tween.delay > 0)
			{
				tween.delay -= Time.deltaTime;
				continue;
			}
			if (tween.begin != null)
			{
				tween.begin();
				tween.begin = null;
			}
			tween.passed += Time.deltaTime;
			float t = tween.time > 0 ? Mathf.Clamp(tween.passed / tween.time, 0, 1) : 1;
			tween.apply(LTDescr.Ease(tween.ease, tween.forward ? t : 1 - t));
			if (t < 1) continue;
			tween.passed = 0;
			if (tween.loop == LeanTweenType.pingPong) tween.forward = !tween.forward;
			else if (tween.loop != LeanTweenType.clamp) tween.removed = true;
			if (tween.onComplete != null) tween.onComplete();
		}
		tweens.RemoveAll(tween => tween.removed);
	}
}
