using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The trail behind a disc model: while on, each update adds the current position; points older
/// than lifeTime drop off the end, so a trail that is switched off shrinks away.
/// </summary>
public class Trail : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// Seconds a point stays in the trail.
	/// </summary>
	public float lifeTime = 0.5f;

	private bool _on;
	private List<Vector3> _points = new List<Vector3>();
	private List<float> _pointTimes = new List<float>();

	#endregion

	#region Properties

	public bool on {
		get { return _on; }
		set { _on = value; }
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Removes every point at once.
	/// </summary>
	public void Reset()
	{
		_points.Clear();
		_pointTimes.Clear();
	}

	/// <summary>
	/// Called once per step of the disc's movement.
	/// </summary>
	public void UpdateFromPosition()
	{
		float now = Time.time;
		while(_pointTimes.Count > 0 && now - _pointTimes[0] > lifeTime) {
			_points.RemoveAt(0);
			_pointTimes.RemoveAt(0);
		}
		if(_on) {
			_points.Add(transform.position);
			_pointTimes.Add(now);
		}
	}

	#endregion
}
