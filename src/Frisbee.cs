/*
 * Simulates one disc that the player drags and flicks onto a level path and then flies, steers,
 * attaches to paths, crashes or finishes. The disc moves through a state machine from ReadyToFlick
 * to Flicking, Flying, Crashed, LevelComplete, VictoryFlight and Hidden. Update reads the mouse,
 * touch or tilt input for the flick and for steering. FixedUpdate integrates flight by attaching
 * to paths, applying forces, gravity, rotation, speed limits and drag, then probing for crashes,
 * counting stats and moving the camera. LateUpdate moves the disc along a victory path.
 * InitialInit must run once before any Init, which resets per-level state; the velocity field,
 * attach state and forces list carry over between these callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The rigidbody stays kinematic while the disc is driven by code and only turns physical after a
/// Normal or Water crash.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Frisbee : MonoBehaviour 
{

	/// <summary>
	/// Per-second rates for attachFactor: it rises to 1 in 2 s on a regular path (0.5/s) and in 0.4
	/// s on a locked path (2.5/s), and falls back to 0 in 0.2 s after detaching (5/s).
	/// </summary>
	private const float ATTACH_FACTOR_SPEED_DEFAULT = 0.5f;
	private const float ATTACH_FACTOR_SPEED_LOCKED  = 2.5f;
	private const float DETACH_FACTOR_SPEED         = 5f;
	public  const float ATTACH_MAX_ANGLE_DEFAULT    = 60f;
	public  const float ATTACH_MAX_ANGLE_LOCKED     = 30f;
	public  const float ATTACH_DISTANCE_DEFAULT     = 4f;
	public  const float ATTACH_DISTANCE_LOCKED      = 1f;
	public  const float DETACH_DISTANCE_DEFAULT     = 6f;
	/// <summary>
	/// Passed to RotateTowards as radians, so heading turns at most 20 rad/s toward a path; with a
	/// step of 0.02 s that is 0.4 rad per step.
	/// </summary>
	private const float MAX_UPDOWN_ROTATION_PER_SECOND = 20f;
	private const float LEVEL_OUT_MAX_RADIANS_SECOND = 0.4f;
	private const float LEVEL_OUT_FACTOR_SPEED      = 0.2f;
	/// <summary>
	/// The up vector is lerped toward its target at a rate between 4 and 12 per second, chosen by
	/// attachFactor, so attached discs roll into the path's up faster.
	/// </summary>
	private const float UP_ROTATION_SMOOTH_MIN      = 4f;
	private const float UP_ROTATION_SMOOTH_MAX      = 12f;
	/// <summary>
	/// Speeds of 3 to 8 map to a 0..1 factor, which picks a turn rate of 45 to 60 degrees per
	/// second at full steering; at speed 5.5 the factor is 0.5 and the rate is 52.5.
	/// </summary>
	private const float STEER_AMOUNT_SPEED_MIN      = 3f;
	private const float STEER_AMOUNT_SPEED_MAX      = 8f;
	private const float STEER_AMOUNT_MIN            = 45f;
	private const float STEER_AMOUNT_MAX            = 60f;
	private const float STEER_DRAG_AMOUNT           = 0.05f;
	/// <summary>
	/// Speed change per second used to pull an out-of-range speed back inside the level's limits,
	/// scaled by attachFactor.
	/// </summary>
	private const float SPEEDLIMIT_ACCELERATION     = 50f;
	/// <summary>
	/// Minimum speed needed to attach to a regular path (6 for speedzone hint paths with a constant
	/// force); below 5.5 the disc detaches from a regular path.
	/// </summary>
	private const float ATTACH_SPEED_THRESHOLD      = 10f;
	private const float ATTACH_SPEED_THRESHOLD_SPEEDZONES = 6f;
	private const float DETACH_SPEED_THRESHOLD      = 5.5f;
	/// <summary>
	/// Bank tilt of the model parent (10..32 degrees) and spin rate of the model (160..800 degrees
	/// per second), both chosen from speed or steering by linear interpolation.
	/// </summary>
	private const float MODELPARENT_ROTATION_Z_MIN  = 10f;
	private const float MODELPARENT_ROTATION_Z_MAX  = 32f;
	private const float MODEL_ROTATION_Y_MIN        = 160f;
	private const float MODEL_ROTATION_Y_MAX        = 800f;
	private const float MODEL_ROTATION_Y_MIN_SPEED  = 4f;
	private const float MODEL_ROTATION_Y_MAX_SPEED  = 36f;
	private const float MODEL_ROTATION_Y_VICTORY    = 800f;
	private const float ROTATION_LERP_SPEED         = 10f;
	/// <summary>
	/// Gravity is added to vertical velocity at -1.2 per second, times gravityFactor, which ramps
	/// at 0.2 per second and so reaches full strength 5 s after detaching.
	/// </summary>
	private const float GRAVITY                     = -1.2f;
	private const float GRAVITY_FACTOR_SPEED        = 0.2f;
	private const float GRAVITY_SPEED_THRESHOLD     = 10f;
	/// <summary>
	/// Base drag per second; each unit of absolute steering adds 0.05 more.
	/// </summary>
	private const float DRAG                        = 0.125f;
	/// <summary>
	/// Normal crash setup: the rigidbody inherits a speed of 4 along the flight direction, and a
	/// random torque of size 500 plus a reflected force of size 30 are applied for 0.2 s.
	/// </summary>
	private const float CRASH_INHERIT_VELOCITY_SIZE = 4f;
	private const float CRASH_FORCES_DURATION       = 0.2f;
	private const float CRASH_TORQUE                = 500f;
	private const float CRASH_REFLECTED_FORCE       = 30f;
	private const float CRASH_WATER_RIGIDBODY_DRAG  = 15f;
	private const float CRASH_ATTRACTOR_FORCE       = 200f;
	private const float CRASH_ATTRACTOR_DRAG        = 2f;
	private readonly Vector3 CRASH_ATTRACTOR_ROTATE_ANGLES   = new Vector3( 0.5f, 0.7f, 0.9f );
	private const float CRASH_ATTRACTOR_ROTATE_SPEED_MIN     = 70f;
	private const float CRASH_ATTRACTOR_ROTATE_SPEED_MAX     = 720f;
	/// <summary>
	/// Half-width in path T used when searching for the closest point near the current T, and the
	/// margin from each end of a locked path inside which attaching blocks detaching at that end.
	/// </summary>
	private const float LOCKED_PATH_CAN_DETACH_DELTA_T  = 0.1f;
	private const float LOCKEDCIRCLE_STEERING_SPEED = 200f;
	/// <summary>
	/// Flick rules: launch speed 6, the release drag must point within 45 degrees of the path
	/// forward, and the dragged disc stays within 1.5 units of its start point.
	/// </summary>
	private const float FLICK_SPEED                 = 6f;
	private const float FLICK_ANGLE_THRESHOLD       = 45f;
	private const float MAX_FLICK_DRAG_DISTANCE     = 1.5f;
	private const float FLICK_SMOOTH_TIME           = 0.1f;
	private const float VICTORY_FLIGHT_SPEED        = 5f;
	/// <summary>
	/// Tap steering eases toward full left or right at 4.5 per second while a touch is in one of
	/// the outer 40% zones of the screen.
	/// </summary>
	private const float TAP_STEERING_TARGETSTEERING_LERP_SPEED = 4.5f;
	private const float TAP_STEERING_ZONE_SIZE      = 0.40f;
	private const float STEER_LERP_PER_SECOND       = 12f;
	private const float TILT_SENSITIVITY            = 2.5f;
	/// <summary>
	/// World distance is scaled by 0.1 before it is counted, so 10 world units count as 1 unit of
	/// flight distance.
	/// </summary>
	private const float FLIGHTDISTANCE_MULTIPLIER   = 0.1f;
	/// <summary>
	/// Applied after the bank rotation on the model parent to orient the model relative to the
	/// flying transform.
	/// </summary>
	private static readonly Quaternion MODELPARENT_POSTROTATION           = Quaternion.Euler(255f, 0f, 0f);
	private const string SOUND_FLICK_PATH           = "audio/gameplay/frisbeeflick";
	private const float DELAY_BEFORE_SHOWING_FLICK_LABEL = 3f; // In seconds
	private const string SHADOW_PREFAB_PATH         = "frisbees/frisbee_shadow";
	private const string SHADOW_MATERIAL_COLORNAME  = "_TintColor";
	/// <summary>
	/// The shadow is shown only when a surface lies within 10 units along the light direction, and
	/// it sits 0.1 units above it.
	/// </summary>
	private const float SHADOW_MAX_SURFACE_DISTANCE = 10f;
	private const float SHADOW_DISTANCE_FROM_SURFACE = 0.1f;

	// ----------------------------------------------

	private StringBuilder debugSpeedoSB = new StringBuilder(500);
	private GUIText debugSpeedometer;
	private GUIText debugSpeedometerShadow;
	/// <summary>
	/// Active pushes, each a FrisbeeForce that is either timed or lasts until the disc leaves its
	/// trigger.
	/// </summary>
	private List<FrisbeeForce> forces = new List<FrisbeeForce>();
	/// <summary>
	/// Flight velocity integrated by FixedUpdate; after Normal and Water crashes the rigidbody
	/// moves the disc instead.
	/// </summary>
	private Vector3 velocity;
	private Level level;
	private bool attachedToPath;
	/// <summary>
	/// Index, curve parameter T, closest point and up vector of the current or most recent path;
	/// they keep their values after detaching until the next attachment.
	/// </summary>
	private int attachedPathIndex;
	private float attachedPathT;
	private Vector3 attachedPathPoint;
	private Vector3 attachedPathUp;
	/// <summary>
	/// 0..1 blend of path influence: it ramps up after Attach and down after Detach, and a new
	/// attachment is only tried once it reaches 0.
	/// </summary>
	private float attachFactor;
	/// <summary>
	/// levelOutFactor pulls the disc level while free; attachStartLevelOutFactor records it at
	/// Attach so it can fade to 0 as attachFactor rises.
	/// </summary>
	private float levelOutFactor;
	private float attachStartLevelOutFactor;
	private SoundLooper attachedPathSoundLooper;
	private FrisbeeState state;
	private CrashType crashType;
	private Transform modelParent;
	private Transform model;
	private Trail[] trails;
	/// <summary>
	/// Accumulated spin of the model in degrees, applied through ApplyModelRotationWithZ.
	/// </summary>
	private float modelRotY;
	private Vector3 modelBaseScale;
	private float gravityFactor;
	/// <summary>
	/// Makes a one-shot path force fire at most once per attachment; Attach clears it.
	/// </summary>
	private bool hasTriggeredCurrentPathForce;
	private float crashForceTimeLeft;
	private Vector3 crashReflectedForce;
	private Vector3 crashTorque;
	private float rigidBodyBaseDrag;
	private Vector3 crashAttractorPosition;
	/// <summary>
	/// Block detaching at a locked path's start or end when the disc attached within
	/// LOCKED_PATH_CAN_DETACH_DELTA_T of that end.
	/// </summary>
	private bool lockedFlightCanDetachAtStart;
	private bool lockedFlightCanDetachAtEnd;
	/// <summary>
	/// Degrees the disc has steered around a LockedCircle path, clamped to the path's circle
	/// degrees when those are under 180.
	/// </summary>
	private float lockedCircleSteeringAngle;
	/// <summary>
	/// The flick plane passes through the start point with the path's up as normal;
	/// flickBaseOffsetOnPlane keeps the disc's offset from the cursor, and flickSmoothdampVel is
	/// the SmoothDamp velocity whose direction at release decides the flick.
	/// </summary>
	private Plane flickPlane;
	private Vector3 flickBaseOffsetOnPlane;
	private Vector3 flickSmoothdampVel;
	public bool disableFlicking;
	private Path victoryPath;
	private float victoryPathT;
	/// <summary>
	/// targetSteering comes from input in -1..1 and currentSteering follows it smoothly; only
	/// currentSteering affects flight.
	/// </summary>
	private float targetSteering;
	private float currentSteering;
	/// <summary>
	/// Running totals for this flight; the NotCountedInStats fields keep the fractional part not
	/// yet added to the player's stats.
	/// </summary>
	private float flightDuration;
	private float flightDurationNotCountedInStats;
	private float flightDistance;
	private float flightDistanceSpeedzone;
	private float flightDistanceNotCountedInStats;
	private float flightDistanceSpeedzoneNotCountedInStats;
	private AudioClip soundFlick;
	private AudioClip[] soundCrashMaterials;
	/// <summary>
	/// Countdown in seconds before the flick hint label appears; it counts down only once per
	/// InitialInit.
	/// </summary>
	private float readyToFlickTimeUntilShowUILabel;
	private Transform shadow;
	private Material shadowMaterial;
	private Color shadowMaterialBaseColor;
	/// <summary>
	/// Direction in which the shadow ray is cast, taken from the main light or straight down.
	/// </summary>
	private Vector3 shadowCastDir;
	private bool shadowVisible;
	
	// DontGoThroughThings
	private bool dontGoThroughThings;
	/// <summary>
	/// False on the first physics step after the tunnelling guard is enabled, when only the start
	/// position is recorded.
	/// </summary>
	private bool wasNotGoingThroughThings;
	private Vector3 dontGoThroughThingsPreviousPosition = new Vector3();
	/// <summary>
	/// Pull-back distance from a hit (90% of the smallest collider extent) and the squared extent
	/// that a step's movement must exceed before the guard raycasts.
	/// </summary>
	private float dontGoThroughThingsPartialExtent;
	private float dontGoThroughThingsSqrMinimumExtent;
	private const float dontGoThroughThingsSkinWidth = 0.1f;


	#region Cached components

	// Mono insists on calling GetComponent() every time we call obj.transform or obj.rigidbody, but not the
	// cached versions. So follow convention and cache these.

	private Transform _transformCached;
	/// <summary>
	/// Each cached property looks up its component on first access and reuses it after that.
	/// </summary>
	public  Transform transformCached {
		get { if(_transformCached == null) { _transformCached = transform; } return _transformCached; }
	}
	private Rigidbody _rigidbodyCached;
	public  Rigidbody rigidbodyCached {
		get { if(_rigidbodyCached == null) { _rigidbodyCached = rigidbody; } return _rigidbodyCached; }
	}
	private AudioSource _audioCached;
	public  AudioSource audioCached {
		get { if(_audioCached == null) { _audioCached = audio; } return _audioCached; }
	}

	#endregion



	////////////////////////////////////////

	private void Awake()
	{
	}

	/// <summary>
	/// Handles input-driven states: the drag and release of the flick, and steering while flying;
	/// physics work happens in FixedUpdate.
	/// </summary>
	private void Update()
	{
		if(!GameController.instance.isPlaying) {
			return;
		}
		if(state == FrisbeeState.ReadyToFlick) {
			if(!disableFlicking) {
				// Counts down only while waiting to be flicked, and shows the hint once when the
				// timer crosses zero.
				if(readyToFlickTimeUntilShowUILabel > 0f) {
					readyToFlickTimeUntilShowUILabel -= Time.deltaTime;
					if(readyToFlickTimeUntilShowUILabel <= 0f) {
						IngameGUIScreen screen = UIController.instance.GetTopScreen() as IngameGUIScreen;
						if(screen != null) {
							screen.ShowBottomLabel(Strings.Get(StringID.INGAME_FLICK_TO_BEGIN));
						}
					}
				}
				// Pressing projects the cursor onto the flick plane and stores the disc's offset
				// from it, so the disc does not jump to the cursor.
				if(Input.GetMouseButtonDown(0)) {
					Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
					float mouseHitDistance;
					if(flickPlane.Raycast(mouseRay, out mouseHitDistance)) {
						Vector3 mousePos = mouseRay.origin + (mouseRay.direction * mouseHitDistance);
						flickBaseOffsetOnPlane = transformCached.position - mousePos;
						SetState(FrisbeeState.Flicking);
					}
					else {
						Debug.LogWarning("Flick mouse pos is not hitting flick plane " + flickPlane.normal + "  " + flickPlane.distance, this);
					}
				}
				else {
					// While nothing is pressed the disc eases back onto the start point of the
					// path.
					transformCached.position = Vector3.SmoothDamp(transformCached.position, attachedPathPoint, ref flickSmoothdampVel, FLICK_SMOOTH_TIME);
				}
			}
		}
		else if(state == FrisbeeState.Flicking) {
			// While held, the disc follows the cursor plus offset, clamped to 1.5 units from the
			// start point; a target 3 units away is scaled by 1.5/3 to sit exactly 1.5 away.
			if(Input.GetMouseButton(0)) {
				Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				float mouseHitDistance;
				if(flickPlane.Raycast(mouseRay, out mouseHitDistance)) {
					Vector3 mousePos = mouseRay.origin + (mouseRay.direction * mouseHitDistance);
					Vector3 newPos = mousePos + flickBaseOffsetOnPlane;
					Vector3 delta = newPos - attachedPathPoint;
					float deltaLenSqr = delta.sqrMagnitude;
					if(deltaLenSqr > MAX_FLICK_DRAG_DISTANCE * MAX_FLICK_DRAG_DISTANCE) {
						delta *= MAX_FLICK_DRAG_DISTANCE / Mathf.Sqrt(deltaLenSqr);
						newPos = attachedPathPoint + delta;
					}
					transformCached.position = Vector3.SmoothDamp(transformCached.position, newPos, ref flickSmoothdampVel, FLICK_SMOOTH_TIME);
				}
			}
			else {
			// On release the drag direction is the SmoothDamp velocity, so the disc must still be
			// moving toward the path forward within 45 degrees; otherwise it goes back to
			// ReadyToFlick.
			float angleBetweenFrisbeeSpeedAndPathForward = Vector3.Angle(flickSmoothdampVel, level.GetPathForward(attachedPathIndex, attachedPathT));
				if(angleBetweenFrisbeeSpeedAndPathForward < FLICK_ANGLE_THRESHOLD) {
					if(soundFlick != null) {
						audioCached.PlayOneShot(soundFlick);
					}
					SetState(FrisbeeState.Flying);
					// The launch speed follows the disc's facing, set in Init to the path forward,
					// and the level's flick force is added as a timed forward force.
					velocity = transformCached.forward * FLICK_SPEED;
					forces.Add(new FrisbeeForce(level.GetFlickForce(), level.GetFlickForceDuration()));
					PlayerData.instance.stats[Stat.TOTAL_FLICKS] += 1;
					IngameGUIScreen screen = UIController.instance.GetTopScreen() as IngameGUIScreen;
					if(screen != null) {
						screen.HideAllLabels();
						screen.ShowTapArrowsIfNeeded();
					}
					trailsOn = true;
					SceneController.instance.GetSpeedStreaks().on = true;
				}
				else {
					SetState(FrisbeeState.ReadyToFlick);
				}
			}
		}
		else if(state == FrisbeeState.Flying) {
			// Steering input is sampled only while flying.
			UpdateSteering();
		}
	}

	/// <summary>
	/// Moves the disc along the victory path at the path's minSpeed, or at 5 units per second if
	/// that is not positive, and hides it when the path ends.
	/// </summary>
	private void LateUpdate()
	{
		if(state == FrisbeeState.VictoryFlight) {
			bool moveIsAtEnd = false;
			bool isAtEnd;
			Vector3 pos = victoryPath.GetPos(victoryPathT);
			float pathMinSpeed = victoryPath.minSpeed;
			float distanceToMove = (pathMinSpeed > 0f ? pathMinSpeed : VICTORY_FLIGHT_SPEED) * Time.deltaTime;
			victoryPath.MoveAlong(ref pos, ref victoryPathT, ref moveIsAtEnd, distanceToMove, WrapMode.Once, out isAtEnd);
			if(isAtEnd) {
				Hide();
			}
			else {
				transformCached.position = pos;
				transformCached.rotation = Quaternion.LookRotation(victoryPath.GetForward(victoryPathT), victoryPath.GetUp(victoryPathT));
				modelRotY += Time.deltaTime * MODEL_ROTATION_Y_VICTORY;
				ApplyModelRotationWithZ(0f);
				UpdateTrails();
				ShowAndUpdateShadow();
			}
		}
	}

	/// <summary>
	/// Runs the physics step for each state, then the tunnelling guard, the debug readout and the
	/// camera update in that order.
	/// </summary>
	private void FixedUpdate() 
	{
		#region 
		bool isAffectedByTrigger = false;
		bool isAffectedBySpeedZone = false;
		{
			if(state == FrisbeeState.Flying) {
				if(!GameController.instance.isPlaying) {
					return;
				}
				// This local exists only in the Flying branch; the Crashed and LevelComplete
				// branches below read the currentSpeed property instead.
				float currentSpeed = velocity.magnitude;
				Vector3 pos = transformCached.position;
				// Attaching runs first so attachFactor, the path point, the path T and the path up
				// used below are current for this step.
				UpdateAttaching(currentSpeed);
				Vector3 newVelocity = velocity;
				Vector3 targetUp = attachedPathUp;
				// A lookahead of 0.01 s of travel, used to build target points a short way ahead.
				const float UPDOWN_MOVELAG_SECONDS = 0.01f;
				if(attachedToPath) 
				{
					Path.FlightMode flightMode = level.GetPathFlightMode(attachedPathIndex);
					// Locked paths blend three lookahead points: straight ahead, parallel to the
					// path from the current position, and along the path from the path point
					// itself.
					if(flightMode == Path.FlightMode.Locked || flightMode == Path.FlightMode.LockedCircle) 
					{
						Vector3 path1 = pos + (newVelocity * UPDOWN_MOVELAG_SECONDS);
						Vector3 pathForward = level.GetPathForward(attachedPathIndex, attachedPathT);
						// Flipping the forward keeps the disc going the way it is travelling when
						// it meets the path pointing against its velocity.
						if(Vector3.Angle(velocity, pathForward) > 90f) 
						{
							// for path morphing
							pathForward = -pathForward;
						}
						Vector3 path2 = pos + pathForward * currentSpeed * UPDOWN_MOVELAG_SECONDS;
						Vector3 path3 = attachedPathPoint + pathForward * currentSpeed * UPDOWN_MOVELAG_SECONDS;
						// The offset from the centre starts at the path's down, rotates by the
						// steering angle around the path forward, and sets the disc's up to face
						// away from the circle centre.
						if(flightMode == Path.FlightMode.LockedCircle) {
							Vector3 circleCenter = -attachedPathUp;
							circleCenter = Quaternion.AngleAxis(lockedCircleSteeringAngle, pathForward) * circleCenter;
							targetUp = -circleCenter;
							path3 += circleCenter * level.GetPathLockedCircleRadius(attachedPathIndex) * attachFactor;
						}
						// At attachFactor 1 the heading follows the path tangent, with a 2% pull
						// toward the path point that draws the disc back onto the path.
						Vector3 path12 = Vector3.Lerp(path1, path2, attachFactor);
						Vector3 path23 = Vector3.Lerp(path12, path3, 0.02f * attachFactor);
						Vector3 targetForward = (path23 - pos).normalized;
						Vector3 fwd0 = velocity / currentSpeed;
						// A maxMagnitudeDelta of 0 keeps the unit length, so only the direction
						// changes and the speed is restored by multiplying by currentSpeed.
						Vector3 fwd1 = Vector3.RotateTowards(fwd0, targetForward, MAX_UPDOWN_ROTATION_PER_SECOND * Time.deltaTime, 0f);
						newVelocity = fwd1 * currentSpeed;
					}
					else if(flightMode == Path.FlightMode.Regular) 
					{
						// Use a simple plane to make the path feel like it's on rails
						Plane flightPathPlane = new Plane(attachedPathUp, attachedPathPoint);
						// The disc's up is cast onto the path plane from now and from 0.01 s
						// ahead, and the two hits give the heading projected onto that plane.
						Vector3 rayFrom = pos + (newVelocity * UPDOWN_MOVELAG_SECONDS);
						float flightPathPlaneIntersectDist;
						float flightPathPlaneIntersectDistBefore;
						if(PlaneDualDirectionRaycast(pos, transformCached.up, flightPathPlane, out flightPathPlaneIntersectDist)) {
							// flightPathPlaneIntersectPoint
							Vector3 fppip = pos + (transformCached.up * flightPathPlaneIntersectDist);
							if(PlaneDualDirectionRaycast(rayFrom, transformCached.up, flightPathPlane, out flightPathPlaneIntersectDistBefore)) {
								// fppipBefore
								Vector3 fppipb = rayFrom + (transformCached.up * flightPathPlaneIntersectDistBefore);
								if(! VectorApproximatelyEquals(fppip, fppipb)) { // the up-facing ray must pass the path, not run parallel with it
									Vector3 velocityOnPlane = fppipb - fppip;
									Vector3 directionOnPlane = velocityOnPlane.normalized;
									// The target blends the unprojected lookahead with the
									// on-plane lookahead by attachFactor, then adds a small pull
									// toward the plane point.
									Vector3 targetPosOnPath = pos + (directionOnPlane * currentSpeed * UPDOWN_MOVELAG_SECONDS);
									Vector3 tpop12 = Vector3.Lerp(rayFrom,targetPosOnPath, attachFactor);
									Vector3 tpop34 = Vector3.Lerp(tpop12, fppipb, UPDOWN_MOVELAG_SECONDS * attachFactor);
									Vector3 targetForward = (tpop34 - pos).normalized;
									Vector3 fwd0 = velocity / currentSpeed;
									Vector3 fwd1 = Vector3.RotateTowards(fwd0, targetForward, MAX_UPDOWN_ROTATION_PER_SECOND * Time.deltaTime, 0f);
									newVelocity = fwd1 * currentSpeed;
								}
							}
						}
					}
					else {
						Debug.LogError("Unhandled flight mode: " + flightMode, this);
					}
				}
				// Free flight and regular paths steer by turning the velocity around the disc's
				// up; steeringModelRotZ stays 0 on locked paths, so banking there uses the minimum
				// tilt.
				float steeringModelRotZ = 0f;
				if(!attachedToPath || level.GetPathFlightMode(attachedPathIndex) == Path.FlightMode.Regular) {
					// not touching attached path, or on Path.Mode.Default - regular Frisbee-like flight physics 
					steeringModelRotZ = Mathf.InverseLerp(STEER_AMOUNT_SPEED_MIN, STEER_AMOUNT_SPEED_MAX, currentSpeed);
					// For example, at speed 8 and full right steering the velocity turns 60
					// degrees per second.
					float steeringAngle = Mathf.Lerp(STEER_AMOUNT_MIN, STEER_AMOUNT_MAX, steeringModelRotZ);
					newVelocity = Quaternion.AngleAxis(currentSteering * steeringAngle * Time.deltaTime, transformCached.up) * newVelocity;
				}
				else if(attachedToPath && level.GetPathFlightMode(attachedPathIndex) == Path.FlightMode.LockedCircle) {
					// calculate "how much we steered" for steering the path
					lockedCircleSteeringAngle += currentSteering * LOCKEDCIRCLE_STEERING_SPEED * Time.deltaTime;
					// At 180 degrees or more the angle is left unclamped, so the disc can steer
					// all the way around the circle.
					float lockedCircleMaxAngle = level.GetPathLockedCircleDegrees(attachedPathIndex);
					if(lockedCircleMaxAngle < 180f) {
						lockedCircleSteeringAngle = Mathf.Clamp(lockedCircleSteeringAngle, -lockedCircleMaxAngle, lockedCircleMaxAngle);
					}
				}
				// constant forward spin
				float flightModelRotYSpeed = Mathf.Lerp(MODEL_ROTATION_Y_MIN, MODEL_ROTATION_Y_MAX, Mathf.InverseLerp(MODEL_ROTATION_Y_MIN_SPEED,MODEL_ROTATION_Y_MAX_SPEED, currentSpeed));
				modelRotY += Time.deltaTime * flightModelRotYSpeed;
				// Negative steering values bank the model one way and positive values the other,
				// with more tilt at higher speed.
				float modelParentRotZ = -Mathf.Lerp(MODELPARENT_ROTATION_Z_MIN, MODELPARENT_ROTATION_Z_MAX, steeringModelRotZ) * currentSteering;
				ApplyModelRotationWithZ(modelParentRotZ);
				// ---- GRAVITY-------------------
				if(!attachedToPath) {
					// rise gravity factor
					if(gravityFactor < 1f) {
						// Gravity builds up over 5 s while free and fades out over 5 s once
						// attached.
						gravityFactor = Mathf.Clamp01(gravityFactor + (GRAVITY_FACTOR_SPEED * Time.deltaTime));
					}
				}
				else {
					// lower gravity factor
					if(gravityFactor > 0f) {
						gravityFactor = Mathf.Clamp01(gravityFactor - (GRAVITY_FACTOR_SPEED * Time.deltaTime));
					}
				}
				// apply gravity once - which scales itself based on gravity factor 0~1
				if(gravityFactor > 0f) {
					newVelocity.y += GRAVITY * Time.deltaTime * gravityFactor;
				}
				// ---- FORCES -------------------
					#region
				Vector3 forceVelocity = Vector3.zero;
				// A path force applies from pathForceBeginT on; a pathForceRange of 0 or less
				// means no distance limit from the path point.
				if(attachedToPath) {
					Path path = level.GetPath(attachedPathIndex);
					if(path.pathForce > 0f && attachedPathT >= path.pathForceBeginT) {
						// A positive duration adds one timed forward force per attachment and ends
						// the path sound; a zero duration pushes along the disc forward on every
						// step within range.
						if(path.pathForceDuration > 0f) {
							// add it once
							if(! hasTriggeredCurrentPathForce) {
								if(path.pathForceRange <= 0f || (attachedPathPoint - pos).sqrMagnitude <= path.pathForceRange * path.pathForceRange) {
									forces.Add(new FrisbeeForce(path.pathForce, path.pathForceDuration));
									hasTriggeredCurrentPathForce = true;
									if(attachedPathSoundLooper != null) {
										attachedPathSoundLooper.End();
									}
								}
							}
						}
						else {
							if(path.pathForceRange <= 0f || (attachedPathPoint - pos).sqrMagnitude <= path.pathForceRange * path.pathForceRange) {
								// add it all the time along the current path
								forceVelocity = transformCached.TransformDirection(new Vector3(0f, 0f, path.pathForce));
								// These flags drive the path sound, speed streaks, speedzone stats
								// and the debug force count.
								isAffectedByTrigger = true;
								if(path.isSpeedzoneHint) {
									isAffectedBySpeedZone = true;
								}
							}
							if(attachedPathSoundLooper != null) {
								if(isAffectedByTrigger) {
									attachedPathSoundLooper.Begin();
								}
								else {
									attachedPathSoundLooper.End();
								}
							}
						}
					}
				}
				// ... add forces that were applied
				for(int i = forces.Count - 1; i >= 0; i--) {
					FrisbeeForce force = forces[i];
					bool removeForce = false;
					float durationWeight = 1f;
					if(force.timeLeft > 0f) {
						// In its last step a force is weighted by the share of the step it still
						// covers; 0.005 s left in a 0.02 s step gives a weight of 0.25.
						if(force.timeLeft <= Time.deltaTime) {
							// weigh duration partially
							durationWeight = force.timeLeft / Time.deltaTime;
						}
						force.timeLeft -= Time.deltaTime;
						if(force.timeLeft <= 0f) {
							removeForce = true;
						}
					}
					else if(!force.insideOnly) {
						Debug.LogError("Force with no time left and not insideOnly found", this);
						removeForce = true;
					}
					if(force.mode == FrisbeePush.Mode.FrisbeeForward) {
						forceVelocity += transformCached.forward * (force.force * durationWeight);
					}
					else if(force.mode == FrisbeePush.Mode.SourceForward) {
						if(force.source != null) {
							forceVelocity += force.source.transformCached.forward * (force.force * durationWeight);
						}
						else {
							Debug.LogError("FrisbeeForce source is null", this);
						}
					}
					else if(force.mode == FrisbeePush.Mode.SourceUp) {
						if(force.source != null) {
							forceVelocity += force.source.transformCached.up * (force.force * durationWeight);
						}
						else {
							Debug.LogError("FrisbeeForce source is null", this);
						}
					}
					else if(force.mode == FrisbeePush.Mode.Attractor) {
						if(force.source != null) {
							Vector3 relPos = force.source.transformCached.position;
							Vector3 posDiff = relPos - pos;
							float dist = posDiff.magnitude;
							Vector3 dir = posDiff / dist;
							// Closer than 1.7 units the disc is captured: it enters the Attractor
							// crash and the rest of this step is skipped, so velocity and position
							// are not updated.
							if(dist < 1.7f) {
								crashAttractorPosition = relPos;
								EnterCrashedState(CrashType.Attractor, -1, Vector3.zero);
								return;
							}
							float range = force.source.GetForceRangeForAttractor();
							// Full strength up to half the range, fading to none at the range;
							// with range 10 and distance 7.5 the weight halves.
							durationWeight *= Mathf.Lerp(1f, 0f, Mathf.InverseLerp(range * 0.5f, range, dist));
							float angle = Vector3.Angle(posDiff, velocity);
							// The weight also scales with how much the disc already heads toward
							// the attractor: 0 degrees keeps it, 90 degrees halves it and 180
							// degrees removes it.
							durationWeight *= 1f - (angle / 180f);
							forceVelocity += dir * (force.force * durationWeight);
						}
						else {
							Debug.LogError("FrisbeeForce source is null", this);
						}
					}
					else
					{
						Debug.LogError("Unhandled force mode: " + force.mode, this);
					}
					if(removeForce) {
						forces.RemoveAt(i);
					}
				}
					#endregion
				// apply forces
				newVelocity += forceVelocity * Time.deltaTime;
				// ---- ROTATION -------------------
				if(!attachedToPath) {
					// rise level out factor
					levelOutFactor = Mathf.Clamp01(levelOutFactor + (LEVEL_OUT_FACTOR_SPEED * Time.deltaTime));
				}
				else {
					// lower level out factor
					levelOutFactor = Mathf.Lerp(attachStartLevelOutFactor, 0f, attachFactor);
				}
				Vector3 lookVelocity = newVelocity;
				Vector3 lookUp = targetUp;
				if(levelOutFactor > 0f) {
					// level out - particularly level out when flying up/down
					if(!Mathf.Approximately(lookVelocity.x, 0f) || !Mathf.Approximately(lookVelocity.z, 0f)) {
						float f = 1f - levelOutFactor;
						lookVelocity.y *= f * f;
					}
					// rotate up vector towards true up
					lookUp = Vector3.Lerp(lookUp, Vector3.up, levelOutFactor);
				}
				// up vector rotation amount
				float rotRate = Mathf.Lerp(UP_ROTATION_SMOOTH_MIN, UP_ROTATION_SMOOTH_MAX, attachFactor) * Time.deltaTime;
				lookUp = Vector3.Lerp(transformCached.up, lookUp, rotRate);
				// apply this rotation
				transformCached.rotation = Quaternion.Lerp(transformCached.rotation, Quaternion.LookRotation(lookVelocity, lookUp), ROTATION_LERP_SPEED * Time.deltaTime);
				// ---- SPEED LIMITS -------------------
				float currentSpeedAfterRotation = newVelocity.magnitude;
				// Index -1 asks for the limits of free flight; the limits are those of the
				// attached path otherwise.
				float minSpeed = level.GetMinSpeed(attachedToPath ? attachedPathIndex : -1);
				float maxSpeed = level.GetMaxSpeed(attachedToPath ? attachedPathIndex : -1);
				// Crossing a limit during this step clamps at once; if already outside, the speed
				// moves back at 50 per second times attachFactor, so at attachFactor 0 it stays
				// outside; from 8 toward a minimum of 12 at full attach and 0.02 s it gains 1 per
				// step.
				if(currentSpeedAfterRotation < minSpeed) {
					if(currentSpeed >= minSpeed) { // apply immediately when entering
						currentSpeedAfterRotation = minSpeed;
					}
					else {
						currentSpeedAfterRotation += SPEEDLIMIT_ACCELERATION * attachFactor * Time.deltaTime;
						if(currentSpeedAfterRotation > minSpeed) {
							currentSpeedAfterRotation = minSpeed;
						}
					}
				}
				else if(currentSpeedAfterRotation > maxSpeed) {
					if(currentSpeed < maxSpeed) { // apply immediately when entering
						currentSpeedAfterRotation = maxSpeed;
					}
					else {
						currentSpeedAfterRotation -= SPEEDLIMIT_ACCELERATION * attachFactor * Time.deltaTime;
						if(currentSpeedAfterRotation < maxSpeed) {
							currentSpeedAfterRotation = maxSpeed;
						}
					}
				}
				// drag amount
				float dragAmount = DRAG + Mathf.Abs(currentSteering) * STEER_DRAG_AMOUNT;
				currentSpeedAfterRotation -= currentSpeedAfterRotation * Mathf.Clamp01(dragAmount * Time.deltaTime);
				// make final new velocity
				Vector3 finalAbsoluteVelocityDirection = newVelocity.normalized;
				newVelocity = finalAbsoluteVelocityDirection * currentSpeedAfterRotation;
				velocity = newVelocity;
				// ---------------------------------------
				// "raycast" the new velocity depending on how fast we're going - stop and crash if we hit
				bool hitSomething = false;
				RaycastHit hitInfo = new RaycastHit();
				// The probe reaches 1% past this step's travel; Locked paths skip probing,
				// otherwise up to three parallel rays are tried: one from 0.2 ahead of the centre
				// and two offset 0.2 to each side.
				float crashProbeDistance = currentSpeedAfterRotation * Time.deltaTime * 1.01f;
				if(attachedToPath && level.GetPathFlightMode(attachedPathIndex) == Path.FlightMode.Locked) {
					// nothing, like never hitting anything
				}
				else {
					Vector3 ray1Pos = pos + (finalAbsoluteVelocityDirection * 0.2f); // move it forward a little to avoid it hitting itself
					hitSomething = Physics.Raycast(new Ray(ray1Pos, finalAbsoluteVelocityDirection), out hitInfo, crashProbeDistance, Globals.FRISBEE_CRASH_LAYERMASK);
					if(! hitSomething) {
						// try a right side one
						Vector3 rightVec = transformCached.right * 0.2f; // probably not quite..
						Vector3 ray2Pos = pos - rightVec;
						hitSomething = Physics.Raycast(new Ray(ray2Pos, finalAbsoluteVelocityDirection), out hitInfo, crashProbeDistance, Globals.FRISBEE_CRASH_LAYERMASK);
						if(! hitSomething) {
							// try a left size one
							Vector3 ray3Pos = pos + rightVec;
							hitSomething = Physics.Raycast(new Ray(ray3Pos, finalAbsoluteVelocityDirection), out hitInfo, crashProbeDistance, Globals.FRISBEE_CRASH_LAYERMASK);
						}
					}
				}
				if(hitSomething) {
					#region
					// The crash response depends on the layer of the hit collider.
					int hitLayer = hitInfo.collider.gameObject.layer;
					// At the world boundary the disc keeps moving through it and spins
					// on in the crashed state.
					if(hitLayer == Globals.LAYER_WORLDBOUNDARY) {
						// The move is still applied, so the disc keeps flying past the boundary
						// with its current velocity.
						transformCached.position = pos + velocity * Time.deltaTime;
						EnterCrashedState(CrashType.WorldBoundary, -1, Vector3.zero);
					}
					else if(hitLayer == Globals.LAYER_WATERCRASH) {
						// play crash effect
						EffectManager.SpawnEffect("watersplash", hitInfo.point, Quaternion.identity, Vector3.one);
						// cannot trust that hitinfo.distance is exact and the backdown might be too much
						float effectiveHitDistance = Mathf.Min(crashProbeDistance, hitInfo.distance + 0.2f);
						// move back
						transformCached.position = pos + finalAbsoluteVelocityDirection * effectiveHitDistance;
						// crash!
						EnterCrashedState(CrashType.Water, Globals.HIT_MATERIAL_WATER, Vector3.zero);
					}
					else if(hitLayer == Globals.LAYER_LAVACRASH) {
						// play crash effect
						EffectManager.SpawnEffect("lavacrash", hitInfo.point, Quaternion.identity, Vector3.one);
						// crash!
						EnterCrashedState(CrashType.Lava, Globals.HIT_MATERIAL_LAVA, Vector3.zero);
					}
					else {
						// check stats counter
						FrisbeeCrashStatCounter statCounter = hitInfo.collider.GetComponent<FrisbeeCrashStatCounter>();
						if(statCounter != null) {
							statCounter.CountUpStats();
						}
						// check game event
						FrisbeeCrashGameEvent crashEvent = hitInfo.collider.GetComponent<FrisbeeCrashGameEvent>();
						if(crashEvent != null) {
							crashEvent.TriggerEvent();
						}
						// move back
						transformCached.position = pos + finalAbsoluteVelocityDirection * hitInfo.distance;
						// get collider material's hitmat type for sound
						int hitMaterial = Globals.GetHitMaterialId(hitInfo.collider);
						EnterCrashedState(CrashType.Normal, hitMaterial, Vector3.Reflect(finalAbsoluteVelocityDirection, hitInfo.normal));
					}
					#endregion
				}
				else {
					// continuous movement
					transformCached.position = pos + velocity * Time.deltaTime;
					// calculate and award status points
					float flightDistanceMod = currentSpeedAfterRotation * Time.deltaTime * FLIGHTDISTANCE_MULTIPLIER;
					if(isAffectedBySpeedZone) {
						flightDistanceSpeedzone += flightDistanceMod;
						flightDistanceSpeedzoneNotCountedInStats += flightDistanceMod;
						int award = Mathf.FloorToInt(flightDistanceSpeedzoneNotCountedInStats);
						if(award > 0) {
							PlayerData.instance.stats[Stat.TOTAL_FRISBEE_FLIGHT_DISTANCE_SPEEDZONES] += award;
							flightDistanceSpeedzoneNotCountedInStats -= award;
						}
					}
					// calculate new stats
					flightDistance += flightDistanceMod;
					flightDistanceNotCountedInStats += flightDistanceMod;
					flightDuration += Time.deltaTime;
					flightDurationNotCountedInStats += Time.deltaTime;
					int award2 = Mathf.FloorToInt(flightDistanceNotCountedInStats);
					if(award2 > 0) {
						PlayerData.instance.stats[Stat.TOTAL_FRISBEE_FLIGHT_DISTANCE] += award2;
						flightDistanceNotCountedInStats -= award2;
					}
					int award3 = Mathf.FloorToInt(flightDurationNotCountedInStats);
					if(award3 > 0) {
						PlayerData.instance.stats[Stat.TOTAL_FRISBEE_FLIGHT_TIME] += award3;
						flightDurationNotCountedInStats -= award3;
					}
				}
				UpdateTrails();
				ShowAndUpdateShadow();
				// * speed streaks
				if(isAffectedBySpeedZone && state == FrisbeeState.Flying) {
					SceneController.instance.GetSpeedStreaks().forceSpeedFactor = 1f;
					FrisbeeSoundHelper.instance.speedzoneSoundLooper.Begin();
				}
				else {
					SceneController.instance.GetSpeedStreaks().forceSpeedFactor = 0f;
					FrisbeeSoundHelper.instance.speedzoneSoundLooper.End();
				}
			}
			else if(state == FrisbeeState.Crashed) {
				// The torque and reflected force are added on every physics step until 0.2 s have
				// passed.
				if(crashType == CrashType.Normal) {
					// apply initial reflection force
					if(crashForceTimeLeft > 0f) {
						rigidbodyCached.AddTorque(crashTorque);
						rigidbodyCached.AddForce(crashReflectedForce);
						crashForceTimeLeft -= Time.deltaTime;
					}
				}
				else if(crashType == CrashType.WorldBoundary) {
					// spinz around plz
					float flightModelRotYSpeed = Mathf.Lerp(MODEL_ROTATION_Y_MIN, MODEL_ROTATION_Y_MAX, Mathf.InverseLerp(MODEL_ROTATION_Y_MIN_SPEED,MODEL_ROTATION_Y_MAX_SPEED, currentSpeed));
					modelRotY += Time.deltaTime * flightModelRotYSpeed;
					ApplyModelRotationWithZ(0f);
					transformCached.position += velocity * Time.deltaTime;
				}
				else if(crashType == CrashType.Water) {
					// nothing *yet*
				}
				else if(crashType == CrashType.Lava) {
					// nothing
				}
				else if(crashType == CrashType.Attractor) {
					// home in on the attractor, and bounce it around
					Vector3 diff = crashAttractorPosition - transformCached.position;
					float diffMagnitude = diff.magnitude;
					if(diffMagnitude > 0.1f) {
						float add = Mathf.Clamp(Time.deltaTime * CRASH_ATTRACTOR_FORCE, 0f, diffMagnitude * 2f);
						velocity += diff * (add / diffMagnitude);
					}
					velocity -= velocity * Mathf.Clamp01(CRASH_ATTRACTOR_DRAG * Time.deltaTime);
					transformCached.position += velocity * Time.deltaTime;
					// rotate faster as it get closer
					float rotSpeed = Mathf.Lerp(CRASH_ATTRACTOR_ROTATE_SPEED_MIN, CRASH_ATTRACTOR_ROTATE_SPEED_MAX, diffMagnitude);
					model.Rotate(CRASH_ATTRACTOR_ROTATE_ANGLES * rotSpeed * Time.deltaTime, Space.World);
				}
				else
				{
					Debug.LogError("Unhandled crash type: " + crashType, this);
				}
				UpdateTrails();
				ShowAndUpdateShadow();
			}
			else if(state == FrisbeeState.LevelComplete) {
				// After the level is won the disc keeps spinning and coasting in a straight line
				// at its last velocity.
				float modelRotSpeed = Mathf.Lerp(MODEL_ROTATION_Y_MIN, MODEL_ROTATION_Y_MAX, Mathf.InverseLerp(MODEL_ROTATION_Y_MIN_SPEED,MODEL_ROTATION_Y_MAX_SPEED, currentSpeed));
				modelRotY += Time.deltaTime * modelRotSpeed;
				ApplyModelRotationWithZ(0f);
				transformCached.position += velocity * Time.deltaTime;
				UpdateTrails();
				ShowAndUpdateShadow();
			}
			else if(state == FrisbeeState.Hidden) {
				// do nothing
			}
		}
		// The guard is on only after Normal and Water crashes, when the rigidbody moves the disc;
		// it checks whether a step moved farther than the smallest collider extent and stops the
		// disc short of anything crossed.
		if(dontGoThroughThings) {
			if(!wasNotGoingThroughThings) {
				wasNotGoingThroughThings = true;
			}
			else {
			    // With an extent of 0.5 a step has to move more than 0.5 before the raycast runs;
			    // on a hit the disc is put back 0.45 units before the hit point.
			    Vector3 movementThisStep = rigidbodyCached.position - dontGoThroughThingsPreviousPosition;
				float movementSqrMagnitude = movementThisStep.sqrMagnitude;
			    if (movementSqrMagnitude > dontGoThroughThingsSqrMinimumExtent) {
			        float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
			        RaycastHit hitInfo;
			        if (Physics.Raycast(dontGoThroughThingsPreviousPosition, movementThisStep, out hitInfo, movementMagnitude, Globals.FRISBEE_COLLIDE_LAYERMASK)) {
						Debug.Log ("Don't go through thing!");
						rigidbodyCached.position = hitInfo.point - movementThisStep / movementMagnitude * dontGoThroughThingsPartialExtent;
			        }          
			    }       
			}
		    dontGoThroughThingsPreviousPosition = rigidbodyCached.position;
		}
		else {
			// Clearing this means the next time the guard turns on, it records a position before
			// testing movement.
			wasNotGoingThroughThings = false;
		}
		#endregion



		#region
		// The readout is rebuilt only while shown; the forces count adds 1 when a constant path
		// force acted in this step.
		if(debugSpeedometer != null && debugSpeedometer.enabled) {
			debugSpeedoSB.Remove(0, debugSpeedoSB.Length);
			debugSpeedoSB.AppendFormat("Speed: {0:0.0}", velocity.magnitude);
			float speedMin = level.GetMinSpeed(attachedToPath ? attachedPathIndex : -1);
			float speedMax = level.GetMaxSpeed(attachedToPath ? attachedPathIndex : -1);
			debugSpeedoSB.AppendFormat(" ({0}-{1})", speedMin, speedMax);
			debugSpeedoSB.Append("\nState: ");
			debugSpeedoSB.Append(state);
			if(state == FrisbeeState.Crashed) {
				debugSpeedoSB.Append(" ("); debugSpeedoSB.Append(crashType); debugSpeedoSB.Append(")");
			}
			debugSpeedoSB.Append("\nForces: ");
			debugSpeedoSB.Append(forces.Count + (isAffectedByTrigger ? 1 : 0));
			debugSpeedoSB.Append(attachedToPath ? "\nAttached " : "\nDetached ");
			debugSpeedoSB.Append(Mathf.RoundToInt(attachFactor * 100f));
			debugSpeedoSB.Append("% (");
			debugSpeedoSB.Append(attachedToPath ? level.GetPathFlightMode(attachedPathIndex).ToString() : "N/A");
			debugSpeedoSB.Append(")");
			debugSpeedoSB.AppendFormat("\nSteering: {0:0.00}  {1:0.00}", currentSteering, targetSteering);
			debugSpeedoSB.AppendFormat("\nLevel out: {0}%", Mathf.RoundToInt(levelOutFactor * 100f));
			debugSpeedoSB.AppendFormat("\nFlight Distance: {0} m (speedzones: {1} m)", Mathf.RoundToInt(flightDistance), Mathf.RoundToInt(flightDistanceSpeedzone));
			debugSpeedoSB.AppendFormat("\nFlight Duration: {0} s", Mathf.RoundToInt(flightDuration));
			debugSpeedoSB.AppendFormat("\nFlight Avg. Speed:  {0:0.0}", flightDistance / flightDuration);
			debugSpeedometer.text = debugSpeedoSB.ToString();
			debugSpeedometerShadow.text = debugSpeedometer.text;
		}
		#endregion

		// The camera update comes after the disc has moved in every state.
		SceneController.instance.GetFrisbeeCam().CustomFixedUpdate();
	}

	/// <summary>
	/// Only trigger colliders with a FrisbeePush add a force, and only while flying; entering the
	/// same trigger again adds another force.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if(state == FrisbeeState.Flying && other.isTrigger) {
			FrisbeePush push = other.GetComponent<FrisbeePush>();
			if(push != null) {
				push.FrisbeeDidEnter();
				forces.Add(new FrisbeeForce(push));
			}
		}
	}
	
	/// <summary>
	/// Leaving an insideOnly push removes every force it started; timed forces run out on their
	/// own.
	/// </summary>
	private void OnTriggerExit(Collider other)
	{
Debug.Log("Frisbee: OnTriggerExit " + other.name, other);
		if(state == FrisbeeState.Flying) {
			FrisbeePush push = other.GetComponent<FrisbeePush>();
			if(push != null) {
				push.FrisbeeDidExit();
				if(push.insideOnly) {
					for(int i = forces.Count - 1; i >= 0; i--) {
						if(forces[i].source == push) {
							forces.RemoveAt(i);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// One-time setup of the model references, sounds, trails, shadow and tunnelling sizes, needed
	/// before Init.
	/// </summary>
	public void InitialInit(Transform modelParent, Transform model)
	{
		this.modelParent = modelParent;
		this.model = model;
		modelBaseScale = model.localScale;
		rigidbodyCached.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		rigidBodyBaseDrag = rigidbodyCached.drag;
		readyToFlickTimeUntilShowUILabel = DELAY_BEFORE_SHOWING_FLICK_LABEL;
		soundFlick = LoadAudioClip(SOUND_FLICK_PATH);
		soundCrashMaterials = new AudioClip[Globals.HIT_MATERIAL_SOUND_PATHS.Length];
		for(int i=0; i<soundCrashMaterials.Length; i++) {
			soundCrashMaterials[i] = LoadAudioClip(Globals.HIT_MATERIAL_SOUND_PATHS[i]);
		}
		FrisbeeSoundHelper.LoadInstanceIfNeeded();
    	trails = GetComponentsInChildren<Trail>();
		InitShadow();
		float ex;
		Collider collider = GetComponentInChildren<Collider>();
		if(collider != null) {
			// The guard uses the smallest half-size of the collider bounds, with 0.5 when there is
			// no collider.
			ex = Mathf.Min( Mathf.Min(collider.bounds.extents.x, collider.bounds.extents.y), collider.bounds.extents.z );
		}
		else {
			Debug.LogError("No collider found on frisbee");
			ex = 0.5f; // anyway..
		}
		dontGoThroughThingsPartialExtent = ex * (1f - dontGoThroughThingsSkinWidth);
		dontGoThroughThingsSqrMinimumExtent = ex * ex;

	}

	/// <summary>
	/// Resources.Load returns null when nothing is found, and the as cast gives null for a non-clip
	/// asset, so callers check for null.
	/// </summary>
	private static AudioClip LoadAudioClip(string path)
	{
		return Resources.Load(path, typeof(AudioClip)) as AudioClip;
	}
	
	/// <summary>
	/// Resets per-level state and places the disc on the level's start path, fully attached,
	/// kinematic and waiting for the flick; the old path sound is reset before Attach picks up the
	/// sound of the new path.
	/// </summary>
	public void Init(Level level)
	{
		this.level = level;
		gameObject.SetActiveRecursively(true);
		attachedPathIndex = level.GetStartPathIndex();
		attachedPathT = 0f;
		attachFactor = 1f;
		attachedPathPoint = level.GetPathPosition(attachedPathIndex, attachedPathT);
		attachedPathUp = level.GetPathUp(attachedPathIndex, attachedPathT);
		if(attachedPathSoundLooper != null) {
			attachedPathSoundLooper.Reset();
			attachedPathSoundLooper = null;
		}
		Attach();
		transformCached.position = attachedPathPoint;
		transformCached.LookAt(attachedPathPoint + level.GetPathForward(attachedPathIndex, attachedPathT), attachedPathUp);
		flickPlane.SetNormalAndPosition(attachedPathUp, attachedPathPoint);
		rigidbodyCached.isKinematic = true;
		rigidbodyCached.drag = rigidBodyBaseDrag;
		modelRotY = 0f;
		ApplyModelRotationWithZ(0f);
		model.localScale = modelBaseScale;
		gravityFactor = 0f;
		forces.Clear();
		lockedFlightCanDetachAtStart = false;
		lockedFlightCanDetachAtEnd = true;
		lockedCircleSteeringAngle = 0f;
		velocity = Vector3.zero;
		targetSteering = 0f;
		currentSteering = 0f;
		flickSmoothdampVel = Vector3.zero;
		crashReflectedForce = Vector3.zero;
		levelOutFactor = 0f;
		victoryPath = null;
		victoryPathT = 0f;
		crashType = CrashType.Normal;
		disableFlicking = false;
		dontGoThroughThings = false;
		wasNotGoingThroughThings = false;
		flightDuration = 0f;
		flightDurationNotCountedInStats = 0f;
		flightDistance = 0f;
		flightDistanceSpeedzone = 0f;
		flightDistanceNotCountedInStats = 0f;
		flightDistanceSpeedzoneNotCountedInStats = 0f;
		ResetTrails();
		trailsOn = false;
		SpeedStreakOverlay speedStreakOverlay = SceneController.instance.GetSpeedStreaks();
		speedStreakOverlay.Reset();
		speedStreakOverlay.on = false;
		FrisbeeSoundHelper.instance.speedzoneSoundLooper.Reset();
		SetState(FrisbeeState.ReadyToFlick);
	}
	
	/// <summary>
	/// Normal and Water crashes hand the disc to the rigidbody and enable the tunnelling guard;
	/// Lava hides the disc first, and the state then changes to Crashed.
	/// </summary>
	private void EnterCrashedState(CrashType crashType, int hitMaterial, Vector3 normalTypeReflectedDirection)
	{
		this.crashType = crashType;
		if(crashType == CrashType.Normal) {
			rigidbodyCached.isKinematic = false;
			rigidbodyCached.velocity = velocity.normalized * CRASH_INHERIT_VELOCITY_SIZE;
			crashForceTimeLeft = CRASH_FORCES_DURATION;
			crashTorque = UnityEngine.Random.onUnitSphere * CRASH_TORQUE;
			crashReflectedForce = normalTypeReflectedDirection * CRASH_REFLECTED_FORCE;
			dontGoThroughThings = true;
		}
		else if(crashType == CrashType.Water) {
			rigidbodyCached.isKinematic = false;
			rigidbodyCached.velocity = velocity.normalized * CRASH_INHERIT_VELOCITY_SIZE;
			rigidbodyCached.drag = CRASH_WATER_RIGIDBODY_DRAG; // let it fall slooowly down b/c fun
			dontGoThroughThings = true;
		}
		else if(crashType == CrashType.Lava) {
			// instant
			Hide();
		}
		// play sound
		if(hitMaterial >= 0) {
			AudioClip c = soundCrashMaterials[hitMaterial];
			if(c != null) {
				audioCached.PlayOneShot(c);
			}
		}
		// go to state
		SetState(FrisbeeState.Crashed);
		trailsOn = false;
		// game events
		if(flightDuration < 5f) {
			GameController.instance.TriggerGameEvent(GameEventId.CRASH_IN_5_SECS);
			if(flightDuration < 2f) {
				GameController.instance.TriggerGameEvent(GameEventId.CRASH_IN_2_SECS);
			}
		}
	}
	
	/// <summary>
	/// Setting the current state again logs a warning and changes nothing; leaving Flying stops the
	/// path sound and the streak boost.
	/// </summary>
	private void SetState(FrisbeeState newState)
	{
		Debug.Log("FrisbeeState " + state + " -> " + newState, this);
		if(state != newState) 
		{
			if(state == FrisbeeState.Flying) { // leaving flying state
				if(attachedPathSoundLooper != null) {
					attachedPathSoundLooper.Reset();
				}
				SceneController.instance.GetSpeedStreaks().forceSpeedFactor = 0f; // * speed streaks
			}
			state = newState;
			if(state == FrisbeeState.Crashed) {
				SceneController.instance.GetFrisbeeCam().FrisbeeDidCrash(crashType);
				GameController.instance.FrisbeeDidCrash(crashType);
			}
			else if(state == FrisbeeState.Hidden) {
				gameObject.SetActiveRecursively(false);
				ResetTrails();
			}
		}
		else {
			Debug.LogWarning("Frisbee already in requested state", this);
		}
	}
	
	/// <summary>
	/// Picks up, keeps or drops a path attachment and then moves attachFactor toward the attachment
	/// state.
	/// </summary>
	private void UpdateAttaching(float currentSpeed)
	{
		Vector3 pos = transformCached.position;
		// attach/detach to curve
		if(!attachedToPath && attachFactor <= 0f) {
			// A new attachment is sought only when detached and attachFactor has decayed to 0.
			if(level.TryGetAttachmentPoint(this, out attachedPathIndex, out attachedPathPoint, out attachedPathT))
			{
				Path.FlightMode flightMode = level.GetPathFlightMode(attachedPathIndex);
				if(flightMode == Path.FlightMode.Regular) {
					// check speed threshold
					Path path = level.GetPath(attachedPathIndex);
					// Regular paths need enough speed; speedzone hint paths with a constant force
					// accept 6 instead of 10.
					if(path.pathForce != 0f && path.pathForceDuration == 0f && path.isSpeedzoneHint) {
						// special case - attach at lower speed for *speedzone* hinting paths with static forces
						if(currentSpeed >= ATTACH_SPEED_THRESHOLD_SPEEDZONES) {
							Attach();
						}
					}
					else if(currentSpeed >= ATTACH_SPEED_THRESHOLD) {
						Attach();
					}
				}
				else if(flightMode == Path.FlightMode.Locked) {
					Attach();
					float len = level.GetPathMaxT(attachedPathIndex);
					// With a max T of 5, attaching at T 0.05 blocks detaching at the start, while
					// the end stays open because 0.05 is not above 4.9.
					lockedFlightCanDetachAtStart = attachedPathT >= LOCKED_PATH_CAN_DETACH_DELTA_T;
					lockedFlightCanDetachAtEnd = attachedPathT <= len - LOCKED_PATH_CAN_DETACH_DELTA_T;
				}
				else if(flightMode == Path.FlightMode.LockedCircle) {
					Attach();
					lockedCircleSteeringAngle = 0f;
				}
				else
				{
					Debug.LogError("Unhandled flight mode: " + flightMode, this);
				}
			}
		}
		else if(attachedToPath) {
			// continue attaching
			attachedPathPoint = level.GetClosestPointNearT(attachedPathIndex, pos, attachedPathT, LOCKED_PATH_CAN_DETACH_DELTA_T, out attachedPathT);
			Path.FlightMode flightMode = level.GetPathFlightMode(attachedPathIndex);
			if(flightMode == Path.FlightMode.Regular) {
				// detach
				if(currentSpeed < DETACH_SPEED_THRESHOLD) {
					Detach();
				}
				else {
					float distSqr = (attachedPathPoint - pos).sqrMagnitude;
					float detachDistance = level.GetPathDetachDistance(attachedPathIndex);
					if(distSqr >= (detachDistance * detachDistance)) {
						Detach();
					}
				}
			}
			else if(flightMode == Path.FlightMode.Locked || flightMode == Path.FlightMode.LockedCircle) {
				// detach at end points on locked paths with bit of movement marigin
				if(lockedFlightCanDetachAtStart && attachedPathT < 0.00001f) {
					// awards
					PlayerData.instance.stats[Stat.TOTAL_LOCKED_PATHS] += 1;
					Detach();
				}
				else if(lockedFlightCanDetachAtEnd && attachedPathT > level.GetPathMaxT(attachedPathIndex) - 0.00001f) {
					// awards
					PlayerData.instance.stats[Stat.TOTAL_LOCKED_PATHS] += 1;
					Detach();
				}
			}
			else {
				Debug.LogError("Unhandled flight mode: " + flightMode, this);
			}
		}
		if(attachedToPath) {
			attachedPathUp = level.GetPathUp(attachedPathIndex, attachedPathT);
		}
		// update attachment in ratio
		if(attachedToPath && attachFactor < 1f) {
			Path.FlightMode flightMode = level.GetPathFlightMode(attachedPathIndex);
			// Locked paths ramp to full attachment in 0.4 s and regular ones in 2 s.
			float attachSpeed = flightMode == Path.FlightMode.Locked || flightMode == Path.FlightMode.LockedCircle ? ATTACH_FACTOR_SPEED_LOCKED : ATTACH_FACTOR_SPEED_DEFAULT;
			attachFactor = Mathf.Clamp01(attachFactor + (attachSpeed * Time.deltaTime));
		}
		else if(!attachedToPath && attachFactor > 0f) {
			attachFactor = Mathf.Clamp01(attachFactor - (DETACH_FACTOR_SPEED * Time.deltaTime));
		}
	}
	
	/// <summary>
	/// Starts a new attachment; a locked path's sound starts at once, while a regular path's sound
	/// waits for its constant force in FixedUpdate.
	/// </summary>
	private void Attach()
	{
		attachedToPath = true;
		hasTriggeredCurrentPathForce = false;
		attachStartLevelOutFactor = levelOutFactor;
		attachedPathSoundLooper = level.GetPath(attachedPathIndex).GetComponent<SoundLooper>();
		if(attachedPathSoundLooper != null) {
			// start the sound instantly if we're attaching to a locked path
			Path.FlightMode flightMode = level.GetPathFlightMode(attachedPathIndex);
			if(flightMode == Path.FlightMode.Locked || flightMode == Path.FlightMode.LockedCircle) {
				attachedPathSoundLooper.Begin();
			}
		}
	}

	/// <summary>
	/// Only ends the attachment; attachFactor then decays in UpdateAttaching.
	/// </summary>
	private void Detach()
	{
		attachedToPath = false;
		if(attachedPathSoundLooper != null) {
			attachedPathSoundLooper.End();
			attachedPathSoundLooper = null;
		}
	}
	
	/// <summary>
	/// Converts the chosen control scheme into targetSteering, then eases currentSteering toward
	/// it; on Locked paths the target keeps its last value.
	/// </summary>
	private void UpdateSteering()
	{
		// - no steering while locked to path
		bool steeringAllowed = !attachedToPath || level.GetPathFlightMode(attachedPathIndex) != Path.FlightMode.Locked;
		if(steeringAllowed) {
			if(GameController.optionControlScheme == GameController.ControlScheme.Mouse) {
				// Mouse-horizontal steering, supporting both upright  and tilted mode
				float mousePercentageX = Mathf.Clamp01(Input.mousePosition.x / Screen.width);
				// The cursor's horizontal position maps to -1..1, so three quarters across the
				// screen gives 0.5.
				targetSteering = -1f + (2f * mousePercentageX);
			}
			else if(GameController.optionControlScheme == GameController.ControlScheme.Tap) {
				// Static Left/Right zones steering, supporting both upright and tilted mode
				bool touchInLeftZone = false;
				bool touchInRightZone = false;
				for(int i = 0; i < Input.touchCount; i++) {
					Touch t = Input.GetTouch(i);
					if(t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary) {
						float xPercentageTouch = t.position.x / Screen.width;
						if(xPercentageTouch < TAP_STEERING_ZONE_SIZE) {
							touchInLeftZone = true;
						}
						else if(xPercentageTouch > 1f - TAP_STEERING_ZONE_SIZE) {
							touchInRightZone = true;
						}
					}
				}
				// Touching both zones or neither resets the target to 0 at once.
				if(touchInLeftZone && ! touchInRightZone) {
					// snap to left steering
					targetSteering = Mathf.Lerp(targetSteering, -1f, TAP_STEERING_TARGETSTEERING_LERP_SPEED * Time.deltaTime);
				}
				else if(touchInRightZone && ! touchInLeftZone) {
					// snap to right steering
					targetSteering = Mathf.Lerp(targetSteering, 1f, TAP_STEERING_TARGETSTEERING_LERP_SPEED * Time.deltaTime);
				}
				else {
					// dead centre with both
					targetSteering = 0f;
				}
			}
			else if(GameController.optionControlScheme == GameController.ControlScheme.Tilt) {
				// Tilt steering with fixed sensitivity and no dead zone
				targetSteering = Mathf.Clamp(Input.acceleration.x * TILT_SENSITIVITY, -1f, 1f);
Debug.Log("TILT:" + HouseKeeper.lastLandscapeDeviceOrientation.ToString());
				Debug.Log("TILT:Input.acceleration.y" + (Input.acceleration.y).ToString());
Debug.Log("TILT:targetSteering" + targetSteering.ToString());
				if(HouseKeeper.lastLandscapeDeviceOrientation == DeviceOrientation.LandscapeRight)
					targetSteering = -targetSteering;
			}
		}
		// Steering lerper
			currentSteering = Mathf.Lerp(currentSteering, targetSteering, STEER_LERP_PER_SECOND * Time.deltaTime);
	}
	
	/// <summary>
	/// The parent gets the bank tilt followed by the fixed post rotation, and the model gets the
	/// spin, so banking and spinning do not interfere.
	/// </summary>
	private void ApplyModelRotationWithZ(float modelParentRotZ)
	{
		modelParent.localRotation = Quaternion.Euler(0f, 0f, modelParentRotZ) * MODELPARENT_POSTROTATION;
		model.localRotation = Quaternion.Euler(0f, 0f, modelRotY);
	}
	
	// silly convenience func
	private static bool VectorApproximatelyEquals(Vector3 a, Vector3 b)
	{
		// Each component must differ by less than 0.0001.
		return Mathf.Abs(a.x - b.x) < 0.0001f && Mathf.Abs(a.y - b.y) < 0.0001f && Mathf.Abs(a.z - b.z) < 0.0001f;
	}
	
	// silly convenience func - raycast from position and direction, dual behaviour - plane raycasting: even if going in up-down (opposite) direction, we want the distance to the plane 
	private static bool PlaneDualDirectionRaycast(Vector3 rayOrigin, Vector3 rayDirection, Plane plane, out float distToPlane)
	{
		float distThisDirection;
		if(plane.Raycast(new Ray(rayOrigin, rayDirection), out distThisDirection)) {
			distToPlane = distThisDirection;
			return true;
		}
		else if(plane.Raycast(new Ray(rayOrigin, -rayDirection), out distThisDirection)) {
			distToPlane = -distThisDirection;
			return true;
		}
		distToPlane = 0f;
		return false;
	}

	#region

	public bool isFlying {
		get { return state == FrisbeeState.Flying; }
	}
	
	/// <summary>
	/// True only on Locked paths, not on LockedCircle.
	/// </summary>
	public bool isFlyingOnLockedPath {
		get { return state == FrisbeeState.Flying && attachedToPath && level.GetPathFlightMode(attachedPathIndex) == Path.FlightMode.Locked; }
	}
	
	public bool isCrashed {
		get { return state == FrisbeeState.Crashed; }
	}
	
	public float currentSpeed {
		get { return velocity.magnitude; }
	}
	
	public Vector3 currentVelocity {
		get { return velocity; }
	}

	#endregion

	#region

	/// <summary>
	/// Shows or hides the readout together with its shadow text, and does nothing if no readout is
	/// assigned.
	/// </summary>
	public void ToggleDebugInfo()
	{
		if(debugSpeedometer != null) {
			bool show = ! debugSpeedometer.enabled;
			debugSpeedometer.enabled = show;
			debugSpeedometerShadow.enabled = show;
		}
	}
	
	/// <summary>
	/// Switches to the coasting state that FixedUpdate moves.
	/// </summary>
	public void LevelComplete(LevelStatus levelResult)
	{
		SetState(FrisbeeState.LevelComplete);
	}
	
	public void Hide()
	{
		SetState(FrisbeeState.Hidden);
		HideShadow();
	}
	
	/// <summary>
	/// Puts the disc at the start of the path; LateUpdate then moves it along the path until the
	/// end.
	/// </summary>
	public void StartVictoryFlight(Path path)
	{
		victoryPath = path;
		victoryPathT = 0f;
		transformCached.position = victoryPath.GetPos(victoryPathT);
		SetState(FrisbeeState.VictoryFlight);
		ResetTrails();
		SpeedStreakOverlay speedStreakOverlay = SceneController.instance.GetSpeedStreaks();
		speedStreakOverlay.forceSpeedFactor = 0f;
		speedStreakOverlay.Reset();
	}
	
	/// <summary>
	/// Works only while flying; the crash push points away from the bomb, and no sound plays
	/// because no material is given.
	/// </summary>
	public void HitByBomb(Bomb daBomb)
	{
		if(state == FrisbeeState.Flying) {
			EnterCrashedState(CrashType.Normal, -1, (transformCached.position - daBomb.transformCached.position).normalized);
		}
	}

	#endregion

	#region

	public void ResetTrails()
	{
		if(trails != null) {
			foreach(Trail trail in trails) {
				trail.Reset();
			}
		}
	}
	
	public void UpdateTrails()
	{
		if(trails != null) {
			foreach(Trail trail in trails) {
				trail.UpdateFromPosition();
			}
		}
	}
	
	public bool trailsOn {
		// Reports the first trail's state; the setter writes all trails.
		get { return trails != null && trails.Length > 0 && trails[0].on; }
		set { 
			if(trails != null) {
				foreach(Trail trail in trails) {
					trail.on = value;
				}
			}
		}
	}

	#endregion

	#region Shadow

	/// <summary>
	/// Creates the shadow once; the cast direction follows the main light unless that light points
	/// upward or is missing, in which case it is straight down.
	/// </summary>
	private void InitShadow()
	{
		if(shadow == null) {
	    	UnityEngine.Object shadowPrefab = Resources.Load(SHADOW_PREFAB_PATH);
	    	GameObject shadowGameObj = (GameObject) Instantiate(shadowPrefab);
			shadow = shadowGameObj.transform;
			shadowMaterial = shadow.renderer.material;
			shadowMaterial.renderQueue = Globals.RENDER_QUEUE_FRISBEE_SHADOW;
			shadowMaterialBaseColor = shadowMaterial.GetColor(SHADOW_MATERIAL_COLORNAME);
			shadow.gameObject.active = false;
			shadowVisible = false;
			Light mainLight = SceneController.instance.GetMainDirectionalLight();
			if(mainLight != null) {
				shadowCastDir = mainLight.transform.forward;
				if(shadowCastDir.y > 0f) {
					Debug.LogError("Main Dir Light is not pointing down - frisbee shadow will not use it");
					shadowCastDir = Vector3.down;
				}
			}
			else {
				shadowCastDir = Vector3.down; // ouch
			}
		}
	}
	
	private void HideShadow()
	{
		if(shadowVisible) {
			shadow.gameObject.active = false;
			shadowVisible = false;
		}
	}
	
	/// <summary>
	/// Places the shadow on the surface below and fades it: full opacity up to 7.5 units away, none
	/// at 10, so at 8.75 it is half.
	/// </summary>
	private void ShowAndUpdateShadow()
	{
		if(shadow != null) {
			RaycastHit hitInfo;
			if(Physics.Raycast(transformCached.position, shadowCastDir, out hitInfo, SHADOW_MAX_SURFACE_DISTANCE, Globals.FRISBEE_SHADOW_RECIEVERS_MASK)) {
				if(!shadowVisible) {
					shadow.gameObject.active = true;
					shadowVisible = true;
				}
				float dist = hitInfo.distance;
				// The offset is shortened when the disc is closer than 0.1 to the surface.
				float distanceFromSurface = Mathf.Min(SHADOW_DISTANCE_FROM_SURFACE, dist);
				shadow.position = hitInfo.point + (hitInfo.normal * distanceFromSurface);
				shadow.rotation = Quaternion.LookRotation(hitInfo.normal);
				Color c = shadowMaterialBaseColor;
				c.a *= Mathf.InverseLerp(SHADOW_MAX_SURFACE_DISTANCE, SHADOW_MAX_SURFACE_DISTANCE * 0.75f, dist);
				shadowMaterial.SetColor(SHADOW_MATERIAL_COLORNAME, c);
			}
			else {
				if(shadowVisible) {
					shadow.gameObject.active = false;
					shadowVisible = false;
				}
			}
		}
	}
	
	#endregion

	/// <summary>
	/// A push in progress: built either from a trigger push, keeping the source for its direction
	/// and for removal on exit, or as a sourceless forward force that lasts for a duration.
	/// </summary>
	private class FrisbeeForce
	{
		public FrisbeePush source;
		public FrisbeePush.Mode mode;
		public float force;
		public bool insideOnly;
		public float timeLeft;
		
		public FrisbeeForce(FrisbeePush source)
		{
			this.source = source;
			mode = source.mode;
			force = source.force;
			insideOnly = source.insideOnly;
			timeLeft = source.duration;
		}
		
		public FrisbeeForce(float force, float duration)
		{
			source = null;
			mode = FrisbeePush.Mode.FrisbeeForward;
			this.force = force;
			insideOnly = false;
			timeLeft = duration;
		}
	}
	
	public enum CrashType
	{
		Normal,
		WorldBoundary,
		Water,
		Attractor,
		Lava
	}

	private enum FrisbeeState
	{
		NotInitialized,
		ReadyToFlick, // before the horizontal flick, bobbing around
		Flicking,
		Flying,
		Crashed, // crash into whatever
		LevelComplete, // won
		VictoryFlight, // after victory, coming back along the victory path flight
		Hidden
	}
}
