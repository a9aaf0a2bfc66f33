// Stand-in for NGUI's UIScrollView (NGUI replacement): moves its panel over the content's bounds when its scroll bars' values change.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	public NGUIProgressBar horizontalScrollBar;
	public NGUIProgressBar verticalScrollBar;

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}

	void OnScrollBar()
	{
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y);
	}

	// As NGUI: 0..1 of the way across the content's bounds, in the panel's space, the panel moving and its clip offset following.
	public void SetDragAmount(float x, float y)
	{
		NGUIPanel panel = GetComponent<NGUIPanel>();
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		if (panel == null || widgets.Length == 0) return;
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0f), max = new Vector3(float.MinValue, float.MinValue, 0f);
		foreach (UIWidget w in widgets)
		{
			Vector3 p = transform.InverseTransformPoint(w.transform.position);
			min = Vector3.Min(min, new Vector3(p.x - w.width * 0.5f, p.y - w.height * 0.5f, 0f));
			max = Vector3.Max(max, new Vector3(p.x + w.width * 0.5f, p.y + w.height * 0.5f, 0f));
		}
		float hx = panel.width * 0.5f, hy = panel.height * 0.5f;
		float left = min.x + hx, right = max.x - hx, bottom = min.y + hy, top = max.y - hy;
		if (left > right) left = right = (left + right) * 0.5f;
		if (bottom > top) bottom = top = (bottom + top) * 0.5f;
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		Vector3 pos = transform.localPosition;
		Vector2 co = panel.clipOffset;
		if (movement != Movement.Vertical) { pos.x += co.x - ox; co.x = ox; }
		if (movement != Movement.Horizontal) { pos.y += co.y - oy; co.y = oy; }
		transform.localPosition = pos;
		panel.clipOffset = co;
	}
}
