// Stand-in for NGUI's UIPanel: draws the widgets under it, optionally clipped to a rectangle; here it keeps the clip state only.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	#region Fields
	UIDrawCall.Clipping _clipping = UIDrawCall.Clipping.None;
	Vector4 _clipRange;
	#endregion

	#region Properties
	public Transform cachedTransform
	{
		get { return transform; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return _clipping; }
		set { _clipping = value; }
	}

	/// <summary>The clip rectangle in the panel's space: centre x, y and width z, height w.</summary>
	public Vector4 clipRange
	{
		get { return _clipRange; }
		set { _clipRange = value; }
	}
	#endregion

	#region Drawing
	/// <summary>Rebuilds the panel's draw calls; nothing is drawn here, so there is nothing to rebuild.</summary>
	public void Refresh()
	{
	}
	#endregion
}
