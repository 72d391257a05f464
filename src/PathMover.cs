/*
 * Moves its object along a Path each frame at a set speed, can turn it to face along the path, and
 * can put it back at its starting place when a level starts. The first InitAndReset, called from
 * Start, snaps the object to the closest point on the path and stores that parameter, that
 * position and the moving flag. Later calls, fired by SceneController.LevelStart, restore them.
 */
using UnityEngine;

public class PathMover : MonoBehaviour
{
	public Path path;
	public bool alignToPath = false;

	public float speed = 1.0f;
	public bool reverse = false;
	public WrapMode wrapMode;

	public bool resetAtLevelStart = true;
	public bool moving = true;

	private bool initialized = false;
	private float initialPathT;
	private Vector3 initialPos;
	private bool initialMoving;

	private float currentPathT;

	private Transform _transformCached;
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
	
	void Start()
	{
		InitAndReset();
	}
	
	void Update ()
	{
		if (moving)
		{
			// Update position
			bool stopped;
			Vector3 pos = transformCached.position;
			
			// MoveAlong may change pos, currentPathT and reverse in place. When it reports
			// stopped, moving is cleared below so later frames skip movement.
			path.MoveAlong(ref pos, ref currentPathT, ref reverse, speed * Time.deltaTime, wrapMode, out stopped);
			
			transformCached.position = pos;
			
			// Align to path
			if (alignToPath)
			{
				AlignToPath();
			}
			
			// Handle stop
			if (stopped)
			{
				moving = false;
			}
		}
	}
	
	void OnDestroy()
	{
		// Unsubscribes only while the controller still exists.
		if (resetAtLevelStart && SceneController.isInstanced)
		{
			SceneController.instance.LevelStart -= InitAndReset;
		}
	}
	
	void InitAndReset()
	{
		if (!initialized)
		{
			// Find initial position of this mover
			path.TryGetClosestPoint(transformCached.position, float.PositiveInfinity, out initialPos, out initialPathT);

			if (resetAtLevelStart)
			{
				// Register for respawn
				SceneController.instance.LevelStart += InitAndReset;
			}

			initialMoving = moving;
			
			initialized = true;
		}
		
		// Restore initial state
		moving = initialMoving;
		currentPathT = initialPathT;
		transformCached.position = initialPos;
		
		if (alignToPath)
		{
			AlignToPath();
		}
	}
	
	private void AlignToPath()
	{
		// When reverse is set, the object faces backwards along the path so that it looks the way
		// it travels.
		transformCached.rotation = Quaternion.LookRotation(reverse ? -path.GetForward(currentPathT) : path.GetForward(currentPathT), path.GetUp(currentPathT));
	}

	public void StartMoving()
	{
		Debug.Log("----------------------StartMoving: " + this.name);
		moving = true;
	}

	public void StopMoving()
	{
		moving = false;
	}
}
