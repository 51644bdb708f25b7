// Stand-in for NGUI's UIGrid and UITable: Reposition lays the active children out into localPositions.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class UIGrid
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Children per row (per column when vertical); 0 means one line.
	public int maxPerLine;

	protected void Start()
	{
		Reposition();
	}

	// Cells run along the arrangement and wrap after maxPerLine; x grows right, y grows down (0 - n keeps the first row at +0).
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		else if (sorting == Sorting.Horizontal) list = list.OrderBy(t => t.localPosition.x).ToList();
		else if (sorting == Sorting.Vertical) list = list.OrderBy(t => -t.localPosition.y).ToList();

		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, 0f - cellHeight * y, z)
				: new Vector3(cellWidth * y, 0f - cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public partial class UITable
{
	// Children per row; 0 means one row.
	public int columns;
	public Vector2 padding;

	protected void Start()
	{
		Reposition();
	}

	// Children in order, each as wide and high as the widget on it, padded on every side.
	public void Reposition()
	{
		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		int column = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			UIWidget w = t.GetComponent<UIWidget>();
			float width = w != null ? w.width : 0f;
			float height = w != null ? w.height : 0f;
			t.localPosition = new Vector3(x + padding.x, y - padding.y, t.localPosition.z);
			x += width + padding.x * 2f;
			if (height + padding.y * 2f > rowHeight) rowHeight = height + padding.y * 2f;
			if (columns > 0 && ++column >= columns)
			{
				column = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
	}
}
