// Stand-in for NGUI's UIWidget (NGUI replacement): base of labels and sprites, holding colour, alpha, size, depth and aspect ratio (no rendering).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	// As NGUI: a width set while the height leads is ignored, and the other side follows the kept aspect ratio.
	public int width
	{
		get { return mWidth; }
		set { if (value < 2) value = 2; if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight); }
	}
	public int height
	{
		get { return mHeight; }
		set { if (value < 2) value = 2; if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value); }
	}

	protected void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
		else aspectRatio = (float)mWidth / mHeight;
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}
}
