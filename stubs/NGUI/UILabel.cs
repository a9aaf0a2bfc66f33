// Stand-in for NGUI's UILabel (NGUI replacement): a widget holding its text and text effect settings.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	[SerializeField] protected string mText = "";
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
