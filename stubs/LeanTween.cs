// Replacement for the LeanTween library: only move and scale on a GameObject, with setOnComplete.
// Tweens are real and linear, advanced each frame by a hidden runner object ("~LeanTween", kept
// across scenes); each ends exactly on its target and then runs its completion once. No easing,
// delays, loops or cancelling. A tween whose object was destroyed is dropped without completing.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	static LeanTweenRunner runner;

	/// <summary>Moves transform.position to "to" over "time" seconds.</summary>
	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(gameObject, to, time, false));
	}

	/// <summary>Scales transform.localScale to "to" over "time" seconds.</summary>
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(gameObject, to, time, true));
	}

	static LTDescr Add(LTDescr tween)
	{
		// Made again after the engine destroyed it (a destroyed object == null).
		if (runner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		runner.tweens.Add(tween);
		return tween;
	}
}

/// <summary>
/// One tween, from the value it had when made to its target.
/// </summary>
public class LTDescr
{
	readonly GameObject target;
	readonly bool scaling;
	readonly Vector3 from;
	readonly Vector3 to;
	readonly float time;
	float elapsed;
	System.Action onComplete;

	internal LTDescr(GameObject target, Vector3 to, float time, bool scaling)
	{
		this.target = target;
		this.to = to;
		this.time = time;
		this.scaling = scaling;
		from = scaling ? target.transform.localScale : target.transform.position;
	}

	public LTDescr setOnComplete(System.Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	/// <summary>
	/// Moves the tween on by dt seconds; true once it is over (ended, or its object destroyed).
	/// </summary>
	internal bool Advance(float dt)
	{
		if (target == null)
			return true;
		elapsed += dt;
		bool done = elapsed >= time;
		Vector3 value = done ? to : Vector3.Lerp(from, to, elapsed / time);
		if (scaling)
			target.transform.localScale = value;
		else
			target.transform.position = value;
		if (done && onComplete != null)
			onComplete();
		return done;
	}
}

/// <summary>
/// Advances every tween by Time.deltaTime each frame.
/// </summary>
class LeanTweenRunner : MonoBehaviour
{
	public readonly List<LTDescr> tweens = new List<LTDescr>();

	void Update()
	{
		// A copy, since completions may start new tweens.
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.Advance(Time.deltaTime))
				tweens.Remove(tween);
		}
	}
}
