using UnityEngine;

/// <summary>
/// Keeps toPanel scrolled and clipped like fromPanel, so an overlay panel follows a draggable one.
/// </summary>
public class UISyncPanels : MonoBehaviour
{
	public UIPanel fromPanel;
	public UIPanel toPanel;

	void LateUpdate()
	{
		toPanel.cachedTransform.localPosition = fromPanel.cachedTransform.localPosition;
		toPanel.clipRange = fromPanel.clipRange;
	}
}
