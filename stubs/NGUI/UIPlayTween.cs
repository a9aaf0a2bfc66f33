// Stand-in for NGUI's UIPlayTween (NGUI replacement): on its trigger (a click by default) plays the tweens of its target and reports when all are done.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool resetIfDisabled = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UITweener[] mTweens;
	int mActive = 0;

	/// <summary>
	/// Only click, double-click and press triggers play here, whereas NGUI's UIPlayTween also plays
	/// on hover, select and toggle triggers.
	/// </summary>
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Play(true); }
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed)) Play(isPressed);
	}

	public void Play(bool forward)
	{
		mActive = 0;
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
		}
		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		if (mTweens.Length == 0)
		{
			if (disableWhenFinished != DisableCondition.DoNotDisable) go.SetActive(false);
			return;
		}
		if (playDirection == Direction.Reverse) forward = !forward;
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			++mActive;
			EventDelegate.Add(tw.onFinished, OnFinished, true);
			if (playDirection == Direction.Toggle) { tw.Toggle(); continue; }
			if (resetOnPlay || (resetIfDisabled && !tw.enabled)) { tw.Play(forward); tw.ResetToBeginning(); }
			tw.Play(forward);
		}
	}

	void OnFinished()
	{
		if (--mActive != 0 || current != null) return;
		current = this;
		EventDelegate.Execute(onFinished);
		if (disableWhenFinished != DisableCondition.DoNotDisable && mTweens != null)
		{
			bool proper = true;
			foreach (UITweener tw in mTweens)
				if (tw != null && tw.tweenGroup == tweenGroup && (int)tw.direction != (int)disableWhenFinished) proper = false;
			if (proper) (tweenTarget == null ? gameObject : tweenTarget).SetActive(false);
			mTweens = null;
		}
		current = null;
	}
}
