// Stand-in for NGUI's UIToggle (NGUI replacement): a checked state shown by its active sprite, flipped by a click, with onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public UIWidget activeSprite;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool startsActive = false;
	bool mIsActive = true;
	bool mStarted = false;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else Set(value); }
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onChange);
		current = null;
	}
}
