using UnityEngine;

/// <summary>
/// Helpers for searching and building transform hierarchies.
/// </summary>
public static class TransformUtility
{
	/// <summary>
	/// Finds the first descendant of root with the given name, depth first: a direct child is
	/// preferred, then each child's subtree in order. Returns null when there is none.
	/// </summary>
	public static Transform FindChild(Transform root, string name)
	{
		Transform found = root.Find(name);
		if(found != null) {
			return found;
		}
		foreach(Transform child in root) {
			found = FindChild(child, name);
			if(found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Parents child to parent and resets its local position, rotation and scale, so it sits
	/// exactly at the parent's origin.
	/// </summary>
	public static void AddAndResetChild(Transform parent, Transform child)
	{
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
	}
}
