// Stand-in for NGUI's UIProgressBar and UISlider, named NGUIProgressBar and NGUISlider by the game (NGUI replacement): a 0..1 value shown as the foreground's fill, with onChange.
using System.Collections.Generic;
using UnityEngine;

public class NGUIProgressBar : MonoBehaviour
{
	public static NGUIProgressBar current;

	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			ForceUpdate();
			if (current != null) return;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	void Start() { ForceUpdate(); }

	public void ForceUpdate()
	{
		UISprite sp = foregroundWidget as UISprite;
		// Only fillAmount changes here; NGUI instead shrinks the draw region of a foreground that
		// is not a filled sprite.
		if (sp != null) sp.fillAmount = mValue;
	}
}

public class NGUISlider : NGUIProgressBar { }
