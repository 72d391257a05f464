using UnityEngine;

/// <summary>
/// Idle motion of a 3D menu model: a slow sideways drift of amountPositionX, a continuous spin of
/// ongoingSpinnSpeed turns per second around ongoingSpinnAxis (world space), and, once overWriteY
/// is given, a fixed world height of overWriteY + offSetY. aniTime is the phase of the drift; the
/// screens copy it to rebuilt models so the motion carries on.
/// </summary>
public class MotionForMenuElements : MonoBehaviour
{
	// one sideways swing every two seconds or so
	const float DRIFT_SPEED = 3f;

	#region MEMBERS
	public float amountPositionX;
	public Vector3 ongoingSpinnAxis;
	public float ongoingSpinnSpeed;
	public float aniTime;
	public float offSetY;

	private float _overWriteY;
	private bool _hasOverWriteY;
	private float _appliedDriftX;
	private Transform _transformCached;

	public float overWriteY
	{
		get { return _overWriteY; }
		set
		{
			_overWriteY = value;
			_hasOverWriteY = true;
		}
	}

	public Transform transformCached
	{
		get
		{
			if (_transformCached == null)
			{
				_transformCached = transform;
			}
			return _transformCached;
		}
	}
	#endregion // MEMBERS

	void Update()
	{
		aniTime += Time.deltaTime;

		// Only the change of the drift is applied, so positions set by the screens are kept.
		float driftX = Mathf.Sin(aniTime * DRIFT_SPEED) * amountPositionX;
		Vector3 position = transformCached.position;
		position.x += driftX - _appliedDriftX;
		_appliedDriftX = driftX;

		if (_hasOverWriteY)
		{
			position.y = _overWriteY + offSetY;
		}
		transformCached.position = position;

		if (ongoingSpinnSpeed != 0)
		{
			transformCached.rotation = Quaternion.AngleAxis(ongoingSpinnSpeed * 360f * Time.deltaTime, ongoingSpinnAxis) * transformCached.rotation;
		}
	}
}
