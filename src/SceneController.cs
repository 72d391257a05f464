using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The controller of a level scene, one per scene. It owns the disc, the disc camera, the speed
/// streaks, the main light and the camera path of the level-complete and menu flights, and it
/// starts the levels whose root objects the scene holds (GameData names them).
/// </summary>
public class SceneController : MonoBehaviour
{
	#region Constants

	/// <summary>
	/// The level-complete and menu cameras look this far ahead along their path.
	/// </summary>
	private const float LEVELCOMPLETE_CAMERA_LOOKAHEAD = 10f;

	/// <summary>
	/// The name of the scene's main camera object, which carries the FrisbeeCam.
	/// </summary>
	private const string MAIN_CAMERA_NAME = "Main Camera";

	#endregion

	#region Fields - Public

	public Path levelCompleteCameraPath;
	public Light mainDirectionalLight;
	public SpeedStreakOverlay speedStreaks;

	#endregion

	#region Fields - Private

	private static SceneController _instance;

	private FrisbeeCam _frisbeeCam;
	private Frisbee _frisbee;
	private FrisbeeID _frisbeeId;

	/// <summary>
	/// Level roots by name, kept once found, since an inactive object cannot be found by name.
	/// </summary>
	private Dictionary<string, GameObject> _levelRoots = new Dictionary<string, GameObject>();
	private GameObject _activeLevelRoot;

	#endregion

	#region Properties

	public static SceneController instance {
		get { return _instance; }
	}

	public static bool isInstanced {
		get { return _instance != null; }
	}

	#endregion

	/// <summary>
	/// Raised at the end of StartLevel, when the level is reset and the disc is ready to flick.
	/// </summary>
	public event Action LevelStart;

	#region Events

	private void Awake()
	{
		_instance = this;
		Camera mainCamera = GameObject.Find(MAIN_CAMERA_NAME).GetComponent<Camera>();
		_frisbeeCam = mainCamera.GetComponent<FrisbeeCam>();
		if(_frisbeeCam == null) {
			_frisbeeCam = mainCamera.gameObject.AddComponent<FrisbeeCam>();
		}
	}

	private void Start()
	{
		Debug.Log("SceneController: started in scene " + Application.loadedLevelName);
		GameController.instance.SceneControllerStarted(this);
	}

	private void OnDestroy()
	{
		if(_instance == this) {
			_instance = null;
		}
		if(GameController.isInstanced) {
			GameController.instance.SceneControllerWasDestroyed(this);
		}
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Starts (or restarts) a level of this scene: shows its root object and hides the level shown
	/// before, builds the disc if its id changed, rolls the star types when asked, resets every
	/// LevelObject, puts the disc and the camera at the start, and raises LevelStart.
	/// </summary>
	public void StartLevel(int worldIndex, int levelIndex, FrisbeeID frisbeeId, bool randomizeStars)
	{
		Debug.Log("SceneController: StartLevel " + worldIndex + "-" + levelIndex + " with " + frisbeeId + (randomizeStars ? ", random stars" : ""));
		GameObject levelRoot = ShowLevelRoot(GameData.GetLevelRootObjectName(worldIndex, levelIndex));
		Level level = levelRoot.GetComponent<Level>();

		if(_frisbee == null || _frisbeeId != frisbeeId) {
			if(_frisbee != null) {
				Destroy(_frisbee.gameObject);
			}
			_frisbee = FrisbeeData.CreateFrisbee(frisbeeId);
			_frisbeeId = frisbeeId;
		}

		if(randomizeStars) {
			float coinChance = PlayerData.instance.GetEffectForCurrentLevel(Stat.CoinSpawnerLevel);
			float giftChance = PlayerData.instance.GetEffectForCurrentLevel(Stat.GiftSpawnerLevel);
			foreach(Star star in levelRoot.GetComponentsInChildren<Star>()) {
				star.Randomize(coinChance, giftChance);
			}
		}
		foreach(LevelObject levelObject in levelRoot.GetComponentsInChildren<LevelObject>()) {
			levelObject.ResetLevelObject();
		}

		_frisbee.Init(level);
		_frisbeeCam.InitForLevelStart(_frisbee);
		if(LevelStart != null) {
			LevelStart();
		}
	}

	/// <summary>
	/// The scene as the menu's backdrop: no disc, no streaks, no level's gameplay objects.
	/// </summary>
	public void SetToMenuMode()
	{
		// A disc hidden already (after its victory flight) is inactive.
		if(_frisbee != null && _frisbee.gameObject.active) {
			_frisbee.Hide();
		}
		speedStreaks.on = false;
		speedStreaks.Reset();
		if(_activeLevelRoot != null) {
			_activeLevelRoot.SetActive(false);
			_activeLevelRoot = null;
		}
	}

	/// <summary>
	/// The disc, or null before the first level start.
	/// </summary>
	public Frisbee GetFrisbee()
	{
		return _frisbee;
	}

	public FrisbeeCam GetFrisbeeCam()
	{
		return _frisbeeCam;
	}

	public SpeedStreakOverlay GetSpeedStreaks()
	{
		return speedStreaks;
	}

	public Light GetMainDirectionalLight()
	{
		return mainDirectionalLight;
	}

	public Path GetLevelCompleteCameraPath()
	{
		return levelCompleteCameraPath;
	}

	/// <summary>
	/// Where a camera at pathT on the level-complete path looks: ahead along the path.
	/// </summary>
	public Vector3 GetLevelCompleteCameraLookAtPos(float pathT)
	{
		return levelCompleteCameraPath.GetPos(pathT) + levelCompleteCameraPath.GetForward(pathT) * LEVELCOMPLETE_CAMERA_LOOKAHEAD;
	}

	/// <summary>
	/// Loads the prefab at resourcePath, places a copy in the scene and returns its T component.
	/// </summary>
	public static T LoadAndInstantiatePrefab<T>(string resourcePath) where T : Component
	{
		GameObject copy = (GameObject) Instantiate(Resources.Load(resourcePath));
		return copy.GetComponent<T>();
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Activates the named level root, deactivating the one shown before if it is another.
	/// </summary>
	private GameObject ShowLevelRoot(string rootName)
	{
		GameObject levelRoot;
		if(!_levelRoots.TryGetValue(rootName, out levelRoot)) {
			levelRoot = GameObject.Find(rootName);
			_levelRoots[rootName] = levelRoot;
		}
		if(_activeLevelRoot != null && _activeLevelRoot != levelRoot) {
			_activeLevelRoot.SetActive(false);
		}
		levelRoot.SetActive(true);
		_activeLevelRoot = levelRoot;
		return levelRoot;
	}

	#endregion
}
