using UnityEngine;

/// <summary>
/// One level's flight settings, on the level's root object: its paths, the path the disc starts
/// on, the flick push and the speed limits. The disc asks it everything about paths by index.
/// </summary>
public class Level : MonoBehaviour
{
	#region Fields - Public

	public Path[] paths = new Path[0];
	public int startPathIndex = 0;

	/// <summary>
	/// The push (units per second squared, along the disc's forward) given for flickForceDuration
	/// seconds after the flick. The default adds 10 units per second to the flick speed of 6.
	/// </summary>
	public float flickForce = 20f;
	public float flickForceDuration = 0.5f;

	/// <summary>
	/// Speed limits off the paths, and on paths that set none.
	/// </summary>
	public float minSpeed = 0f;
	public float maxSpeed = 30f;

	#endregion

	#region Public methods - Level

	public int GetStartPathIndex()
	{
		return startPathIndex;
	}

	public float GetFlickForce()
	{
		return flickForce;
	}

	public float GetFlickForceDuration()
	{
		return flickForceDuration;
	}

	/// <summary>
	/// The lower speed limit on the path, or off the paths for -1.
	/// </summary>
	public float GetMinSpeed(int pathIndexOrMinus1)
	{
		if(pathIndexOrMinus1 >= 0 && paths[pathIndexOrMinus1].minSpeed > 0f) {
			return paths[pathIndexOrMinus1].minSpeed;
		}
		return minSpeed;
	}

	/// <summary>
	/// The upper speed limit on the path, or off the paths for -1.
	/// </summary>
	public float GetMaxSpeed(int pathIndexOrMinus1)
	{
		if(pathIndexOrMinus1 >= 0 && paths[pathIndexOrMinus1].maxSpeed > 0f) {
			return paths[pathIndexOrMinus1].maxSpeed;
		}
		return maxSpeed;
	}

	#endregion

	#region Public methods - Paths

	public Path GetPath(int pathIndex)
	{
		return paths[pathIndex];
	}

	public Path.FlightMode GetPathFlightMode(int pathIndex)
	{
		return paths[pathIndex].flightMode;
	}

	public Vector3 GetPathPosition(int pathIndex, float t)
	{
		return paths[pathIndex].GetPos(t);
	}

	public Vector3 GetPathForward(int pathIndex, float t)
	{
		return paths[pathIndex].GetForward(t);
	}

	public Vector3 GetPathUp(int pathIndex, float t)
	{
		return paths[pathIndex].GetUp(t);
	}

	public float GetPathMaxT(int pathIndex)
	{
		return paths[pathIndex].GetMaxT();
	}

	public float GetPathDetachDistance(int pathIndex)
	{
		return paths[pathIndex].detachDistance;
	}

	public float GetPathLockedCircleRadius(int pathIndex)
	{
		return paths[pathIndex].lockedCircleRadius;
	}

	public float GetPathLockedCircleDegrees(int pathIndex)
	{
		return paths[pathIndex].lockedCircleDegrees;
	}

	/// <summary>
	/// Follows an attached disc: the point of the path nearest to position within maxDeltaT of
	/// nearT, so the disc cannot jump to another part of a path that crosses itself.
	/// </summary>
	public Vector3 GetClosestPointNearT(int pathIndex, Vector3 position, float nearT, float maxDeltaT, out float t)
	{
		Path path = paths[pathIndex];
		t = path.GetClosestT(position, nearT - maxDeltaT, nearT + maxDeltaT);
		return path.GetPos(t);
	}

	/// <summary>
	/// Finds the path the flying disc can attach to: the nearest one within the attach distance
	/// (4 units, 1 for locked paths) whose direction at that point is within the attach angle (60
	/// degrees, 30 for locked paths) of the disc's flight, either way along the path.
	/// </summary>
	public bool TryGetAttachmentPoint(Frisbee frisbee, out int pathIndex, out Vector3 point, out float t)
	{
		Vector3 position = frisbee.transformCached.position;
		Vector3 velocity = frisbee.currentVelocity;
		pathIndex = -1;
		point = Vector3.zero;
		t = 0f;
		float nearestDistSqr = float.PositiveInfinity;
		for(int i = 0; i < paths.Length; i++) {
			Path path = paths[i];
			bool locked = path.flightMode != Path.FlightMode.Regular;
			float attachDistance = locked ? Frisbee.ATTACH_DISTANCE_LOCKED : Frisbee.ATTACH_DISTANCE_DEFAULT;
			float maxAngle = locked ? Frisbee.ATTACH_MAX_ANGLE_LOCKED : Frisbee.ATTACH_MAX_ANGLE_DEFAULT;
			Vector3 pathPoint;
			float pathT;
			if(path.TryGetClosestPoint(position, attachDistance, out pathPoint, out pathT)) {
				float distSqr = (pathPoint - position).sqrMagnitude;
				float angle = Vector3.Angle(velocity, path.GetForward(pathT));
				if(angle > 90f) {
					angle = 180f - angle;
				}
				if(distSqr < nearestDistSqr && angle <= maxAngle) {
					nearestDistSqr = distSqr;
					pathIndex = i;
					point = pathPoint;
					t = pathT;
				}
			}
		}
		return pathIndex >= 0;
	}

	#endregion
}
