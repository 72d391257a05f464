using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns one-off effects (splashes, explosions) from prefabs under Resources/effects.
/// </summary>
public static class EffectManager
{
	private const string EFFECT_RESOURCE_FOLDER = "effects/";
	private const float EFFECT_LIFETIME = 5f;

	/// <summary>
	/// Places a copy of the named effect at the given position, rotation and scale. It is removed
	/// after 5 seconds by a coroutine on the scene controller, so it goes with the scene at the
	/// latest.
	/// </summary>
	public static GameObject SpawnEffect(string effectName, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		Object prefab = Resources.Load(EFFECT_RESOURCE_FOLDER + effectName);
		GameObject effect = (GameObject) Object.Instantiate(prefab);
		Transform effectTransform = effect.transform;
		effectTransform.position = position;
		effectTransform.rotation = rotation;
		effectTransform.localScale = scale;
		SceneController.instance.StartCoroutine(DestroyAfterLifetime(effect));
		Debug.Log("EffectManager: spawned " + effectName, effect);
		return effect;
	}

	private static IEnumerator DestroyAfterLifetime(GameObject effect)
	{
		yield return new WaitForSeconds(EFFECT_LIFETIME);
		Object.Destroy(effect);
	}
}
