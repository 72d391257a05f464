// Stand-in for NGUI's UIWidget: the base of everything a panel draws (labels, sprites); here it only keeps its state.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	#region Types
	/// <summary>The point of the widget that sits at its transform's position.</summary>
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}
	#endregion

	#region Fields
	float _alpha = 1f;
	Pivot _pivot = Pivot.Center;
	#endregion

	#region Properties
	/// <summary>Opacity, 0 (invisible) to 1.</summary>
	public float alpha
	{
		get { return _alpha; }
		set { _alpha = value; }
	}

	public Pivot pivot
	{
		get { return _pivot; }
		set { _pivot = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	/// <summary>
	/// The panel that draws this widget: the first one up the parents. A widget with none gets one
	/// on its top-most parent, as the toolkit does.
	/// </summary>
	public UIPanel panel
	{
		get
		{
			UIPanel found = NGUITools.FindInParents<UIPanel>(gameObject);
			if (found == null)
			{
				Transform top = transform;
				while (top.parent != null)
				{
					top = top.parent;
				}
				found = top.gameObject.AddComponent<UIPanel>();
			}
			return found;
		}
	}
	#endregion
}
