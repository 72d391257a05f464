using UnityEngine;

/// <summary>
/// A hazard in a level: when the flying disc enters its trigger, the disc crashes away from it.
/// </summary>
public class Bomb : MonoBehaviour
{
	#region Cached components

	private Transform _transformCached;
	public  Transform transformCached {
		get { if(_transformCached == null) { _transformCached = transform; } return _transformCached; }
	}

	#endregion

	private void OnTriggerEnter(Collider other)
	{
		// The disc's collider sits on a child of the disc, so the disc is taken from the scene
		// controller. Frisbee.HitByBomb itself ignores a disc that is not flying.
		if(other.gameObject.layer == Globals.LAYER_FRISBEE) {
			Debug.Log("Bomb: hit by the frisbee", this);
			SceneController.instance.GetFrisbee().HitByBomb(this);
		}
	}
}
