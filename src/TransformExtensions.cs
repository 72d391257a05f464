using UnityEngine;

/// <summary>
/// Extension methods on Transform for whole hierarchies.
/// </summary>
public static class TransformExtensions
{
	/// <summary>
	/// Puts root and all its descendants on the layer.
	/// </summary>
	public static void SetLayerRecursively(this Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach(Transform child in root) {
			child.SetLayerRecursively(layer);
		}
	}

	public static void SetLayerRecursively(this Transform root, Layer layer)
	{
		root.SetLayerRecursively((int) layer);
	}

	/// <summary>
	/// Activates or deactivates every child hierarchy of root; root itself keeps its state.
	/// </summary>
	public static void SetChildrenActiveRecursively(this Transform root, bool active)
	{
		foreach(Transform child in root) {
			child.gameObject.SetActiveRecursively(active);
		}
	}
}
