using UnityEngine;

/// <summary>
/// Base of the objects in a level that return to their start state whenever the level starts or
/// restarts. SceneController calls ResetLevelObject on every one under the level's root.
/// </summary>
public abstract class LevelObject : MonoBehaviour
{
	public abstract void ResetLevelObject();
}
