/*
 * Settings screen for sound, music and control scheme, plus a privacy policy popup. Awake caches
 * each checkbox's label; Init sets the ribbon, the localized static text and the back button; and
 * Show syncs the boxes with the static options in GameController. Each click handler changes those
 * options and redraws. The redraw checks the selected box and disables its collider, so a choice
 * can only be changed by tapping its opposite.
 */
using UnityEngine;

public class Settings : UIScreen 
{

	#region IMPLEMENTATION_DETAILS
	public UICheckbox soundOnCheckbox;
	public UICheckbox soundOffCheckbox;
	public UICheckbox musicOnCheckbox;
	public UICheckbox musicOffCheckbox;
	public UICheckbox tiltCheckbox;
	public UICheckbox tapCheckbox;
	private UILabel soundOnLabel;
	private UILabel soundOffLabel;
	private UILabel musicOnLabel;
	private UILabel musicOffLabel;
	private UILabel tiltLabel;
	private UILabel tapLabel;
	#endregion // IMPLEMENTATION_DETAILS

	#region INSPECTOR FIELDS
	[SerializeField] private UILabel soundLabel;
	[SerializeField] private UILabel musicLabel;
	[SerializeField] private UILabel controlsLabel;
	[SerializeField] private UILabel PrivacyPolicyButtonLabel;
	#endregion // INSPECTOR FIELDS

	#region UnityInterface
	void Awake()
	{
		soundOnLabel = soundOnCheckbox.GetComponentInChildren<UILabel>();
		soundOffLabel = soundOffCheckbox.GetComponentInChildren<UILabel>();
		musicOnLabel = musicOnCheckbox.GetComponentInChildren<UILabel>();
		musicOffLabel = musicOffCheckbox.GetComponentInChildren<UILabel>();
		tiltLabel = tiltCheckbox.GetComponentInChildren<UILabel>();
		// SetStaticLabels writes through these cached labels, so Awake has to have run before
		// Init.
		tapLabel = tapCheckbox.GetComponentInChildren<UILabel>();
	}
	#endregion // UnityInterface

	#region UIScreen IMPLEMENTATION

	public override void Init()
	{
		UIRibbon ribbon = GetComponentInChildren<UIRibbon>();
		ribbon.InitRibbon(Strings.Get(StringID.SETTINGS_MENU_HEADER), false);

		SetStaticLabels();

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

		UpdateSoundAndMusic();
		UpdateControlButtons();
	}

	#endregion // UIScreen IMPLEMENTATION

	#region UI CONTROLLER CALLBACKS

	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}

	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}

	/// <summary>
	/// Only a true argument acts; a false call does nothing.
	/// </summary>
	public void SoundOnClicked(bool soundOn)
	{
		if (soundOn)
		{
			GameController.optionSound = true;
			UpdateSoundAndMusic();
		}
	}

	/// <summary>
	/// Here music depends on sound. Sound off also turns music off and music on also turns sound
	/// on, while sound on and music off touch only their own option. Starting from both on, sound
	/// off gives both off, and music on then gives both on again.
	/// </summary>
	public void SoundOffClicked(bool soundOff)
	{
		if (soundOff)
		{
			GameController.optionSound = false;
			GameController.optionMusic = false;
			UpdateSoundAndMusic();
		}
	}

	public void MusicOnClicked(bool musicOn)
	{
		if (musicOn)
		{
			GameController.optionMusic = true;
			GameController.optionSound = true;
			UpdateSoundAndMusic();
		}
	}

	public void MusicOffClicked(bool musicOff)
	{
		if (musicOff)
		{
			GameController.optionMusic = false;
			UpdateSoundAndMusic();
		}
	}

	public void TiltClicked(bool tilt)
	{	
		if (tilt)
		{
			GameController.optionControlScheme = GameController.ControlScheme.Tilt;
			UpdateControlButtons();
		}
	}

	public void TapClicked(bool tap)
	{
		if (tap)
		{
			GameController.optionControlScheme = GameController.ControlScheme.Tap;
			UpdateControlButtons();
		}
	}

	public void PrivacyPolicyButtonClicked()
	{
		// Shows a native popup with cancel and OK labels, and the dismissal comes back through
		// PrivacyPopupDismissed as a string.
		DeviceUtility.ShowNativePopupWithCallback(
			PrivacyPopupDismissed,
			Strings.Get(StringID.NOTIFICATION_POPUP_TITLE),
			Strings.Get(StringID.PRIVACY_POLICY_POP_UP_MESSAGE),
			Strings.Get(StringID.CANCEL),
			Strings.Get(StringID.OK),
			null);
	}
	
	public void PrivacyPopupDismissed(string message)
	{
		// The policy page opens only when the callback string is "1"; any other value does
		// nothing.
		if(message == "1")
		{
			Application.OpenURL("http://www.seltalio.example/privacy/");
		}
	}
	#endregion // UI CONTROLLER CALLBACKS

	#region IMPLEMENTATION_DETAILS

	/// <summary>
	/// Runs from Init; afterwards the redraw methods change only checked state and outline colours,
	/// not this text.
	/// </summary>
	private void SetStaticLabels()
	{
		soundLabel.text = Strings.Get(StringID.SOUND);
		musicLabel.text = Strings.Get(StringID.MUSIC);
		controlsLabel.text = Strings.Get(StringID.CONTROLS);
		soundOnLabel.text = Strings.Get(StringID.ON);
		soundOffLabel.text = Strings.Get(StringID.OFF);
		musicOnLabel.text = Strings.Get(StringID.ON);
		musicOffLabel.text = Strings.Get(StringID.OFF);
		tiltLabel.text = Strings.Get(StringID.TILT);
		tapLabel.text = Strings.Get(StringID.TAP);
		PrivacyPolicyButtonLabel.text = Strings.Get(StringID.PRIVACY_POLICY);

	}

	private void UpdateSoundAndMusic()
	{
		// Each box's collider is on only while that box is unselected. With sound on, the on box
		// cannot be tapped and the off box can.
		soundOnCheckbox.collider.enabled = !GameController.optionSound;
		soundOffCheckbox.collider.enabled = GameController.optionSound;

		soundOnCheckbox.isChecked = GameController.optionSound;
		soundOffCheckbox.isChecked = !GameController.optionSound;
		soundOnLabel.effectColor = GameController.optionSound ? Globals.SELECTOUTLINE : Globals.DESELECTOUTLINE;
		soundOffLabel.effectColor = GameController.optionSound ? Globals.DESELECTOUTLINE : Globals.SELECTOUTLINE;

		musicOnCheckbox.collider.enabled = !GameController.optionMusic;
		musicOffCheckbox.collider.enabled = GameController.optionMusic;

		musicOnCheckbox.isChecked = GameController.optionMusic;
		musicOffCheckbox.isChecked = !GameController.optionMusic;
		musicOnLabel.effectColor = GameController.optionMusic ? Globals.SELECTOUTLINE : Globals.DESELECTOUTLINE;
		musicOffLabel.effectColor = GameController.optionMusic ? Globals.DESELECTOUTLINE : Globals.SELECTOUTLINE;
	}

	private void UpdateControlButtons()
	{
		// If the scheme is neither value the boxes keep their state, but the collider lines below
		// still enable both.
		if (GameController.optionControlScheme == GameController.ControlScheme.Tilt)
		{
			tiltCheckbox.isChecked = true; 
			tiltLabel.effectColor = Globals.SELECTOUTLINE;
			tapCheckbox.isChecked = false; 
			tapLabel.effectColor = Globals.DESELECTOUTLINE;
		}
		else if (GameController.optionControlScheme == GameController.ControlScheme.Tap)
		{
			tiltCheckbox.isChecked = false; 
			tiltLabel.effectColor = Globals.DESELECTOUTLINE;
			tapCheckbox.isChecked = true; 
			tapLabel.effectColor = Globals.SELECTOUTLINE;
		}
		// As with sound and music, the selected button cannot be tapped off.
		tiltCheckbox.collider.enabled = GameController.optionControlScheme != GameController.ControlScheme.Tilt;
		tapCheckbox.collider.enabled = GameController.optionControlScheme != GameController.ControlScheme.Tap;
	}

	#endregion // IMPLEMENTATION_DETAILS

}
