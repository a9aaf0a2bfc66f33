// Stand-in for NGUI's UIGrid (NGUI replacement): lays its children out in cells (rows or columns, maxPerLine to a line, or snapped to cells).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	// As NGUI: asking for a reposition enables the grid, which lays out once in its next Update and disables itself.
	public bool repositionNow { set { if (value) enabled = true; } }

	void Start() { Reposition(); enabled = false; }
	void Update() { Reposition(); enabled = false; }

	public void Reposition()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		else if (sorting == Sorting.Horizontal) list.Sort(delegate(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); });
		else if (sorting == Sorting.Vertical) list.Sort(delegate(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); });

		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0f) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
				if (cellHeight > 0f) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
			}
			else if (arrangement == Arrangement.Horizontal) pos = new Vector3(cellWidth * x, -cellHeight * y, pos.z);
			else pos = new Vector3(cellWidth * y, -cellHeight * x, pos.z);
			t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}
