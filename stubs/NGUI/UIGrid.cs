// Stand-in for NGUI's UIGrid: lays out its active children in cells, row by row.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	#region Types
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}
	#endregion

	#region Fields
	/// <summary>Horizontal fills a row left to right before the next row down; Vertical fills columns.</summary>
	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells in a row (or column); 0 puts all in one line.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Orders the children by name before laying them out.</summary>
	public bool sorted = false;
	/// <summary>Set to lay the children out in the next Update.</summary>
	public bool repositionNow = false;
	#endregion

	#region Life cycle
	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
	#endregion

	#region Layout
	/// <summary>Puts each active child in its cell, keeping its depth (z).</summary>
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		if (sorted)
		{
			// A stable order: copies of one prefab share a name and keep their order.
			children = children.OrderBy(child => child.name, StringComparer.Ordinal).ToList();
		}

		int x = 0;
		int y = 0;
		foreach (Transform child in children)
		{
			float depth = child.localPosition.z;
			child.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, 0f - cellHeight * y, depth)
				: new Vector3(cellWidth * y, 0f - cellHeight * x, depth);
			x++;
			if (maxPerLine > 0 && x >= maxPerLine)
			{
				x = 0;
				y++;
			}
		}
	}
	#endregion
}
