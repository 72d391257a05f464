/*
 * Lets the player choose tap or tilt controls. Tapping the current scheme closes the screen and
 * tells GameController the tutorial is done, while tapping the other one switches scheme and
 * re-skins both buttons. Update bobs the chosen scheme's objects on a sine wave around the
 * positions stored in Init.
 */
using UnityEngine;

public class TutorialScreen : UIScreen {

	private const string SPRITENAME_BACKGROUND_ACTIVE = "button_firstScreen_large";
	private const string SPRITENAME_BACKGROUND_INACTIVE = "button_buy_large_gray";
	
	private const string SPRITENAME_TAP_ACTIVE = "icon_tap_blue";
	private const string SPRITENAME_TAP_INACTIVE = "icon_tap_gray";
	private const string SPRITENAME_TILT_ACTIVE = "icon_tilt_blue";
	private const string SPRITENAME_TILT_INACTIVE = "icon_tilt_gray";
	
	[SerializeField]
	UIRibbon uiRibbon;
	[SerializeField]
	UISprite tapIcon;
	[SerializeField]
	UISprite tapBack;
	[SerializeField]
	UISprite tiltIcon;
	[SerializeField]
	UISprite tiltBack;
	
	[SerializeField]
	UILabel tapLabel;
	[SerializeField]
	UILabel tiltLabel;
	[SerializeField]
	UILabel changeInPause;

	[SerializeField]
	Transform[] animatedTapObjects = new Transform[0];
	/// <summary>
	/// Base positions are captured in Init, which must run before Update or UpdateControlButtons
	/// reads them.
	/// </summary>
	Vector3[] animatedTapObjectBaseLocalPos;
	
	[SerializeField]
	Transform[] animatedTiltObjects = new Transform[0];
	Vector3[] animatedTiltObjectBaseLocalPos;
	
	public float aniSpeed = 1.0f;
	public float aniOffset = 5.0f;
	private float aniTime = 0.0f;
	
	public override void Init ()
	{
		base.Init();
		
		uiRibbon.InitRibbon(Strings.Get(StringID.CONTROLS), false);
		changeInPause.text = Strings.Get(StringID.TUTORIAL_CHANGE_CONTROLS);
		tiltLabel.text = Strings.Get(StringID.TILT);
		tapLabel.text = Strings.Get(StringID.TAP);
		
		//Initiate base values to the local positions of animated objects
		animatedTapObjectBaseLocalPos = new Vector3[animatedTapObjects.Length];
		for(int i = 0; i < animatedTapObjects.Length; i++)
		{
			animatedTapObjectBaseLocalPos[i] = animatedTapObjects[i].localPosition;
		}
		
		animatedTiltObjectBaseLocalPos = new Vector3[animatedTiltObjects.Length];
		for(int i = 0; i < animatedTiltObjects.Length; i++)
		{
			animatedTiltObjectBaseLocalPos[i] = animatedTiltObjects[i].localPosition;
		}
		
	}
	
	public override void Show ()
	{
		base.Show ();
		UpdateControlButtons();
	}

	public override bool shouldFreezeBackground { get { return false; } }
	
	void Update ()
	{
		//We only use one aniTime for both animations..
		aniTime += Time.deltaTime;
		// Gives a vertical offset of up to ±aniOffset; with speed 1 and offset 5 it swings between
		// -5 and 5 every 2π seconds.
		float curAniPos = Mathf.Sin( aniTime*aniSpeed )*aniOffset;
		
		// Only the chosen scheme's objects move; the others stay where UpdateControlButtons left
		// them.
		if(GameController.optionControlScheme == GameController.ControlScheme.Tap)
		{
			for(int i = 0; i < animatedTapObjects.Length; i++)
			{
				Vector3 newAniPos = animatedTapObjectBaseLocalPos[i];
				newAniPos.y += curAniPos;
				animatedTapObjects[i].localPosition = newAniPos;
			}
		}
		else if(GameController.optionControlScheme == GameController.ControlScheme.Tilt)
		{
			for(int i = 0; i < animatedTiltObjects.Length; i++)
			{
				Vector3 newAniTiltPos = animatedTiltObjectBaseLocalPos[i];
				newAniTiltPos.y += curAniPos;
				animatedTiltObjects[i].localPosition = newAniTiltPos;
			}
		}
	}
	
	/// <summary>
	/// A second press on the already chosen scheme confirms it and closes the screen.
	/// </summary>
	public void TiltClicked()
	{
		if(GameController.optionControlScheme == GameController.ControlScheme.Tilt)
		{
			UIController.instance.PopScreen();
			GameController.instance.TutorialDidClose();
		}
		else
		{
			GameController.optionControlScheme = GameController.ControlScheme.Tilt;
			UpdateControlButtons();
		}
	}
	
	public void TapClicked()
	{
		if(GameController.optionControlScheme == GameController.ControlScheme.Tap)
		{
			UIController.instance.PopScreen();
			GameController.instance.TutorialDidClose();
		}
		else
		{
			GameController.optionControlScheme = GameController.ControlScheme.Tap;
			UpdateControlButtons();
		}
	}
	
	/// <summary>
	/// Resets the timer and every animated object to its base position, so switching starts a fresh
	/// bob and leaves the other side at rest.
	/// </summary>
	void UpdateControlButtons()
	{
		aniTime = 0.0f;
		
		bool isTap = (GameController.optionControlScheme == GameController.ControlScheme.Tap);
		bool isTilt = (GameController.optionControlScheme == GameController.ControlScheme.Tilt);
		
		tapBack.spriteName = isTap ? SPRITENAME_BACKGROUND_ACTIVE : SPRITENAME_BACKGROUND_INACTIVE;
		tapIcon.spriteName = isTap ? SPRITENAME_TAP_ACTIVE : SPRITENAME_TAP_INACTIVE;
				
		tiltBack.spriteName = isTilt ? SPRITENAME_BACKGROUND_ACTIVE : SPRITENAME_BACKGROUND_INACTIVE;
		tiltIcon.spriteName = isTilt ? SPRITENAME_TILT_ACTIVE : SPRITENAME_TILT_INACTIVE;
		
		for(int i = 0; i < animatedTapObjects.Length; i++)
		{
			animatedTapObjects[i].localPosition = animatedTapObjectBaseLocalPos[i];
		}
		for(int i = 0; i < animatedTiltObjects.Length; i++)
		{
			animatedTiltObjects[i].localPosition = animatedTiltObjectBaseLocalPos[i];
		}
	}
}
