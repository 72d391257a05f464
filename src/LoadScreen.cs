/*
 * Loading screen with a progress bar, a caption, a rotating hint and a 3D model of the current
 * world in front of the 3D UI camera. Show picks the next hint, replaces the world model and
 * places it. Hide only deactivates the model, which is destroyed on the next Show or when this
 * component is destroyed.
 */
using UnityEngine;

public class LoadScreen : UIScreen 
{
	private static readonly Vector3 WORLDMODEL_POSITION = new Vector3(0, 0.1f, 1);
	private static readonly Vector3 WORLDMODEL_SCALE = Vector3.one;
	private static readonly Vector3 WORLDMODEL_ROTATION = Vector3.right * -5.0f;

	public UISprite back;
	public UILabel mainLabel;
	public UILabel hintLabel;
	public UISlider progressBar;

	private GameObject worldModel;

	private const string WORLDMODEL_RESOURCE_FOLDER = "gui3d/worlds/";
	private const string LASTHINT_PLAYERPREFS_KEY = "loadhint_last";
	private static readonly StringID[] HINTS = {	
		StringID.HINT_1,
		StringID.HINT_2,
		StringID.HINT_3,
		StringID.HINT_4,
		StringID.HINT_5,
		StringID.HINT_6,
		StringID.HINT_7,
		StringID.HINT_8,
		StringID.HINT_9,
		StringID.HINT_10,
		StringID.HINT_11
	};
	
	public override void Show()
	{
		base.Show();
		if(hintLabel != null)
		{
			// The last shown index persists in PlayerPrefs, and the default of -1 makes the first
			// ever Show use hint 0. With eleven hints the sequence runs 0 to 10 and then wraps
			// back to 0.
			int hint = PlayerPrefs.GetInt(LASTHINT_PLAYERPREFS_KEY, -1);
			hint++;
			if(hint >= HINTS.Length)
			{
				hint = 0;
			}
			PlayerPrefs.SetInt(LASTHINT_PLAYERPREFS_KEY, hint);

			hintLabel.text = Strings.Get(HINTS[hint]);
		}

		// A new model is instantiated on every Show, so the one from the last showing goes first.
		if(worldModel != null)
		{
			Destroy (worldModel);
		}
		// The resource path is the folder plus the world's menu model name; if nothing loads,
		// Instantiate receives null and throws.
		GameObject worldModelPrefab = Resources.Load(WORLDMODEL_RESOURCE_FOLDER + GameData.GetWorldMenuModelName(PlayerData.instance.currentWorldIndex)) as GameObject;
		worldModel = Instantiate(worldModelPrefab) as GameObject;
		worldModel.layer = Layers.MENU;
		Transform trans = worldModel.transform;
		trans.parent = UIController.instance.cameraUI3D.transform;
		// The world's Y offset moves the base position vertically: an offset of 0.2 gives (0, 0.3,
		// 1).
		trans.localPosition = WORLDMODEL_POSITION + GameData.GetWorldYOffset(PlayerData.instance.currentWorldIndex) * Vector3.up;
		if(DeviceInfo.isIPad())
		{
			trans.localScale = WORLDMODEL_SCALE * Globals.MODELDOWNSCALEFORIPAD;// iPad needs to reduce this scale.
		}
		else
		{
			trans.localScale = WORLDMODEL_SCALE;
		}
		trans.localEulerAngles = WORLDMODEL_ROTATION;
	}
	
	public override void Hide()
	{
		base.Hide();
		if(worldModel != null)
		{
			worldModel.SetActiveRecursively (false);
		}
	}

	void OnDestroy()
	{
		if(worldModel != null)
		{
			Destroy (worldModel);
		}
	}

	public void SetProgress(float p)
	{
		progressBar.sliderValue = p;
	}

	public void SetMainLabel(string text)
	{
		mainLabel.text = text;
	}
}
