using UnityEngine;

/// <summary>
/// Small helpers for NGUI panels.
/// </summary>
public static class UIUtility
{
	/// <summary>
	/// Widens a clipped panel to the width of the screen in UI units. The UI is as high as the
	/// UIRoot's manual height (or one unit per pixel without one), so the width follows the
	/// screen's aspect: 480x320 pixels at a height of 320 give 480.
	/// </summary>
	public static void AdjustClipWidthToFullScreenWidth(UIPanel panel)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(panel.gameObject);
		float uiHeight = (root != null && root.manualHeight > 0) ? root.manualHeight : Screen.height;

		Vector4 clipRange = panel.clipRange;
		panel.clipRange = new Vector4(clipRange.x, clipRange.y, Screen.width * uiHeight / Screen.height, clipRange.w);
	}
}
