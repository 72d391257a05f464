using UnityEngine;

/// <summary>
/// A curve through control points (PathPoint), in this object's space, that the disc flies along
/// and that cameras and movers follow. Consecutive points are joined by cubic Bezier segments
/// shaped by their handles. The parameter T runs from 0 at the first point to GetMaxT() at the
/// last, one unit per segment; T 1.5 is halfway (in T) along the second segment.
/// </summary>
public class Path : MonoBehaviour
{
	#region Types

	/// <summary>
	/// Regular: free flight that the path guides. Locked: on rails, no steering and no collisions,
	/// left only at its ends. LockedCircle: on rails around the path at a radius, steering turns the
	/// disc about the path.
	/// </summary>
	public enum FlightMode
	{
		Regular,
		Locked,
		LockedCircle
	}

	#endregion

	#region Constants

	/// <summary>
	/// Length of the straight path a new Path starts with.
	/// </summary>
	private const float DEFAULT_LENGTH = 50f;
	private const int CLOSEST_SAMPLES_PER_T = 32;
	private const int CLOSEST_REFINE_STEPS = 16;
	private const float MOVE_STEP_T = 0.01f;
	private const int MOVE_MAX_STEPS = 1000;

	#endregion

	#region Fields - Public

	public FlightMode flightMode = FlightMode.Regular;

	/// <summary>
	/// Forward push (units per second squared) on a disc attached to this path, from
	/// pathForceBeginT on. With a pathForceDuration it is pushed once for that many seconds,
	/// otherwise for as long as it is attached and within pathForceRange (0 = any distance).
	/// </summary>
	public float pathForce = 0f;
	public float pathForceBeginT = 0f;
	public float pathForceDuration = 0f;
	public float pathForceRange = 0f;

	/// <summary>
	/// Speed limits on this path; 0 uses the level's. A victory path flies at minSpeed when set.
	/// </summary>
	public float minSpeed = 0f;
	public float maxSpeed = 0f;

	/// <summary>
	/// A path that leads into a speed zone: with a continuous pathForce it attaches slower discs,
	/// and flying it counts as speed-zone flight.
	/// </summary>
	public bool isSpeedzoneHint = false;

	/// <summary>
	/// A Regular path lets go of a disc this far from it.
	/// </summary>
	public float detachDistance = Frisbee.DETACH_DISTANCE_DEFAULT;

	/// <summary>
	/// LockedCircle: the distance of the disc from the path, and how far (degrees either way) it can
	/// be steered around it; 180 or more is all the way round.
	/// </summary>
	public float lockedCircleRadius = 2f;
	public float lockedCircleDegrees = 180f;

	#endregion

	#region Fields - Private

	[SerializeField]
	private PathPoint[] points = new PathPoint[0];

	#endregion

	#region Cached components

	private Transform _transformCached;
	public  Transform transformCached {
		get { if(_transformCached == null) { _transformCached = transform; } return _transformCached; }
	}

	#endregion

	#region Events

	/// <summary>
	/// A path without points (one added to a blank object) becomes a straight line of
	/// DEFAULT_LENGTH along its local forward, as the editor makes a new path.
	/// </summary>
	private void Awake()
	{
		if(points.Length == 0) {
			points = new PathPoint[] {
				new PathPoint(Vector3.zero),
				new PathPoint(Vector3.forward * DEFAULT_LENGTH)
			};
		}
	}

	#endregion

	#region Public methods - Curve

	public float GetMaxT()
	{
		return points.Length - 1;
	}

	public Vector3 GetPos(float t)
	{
		float u;
		int segment = GetSegment(t, out u);
		float v = 1f - u;
		Vector3 localPos = (v * v * v) * points[segment].GetLocalPosition()
			+ (3f * v * v * u) * points[segment].handleForwardLocalPosition
			+ (3f * v * u * u) * points[segment + 1].handleBackwardLocalPosition
			+ (u * u * u) * points[segment + 1].GetLocalPosition();
		return LocalToWorld(localPos, true);
	}

	/// <summary>
	/// The direction of increasing T.
	/// </summary>
	public Vector3 GetForward(float t)
	{
		float u;
		int segment = GetSegment(t, out u);
		float v = 1f - u;
		Vector3 localTangent = (3f * v * v) * (points[segment].handleForwardLocalPosition - points[segment].GetLocalPosition())
			+ (6f * v * u) * (points[segment + 1].handleBackwardLocalPosition - points[segment].handleForwardLocalPosition)
			+ (3f * u * u) * (points[segment + 1].GetLocalPosition() - points[segment + 1].handleBackwardLocalPosition);
		return LocalToWorld(localTangent, false).normalized;
	}

	/// <summary>
	/// The points' up vectors blended along the segment, turned square to the forward.
	/// </summary>
	public Vector3 GetUp(float t)
	{
		return GetFrame(t) * Vector3.up;
	}

	public Vector3 GetRight(float t)
	{
		return GetFrame(t) * Vector3.right;
	}

	#endregion

	#region Public methods - Queries

	/// <summary>
	/// Moves t along the path by distance (world units) and returns the new position in pos. At an
	/// end, PingPong turns round (flipping reverse), Loop starts over at the other end, ClampForever
	/// waits there, and any other mode waits there and sets stopped.
	/// </summary>
	public void MoveAlong(ref Vector3 pos, ref float t, ref bool reverse, float distance, WrapMode wrapMode, out bool stopped)
	{
		stopped = false;
		float maxT = GetMaxT();
		Vector3 current = GetPos(t);
		float remaining = distance;
		// The curve is walked in small steps of T, each measured by its chord; the step that
		// would overshoot is cut to the remaining distance.
		for(int i = 0; i < MOVE_MAX_STEPS && remaining > 0f; i++) {
			float endT = reverse ? 0f : maxT;
			if(t == endT) {
				if(wrapMode == WrapMode.PingPong) {
					reverse = !reverse;
				}
				else if(wrapMode == WrapMode.Loop) {
					t = maxT - endT;
					current = GetPos(t);
				}
				else {
					stopped = wrapMode != WrapMode.ClampForever;
					break;
				}
				continue;
			}
			float nextT = reverse ? Mathf.Clamp(t - MOVE_STEP_T, 0f, maxT) : Mathf.Clamp(t + MOVE_STEP_T, 0f, maxT);
			Vector3 next = GetPos(nextT);
			float chord = (next - current).magnitude;
			if(chord > remaining) {
				t = Mathf.Lerp(t, nextT, remaining / chord);
				current = GetPos(t);
				remaining = 0f;
			}
			else {
				t = nextT;
				current = next;
				remaining -= chord;
			}
		}
		pos = current;
	}

	/// <summary>
	/// Finds the point of the whole path nearest to position. Returns whether it is within
	/// maxDistance; the point and its T are given either way.
	/// </summary>
	public bool TryGetClosestPoint(Vector3 position, float maxDistance, out Vector3 closestPoint, out float closestT)
	{
		closestT = GetClosestT(position, 0f, GetMaxT());
		closestPoint = GetPos(closestT);
		return (closestPoint - position).sqrMagnitude <= maxDistance * maxDistance;
	}

	/// <summary>
	/// The T of the point nearest to position between fromT and toT (clamped to the path). Past an
	/// end of the range the answer is exactly that end.
	/// </summary>
	public float GetClosestT(Vector3 position, float fromT, float toT)
	{
		fromT = Mathf.Clamp(fromT, 0f, GetMaxT());
		toT = Mathf.Clamp(toT, 0f, GetMaxT());
		// Coarse search over evenly spaced samples, both ends included exactly...
		int samples = Mathf.FloorToInt((toT - fromT) * CLOSEST_SAMPLES_PER_T) + 1;
		float step = (toT - fromT) / samples;
		float bestT = fromT;
		float bestDistSqr = float.PositiveInfinity;
		for(int i = 0; i <= samples; i++) {
			float sampleT = i == samples ? toT : fromT + step * i;
			float distSqr = (GetPos(sampleT) - position).sqrMagnitude;
			if(distSqr < bestDistSqr) {
				bestT = sampleT;
				bestDistSqr = distSqr;
			}
		}
		// ...then a ternary search between the best sample's neighbours.
		float low = Mathf.Clamp(bestT - step, fromT, toT);
		float high = Mathf.Clamp(bestT + step, fromT, toT);
		for(int i = 0; i < CLOSEST_REFINE_STEPS; i++) {
			float a = low + (high - low) / 3f;
			float b = high - (high - low) / 3f;
			if((GetPos(a) - position).sqrMagnitude < (GetPos(b) - position).sqrMagnitude) {
				high = b;
			}
			else {
				low = a;
			}
		}
		float refinedT = (low + high) * 0.5f;
		if((GetPos(refinedT) - position).sqrMagnitude < bestDistSqr) {
			bestT = refinedT;
		}
		return bestT;
	}

	#endregion

	#region Private methods

	/// <summary>
	/// The segment that t falls in and the fraction u (0..1) along it; t is clamped to the path.
	/// </summary>
	private int GetSegment(float t, out float u)
	{
		int lastSegment = points.Length - 2;
		int segment = Mathf.Clamp(Mathf.FloorToInt(t), 0, lastSegment);
		u = Mathf.Clamp01(t - segment);
		return segment;
	}

	/// <summary>
	/// Takes a point (or, without the positions, a direction) from this object's space to the
	/// world through the scale, rotation and position of this transform and of each parent.
	/// </summary>
	private Vector3 LocalToWorld(Vector3 local, bool isPoint)
	{
		for(Transform t = transformCached; t != null; t = t.parent) {
			Vector3 scale = t.localScale;
			local = t.localRotation * new Vector3(local.x * scale.x, local.y * scale.y, local.z * scale.z);
			if(isPoint) {
				local += t.localPosition;
			}
		}
		return local;
	}

	/// <summary>
	/// The rotation that looks along the path at t with the path's up.
	/// </summary>
	private Quaternion GetFrame(float t)
	{
		float u;
		int segment = GetSegment(t, out u);
		Vector3 localUp = Vector3.Lerp(points[segment].localUp, points[segment + 1].localUp, u);
		return Quaternion.LookRotation(GetForward(t), LocalToWorld(localUp, false));
	}

	#endregion
}
