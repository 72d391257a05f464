using UnityEngine;

/// <summary>
/// A trigger volume that pushes the flying disc (fans, magnets, boosts). The disc reads the
/// settings when it enters and applies the push itself; see Frisbee.FrisbeeForce.
/// </summary>
public class FrisbeePush : MonoBehaviour
{
	#region Types

	/// <summary>
	/// The direction of the push: the disc's own forward, this object's forward or up, or towards
	/// this object (Attractor, a magnet that can capture the disc).
	/// </summary>
	public enum Mode
	{
		FrisbeeForward,
		SourceForward,
		SourceUp,
		Attractor
	}

	#endregion

	#region Fields - Public

	public Mode mode = Mode.SourceForward;

	/// <summary>
	/// Acceleration in units per second squared.
	/// </summary>
	public float force = 10f;

	/// <summary>
	/// Seconds the push lasts after entering. 0 together with insideOnly pushes for as long as
	/// the disc is inside.
	/// </summary>
	public float duration = 0f;

	/// <summary>
	/// The push ends when the disc leaves the volume.
	/// </summary>
	public bool insideOnly = true;

	#endregion

	#region Fields - Private

	private bool _frisbeeInside;

	#endregion

	#region Cached components

	private Transform _transformCached;
	public  Transform transformCached {
		get { if(_transformCached == null) { _transformCached = transform; } return _transformCached; }
	}

	#endregion

	#region Public methods

	/// <summary>
	/// The reach of an attractor: the largest half-size of its trigger volume. Its pull is full up
	/// to half this range and fades out towards the edge.
	/// </summary>
	public float GetForceRangeForAttractor()
	{
		Vector3 extents = collider.bounds.extents;
		float range = extents.x;
		if(extents.y > range) {
			range = extents.y;
		}
		if(extents.z > range) {
			range = extents.z;
		}
		return range;
	}

	public void FrisbeeDidEnter()
	{
		_frisbeeInside = true;
	}

	/// <summary>
	/// A disc that comes out again has flown through: a magnet (Attractor) counts for
	/// MagnetsFlownThrough, a fan (SourceForward or SourceUp) for FansFlownThrough. A disc captured
	/// by a magnet crashes inside and never exits.
	/// </summary>
	public void FrisbeeDidExit()
	{
		if(_frisbeeInside) {
			_frisbeeInside = false;
			if(mode == Mode.Attractor) {
				PlayerData.instance.stats[Stat.MagnetsFlownThrough]++;
			}
			else if(mode == Mode.SourceForward || mode == Mode.SourceUp) {
				PlayerData.instance.stats[Stat.FansFlownThrough]++;
			}
		}
	}

	#endregion
}
