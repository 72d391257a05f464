// Stand-in for NGUI's NGUITools: helpers to add children and colliders, find components up the hierarchy and switch objects on and off.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	#region Children
	/// <summary>Makes an empty child of parent.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>Makes a copy of prefab under parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Attach(parent, go);
		return go;
	}

	/// <summary>Puts go under parent at its origin, unrotated, unscaled and on the parent's layer.</summary>
	static void Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null)
		{
			return;
		}
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}
	#endregion

	#region Components
	/// <summary>
	/// The first T on go or one of its parents. Only components really added count, so a walk through
	/// placeholder objects finds the real owner further up.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = t.gameObject.GetExistingComponent<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>Gives go a box collider (its own if it has one) fitted around the widgets at and under it.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = go.AddComponent<BoxCollider>();
		}
		Vector3 min;
		Vector3 max;
		CalculateRelativeWidgetBounds(go.transform, go.transform, out min, out max);
		box.center = (min + max) * 0.5f;
		box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
		return box;
	}

	/// <summary>Switches go and everything under it on or off.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActiveRecursively(state);
	}
	#endregion

	#region Widget bounds
	/// <summary>
	/// The box, in relativeTo's space, around the widgets at and under root; false (and an empty box)
	/// when there is none. A widget covers a unit square placed by its pivot and sized by its
	/// transform's scale (a label counts as one character cell, as no font is measured here).
	/// </summary>
	internal static bool CalculateRelativeWidgetBounds(Transform relativeTo, Transform root, out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero;
		max = Vector3.zero;
		bool found = false;
		List<UIWidget> widgets = new List<UIWidget>();
		CollectWidgets(root, widgets);
		foreach (UIWidget widget in widgets)
		{
			int column = (int)widget.pivot % 3;
			int row = (int)widget.pivot / 3;
			for (int corner = 0; corner < 4; corner++)
			{
				Vector3 p = new Vector3(-0.5f * column + (corner & 1), -1f + 0.5f * row + (corner >> 1), 0f);
				Transform t = widget.transform;
				for (; t != null && t != relativeTo; t = t.parent)
				{
					Vector3 s = t.localScale;
					p = t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
				}
				if (t == null)
				{
					break;
				}
				if (!found)
				{
					min = p;
					max = p;
					found = true;
				}
				min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
				max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
			}
		}
		return found;
	}

	static void CollectWidgets(Transform t, List<UIWidget> widgets)
	{
		UIWidget widget = t.gameObject.GetExistingComponent<UIWidget>();
		if (widget != null)
		{
			widgets.Add(widget);
		}
		foreach (Transform child in t)
		{
			CollectWidgets(child, widgets);
		}
	}
	#endregion
}
