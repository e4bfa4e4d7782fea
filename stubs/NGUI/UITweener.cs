// Stand-in for NGUI's tweens (EventDelegate, UITweener, TweenAlpha, TweenPosition, TweenScale, TweenRotation):
// an enabled tween moves its target linearly from `from` to `to` over `duration` after `delay` (Time.deltaTime per
// Update), forward or in reverse; when it reaches the end it disables itself and runs its onFinished delegates.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A finished handler: a public/private parameterless method named on a component (as scenes wire it).
// Serializable so that Instantiate copies it with its target remapped to the copy.
[Serializable]
public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mTarget == null)
			return;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(mTarget, null);
				return;
			}
		}
		throw new MissingMethodException(mTarget.GetType().Name, mMethodName);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	bool mForward = true;
	bool mStarted;
	float mDelayLeft;

	protected void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= Time.deltaTime;
			return;
		}

		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += mForward ? step : -step;

		bool done = mForward ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Math.Clamp(mFactor, 0f, 1f);
		OnUpdate(mFactor);
		if (done)
		{
			mStarted = false;
			enabled = false;
			List<EventDelegate> handlers = new List<EventDelegate>(onFinished);
			foreach (EventDelegate d in handlers)
				d.Execute();
		}
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	// Back to the start of the current direction, with the delay to wait again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}

// Fades the UIRect on its object, or else every widget below it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		float a = from + (to - from) * factor;
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = a;
			return;
		}
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			w.alpha = a;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

// Turns the local Euler angles from `from` to `to`.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localEulerAngles = from + (to - from) * factor;
	}
}
