// Stand-in for NGUI's UIInput (NGUI replacement): the typed text, shown on its label; tapped, it is selected and takes Input.inputString.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput selection;

	public UILabel label;
	[SerializeField] protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; if (label != null) label.text = mValue; }
	}

	// Selected, the label shows what the player types.
	void OnClick() { selection = this; value = mValue; }

	void OnDisable() { if (selection == this) selection = null; }

	void Update()
	{
		if (selection != this || Input.inputString.Length == 0) return;
		string s = mValue;
		foreach (char c in Input.inputString)
		{
			// Control characters, Enter among them, are dropped here; NGUI's UIInput submits on
			// Enter.
			if (c == '\b') { if (s.Length > 0) s = s.Substring(0, s.Length - 1); }
			else if (c >= ' ') s += c;
		}
		value = s;
	}
}
