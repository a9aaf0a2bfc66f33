// Stand-in for NGUI's UISprite (NGUI replacement): a widget showing one named sprite of an atlas, with its fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName = "";
	[SerializeField] protected float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	// Takes the size the sprite has in its atlas, as NGUI does.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp == null) return;
		width = sp.width;
		height = sp.height;
	}
}
