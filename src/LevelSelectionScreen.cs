/*
 * Shows the level slots of the current world with a spinning 3D model of the player's current
 * disc. Init builds one empty holder under the 3D UI camera and sets up the back button, and Show
 * needs that holder. Show fills the ribbon and slots and creates a fresh disc model under the
 * holder. Hide deactivates the holder and destroys the model, so each Show and Hide pair owns one
 * model. Slot buttons call back here to start a level or to open the buy-level screen.
 */
using UnityEngine;

public class LevelSelectionScreen : UIScreen 
{
	#region IMPLEMENTATION_DETAILS

	#endregion // IMPLEMENTATION_DETAILS

	#region INSPECTOR FIELDS
	public UIRibbon ribbon;
	public UILevelSelectorHelper levelHelper;
	[SerializeField] private Transform frisbeePosition;
	#endregion // INSPECTOR FIELDS

	#region MEMBERS
	GameObject frisbee;
	Transform parent3D;
	#endregion // MEMBERS

	#region UIScreen IMPLEMENTATION

	public override void Init()
	{
		base.Init();

		GameObject parent = new GameObject("Parent3D");
		// Kept in a field because Show and Hide toggle this holder and Show parents each new disc
		// model to it.
		parent3D = parent.transform;
		parent3D.parent = UIController.instance.cameraUI3D.transform;
		parent.layer = Layers.MENU;

		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>(); 
		if (backButtonLoader == null)
		{
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}
		backButtonLoader.LoadBackButton(gameObject);
	}

	public override void Show()
	{
		base.Show();
		
		StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);

		string worldName = Strings.Get(GameData.GetWorldName(PlayerData.instance.currentWorldIndex));
		ribbon.InitRibbon(worldName, true);

		levelHelper.ResetLevelSlots();

		parent3D.gameObject.active = true;
		
		frisbee = FrisbeeData.CreateFrisbeeForMenu(PlayerData.instance.currentFrisbeeId);
		
		frisbee.transform.parent = parent3D;
		
		// Only X and Y are taken from the marker's world position; Z is fixed at the menu z in the holder's
		// local space so the model sits in front of the 3D camera.
		frisbee.transform.localPosition = new Vector3(frisbeePosition.position.x, frisbeePosition.position.y, Globals.OBJECT3D_Z_MENU);
		// The disc is tilted about X by its own menu tilt and turned 180 degrees about Y, and this
		// has to happen before the spin axis below is read from transform.up.
		frisbee.transform.localEulerAngles = (Vector3.right * FrisbeeData.GetFrisbeeMenuTilt(PlayerData.instance.currentFrisbeeId)) + (Vector3.up * 180);

		MotionForMenuElements moScript = frisbee.GetComponent<MotionForMenuElements>();

		if (moScript==null)
		{
			moScript = frisbee.AddComponent<MotionForMenuElements>();
		}
		else
		{
			Debug.LogWarning("allready a script on it");
		}

		moScript.amountPositionX=0.01f;
		// transform.up is read once, after the tilt is applied, so the spin axis follows the
		// tilted disc rather than world up.
		moScript.ongoingSpinnAxis = moScript.transform.up;
		moScript.ongoingSpinnSpeed = Globals.FRISBEEMENUROTATIONSPEED;

	}

	public override void Hide()
	{
		base.Hide();
		
		parent3D.gameObject.active = false;
		
		Destroy(frisbee);
		
	}

	#endregion // UIScreen IMPLEMENTATION
	
	#region UI CONTROLLER CALLBACKS

	/// <summary>
	/// The sender must carry a UILevelSlot. SkipAction.Pop makes the unlock screen pop back here
	/// after a purchase instead of starting the level.
	/// </summary>
	public void BuyLevelClicked(GameObject sender)
	{
		UILevelSlot levelButton = sender.GetComponent<UILevelSlot>();
		
		int level = levelButton.level;
		
		Debug.Log("buy level: "+level);

		UIController.instance.PushBuyLevelScreen(PlayerData.instance.currentWorldIndex, level, LevelUnlockScreen.SkipAction.Pop);
	}
	
	public void LevelClicked(GameObject sender)
	{
		UILevelSlot levelButton = sender.GetComponent<UILevelSlot>();
		
		int level = levelButton.level;
		
		// The chosen index travels through PlayerData rather than as an argument to StartGame, so
		// it is written first.
		PlayerData.instance.currentLevelIndex = level;
		GameController.instance.StartGame();
		
		Debug.Log("Start level: " + level);
	}

	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}

	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}
				
	public void FrisbeeSelection()
	{
		// Opens the collection that holds the current disc.
		UIController.instance.PushBuyFrisbees(FrisbeeData.FindCollectionForFrisbee(PlayerData.instance.currentFrisbeeId));
	}

	#endregion // UI CONTROLLER CALLBACKS
	
}
