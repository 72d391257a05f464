// Stand-in for NGUI's UIDraggablePanel: a scroll view that moves its clipped panel over the panel's content.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	#region Positioning
	/// <summary>Scrolls back to the start: the content's top-left corner at the clip area's top-left corner.</summary>
	public void ResetPosition()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 min;
		Vector3 max;
		if (!NGUITools.CalculateRelativeWidgetBounds(transform, transform, out min, out max))
		{
			return;
		}
		Vector4 clip = panel.clipRange;
		MoveBy(panel, new Vector3(clip.x - clip.z * 0.5f - min.x, clip.y + clip.w * 0.5f - max.y, 0f));
	}

	/// <summary>
	/// Scrolls so the content stays inside the clip area (or covers it, when larger); true when the
	/// panel moved. Without content there are no bounds and nothing moves. The move is always at
	/// once, as nothing is animated here.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 min;
		Vector3 max;
		if (!NGUITools.CalculateRelativeWidgetBounds(transform, transform, out min, out max))
		{
			return false;
		}
		Vector4 clip = panel.clipRange;
		Vector3 offset = new Vector3(
			Constrain(min.x, max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f),
			Constrain(min.y, max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f),
			0f);
		if (offset.x == 0f && offset.y == 0f)
		{
			return false;
		}
		MoveBy(panel, offset);
		return true;
	}

	/// <summary>How far the content must move along one axis to sit within the clip (or cover it).</summary>
	static float Constrain(float contentMin, float contentMax, float clipMin, float clipMax)
	{
		bool fits = contentMax - contentMin <= clipMax - clipMin;
		if (fits ? contentMin < clipMin : contentMin > clipMin)
		{
			return clipMin - contentMin;
		}
		if (fits ? contentMax > clipMax : contentMax < clipMax)
		{
			return clipMax - contentMax;
		}
		return 0f;
	}

	/// <summary>Moves the panel (and so its content) while its clip area stays where it is on screen.</summary>
	static void MoveBy(UIPanel panel, Vector3 offset)
	{
		panel.cachedTransform.localPosition += offset;
		Vector4 clip = panel.clipRange;
		panel.clipRange = new Vector4(clip.x - offset.x, clip.y - offset.y, clip.z, clip.w);
	}
	#endregion
}
