// Stand-in for NGUI's UIInput (NGUI replacement): the typed text, shown on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; if (label != null) label.text = mValue; }
	}
}
