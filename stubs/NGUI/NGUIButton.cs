// Stand-in for NGUI's UIButton (with UIButtonColor), named NGUIButton by the game (NGUI replacement): runs onClick on a click; holds its sprite and state colours.
using System.Collections.Generic;
using UnityEngine;

public class NGUIButton : MonoBehaviour
{
	public static NGUIButton current;

	public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	[SerializeField] string mNormalSprite;
	Color mDefaultColor;
	bool mInit, mPressed;

	UIWidget targetWidget { get { GameObject go = tweenTarget == null ? gameObject : tweenTarget; return go == null ? null : go.GetComponent<UIWidget>(); } }

	void Awake() { Init(); }
	// As NGUI's UIButtonColor: the default colour is the target widget's own.
	void Init()
	{
		if (mInit) return;
		mInit = true;
		UIWidget w = targetWidget;
		mDefaultColor = w != null ? w.color : Color.white;
	}

	// A button is enabled while it and its collider (if it has one) are enabled.
	public bool isEnabled
	{
		get { if (!enabled) return false; Collider col = GetComponent<Collider>(); return col == null || col.enabled; }
	}

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; UIWidget w = targetWidget; if (w != null && !mPressed) w.color = value; }
	}

	public string normalSprite
	{
		get
		{
			UISprite sp = targetWidget as UISprite;
			return string.IsNullOrEmpty(mNormalSprite) && sp != null ? sp.spriteName : mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite sp = targetWidget as UISprite;
			if (sp != null) sp.spriteName = value;
		}
	}

	void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		Init();
		mPressed = isPressed;
		UIWidget w = targetWidget;
		if (w != null) w.color = isPressed ? pressed : mDefaultColor;
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}
