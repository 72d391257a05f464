/*
 * In-game HUD with a pause button, tap-control arrows and two text labels that coroutines fade in
 * and out. Show hides both labels and subscribes to the control scheme event once; Hide and
 * OnDestroy unsubscribe, tracked by hasRegisteredListeners. Each label has a "should be visible"
 * flag that callers set and the running coroutine reads every frame. Visibility can therefore
 * change mid-fade without starting a second animation.
 */
using UnityEngine;
using System.Collections;

public class IngameGUIScreen : UIScreen
{
	/// <summary>
	/// Alpha units per second, so a full fade from 0 to 1 takes about 1 / 1.5 ≈ 0.67 s.
	/// </summary>
	public const float LABELS_FADE_SPEED = 1.5f;
	/// <summary>
	/// How long an auto-hiding center label stays fully visible, unless it is hidden earlier.
	/// </summary>
	private const float LABELS_WAIT_DURATION = 3.0f;
	private const float CENTERLABEL_INITIAL_DELAY = 0.8f;
	
	public GameObject pauseButton;
	public UILabel centerLabel;
	public UILabel bottomLabel;
	public GameObject leftArrow;
	public GameObject rightArrow;
	
	/// <summary>
	/// Lets only one bottom-label fade run at a time. Later calls just flip the flag that the
	/// running loop reads.
	/// </summary>
	private bool isRunningBottomLabelFade;
	private bool bottomLabelShouldBeVisible;
	private bool centerLabelShouldBeVisible;
	
	private bool hasRegisteredListeners = false;
	
	/// <summary>
	/// Gets a value indicating whether the background of upstream screens which are
	/// under this one should be frozen in place.
	/// That will save tons of CPU by not updating parallax backgrounds.
	/// </summary>
	/// <value><c>true</c> if screens below should be frozen; otherwise, <c>false</c>.</value>
	public override bool shouldFreezeBackground
	{
		get
		{
			return false;
		}
	}
	
	//------------------------------------------------------
	void OnDisable()
	{
		// A coroutine stopped by deactivation never reaches its own reset, so the guard is cleared
		// here and the next fade is not blocked.
		this.isRunningBottomLabelFade = false;
	}
	
	//------------------------------------------------------
	public void PauseButtonClicked()
	{
		GameController.instance.TogglePause();
	}
	//------------------------------------------------------
	public override void Show()
	{
		base.Show();
		
		StarCounter.instance.Show(StarCounter.Mode.Stars, true, false);
		
		// Both labels start hidden, so the first AnimateCenterLabel passes its inactive check.
		this.centerLabel.gameObject.active = false;
		this.bottomLabel.gameObject.active = false;
		
		// Prevents a double subscription when Show runs twice without a Hide.
		if (!this.hasRegisteredListeners) {
			GameController.onControlSchemeChanged += this.OnControlSchemeChanged;
			this.hasRegisteredListeners = true;
		}
		
		// Arrows stay hidden until ShowTapArrowsIfNeeded allows them.
		this.UpdateArrows(false);
	}
	//------------------------------------------------------
	public override void Hide()
	{
		base.Hide();
		
		if (this.hasRegisteredListeners) {
			GameController.onControlSchemeChanged -= this.OnControlSchemeChanged;
			this.hasRegisteredListeners = false;
		}
	}
	//------------------------------------------------------
	void OnDestroy()
	{
		if (this.hasRegisteredListeners) {
			GameController.onControlSchemeChanged -= this.OnControlSchemeChanged;
			this.hasRegisteredListeners = false;
		}
	}
	
	//------------------------------------------------------
	public void ShowCenterLabel(string text, bool autoHide, bool useInitialDelay)
	{
		this.centerLabel.text = text;
		this.centerLabelShouldBeVisible = true;
		
		// If the label is already animating, the coroutine only logs an error. The new text and
		// flag set above still apply to the running animation.
		StartCoroutine(this.AnimateCenterLabel(autoHide, useInitialDelay ? CENTERLABEL_INITIAL_DELAY : 0f));
	}
	//------------------------------------------------------
	public void HideAllLabels()
	{
		this.centerLabelShouldBeVisible = false;
		this.bottomLabelShouldBeVisible = false;
		
		// The center label's coroutine notices the cleared flag by itself; only the bottom label
		// needs a fade started.
		StartCoroutine(this.BottomLabelFadeCoroutine());
	}
	//------------------------------------------------------
	public void ShowBottomLabel(string text)
	{
		this.bottomLabel.text = text;
		this.bottomLabelShouldBeVisible = true;
		StartCoroutine(this.BottomLabelFadeCoroutine());
	}
	//------------------------------------------------------
	public void ShowTapArrowsIfNeeded()
	{
		this.UpdateArrows(true);
	}
	
	//------------------------------------------------------
	private void OnControlSchemeChanged(GameController.ControlScheme newScheme)
	{
		// The pause button's active state decides whether the arrows may show after a scheme
		// change.
		this.UpdateArrows(this.pauseButton.active);
	}
	
	//------------------------------------------------------
	private void UpdateArrows(bool allowVisible)
	{
		this.leftArrow.active = allowVisible && GameController.optionControlScheme == GameController.ControlScheme.Tap;
		this.rightArrow.active = this.leftArrow.active;
	}
	
	//------------------------------------------------------
	private IEnumerator BottomLabelFadeCoroutine()
	{
		if (!this.isRunningBottomLabelFade) {
			this.isRunningBottomLabelFade = true;
			if (!this.bottomLabel.gameObject.active && this.bottomLabelShouldBeVisible) {
				this.bottomLabel.gameObject.active = true;
				this.bottomLabel.alpha = 0;
			}
			// Runs until alpha meets the flag's target, reversing if the flag flips. At 60 fps
			// each step is 1.5 × 0.0167 ≈ 0.025, so about 40 frames.
			while ((this.bottomLabelShouldBeVisible && this.bottomLabel.alpha < 1f) || (!this.bottomLabelShouldBeVisible && this.bottomLabel.alpha > 0f)) {
				if (this.bottomLabelShouldBeVisible) {
					this.bottomLabel.alpha = Mathf.Clamp01(this.bottomLabel.alpha + IngameGUIScreen.LABELS_FADE_SPEED * Time.deltaTime);
				}
				else {
					this.bottomLabel.alpha = Mathf.Clamp01(this.bottomLabel.alpha - IngameGUIScreen.LABELS_FADE_SPEED * Time.deltaTime);
				}
				yield return null;
			}
			// The label is deactivated only after a complete fade-out.
			if (this.bottomLabel.alpha <= 0) {
				this.bottomLabel.gameObject.active = false;
			}
			this.isRunningBottomLabelFade = false;
		}
	}
	//------------------------------------------------------
	private IEnumerator AnimateCenterLabel(bool autoHide, float initialDelay)
	{
		if (!this.centerLabel.gameObject.active) {
			this.centerLabel.alpha = 0f;
			this.centerLabel.gameObject.active = true;
			
			if (initialDelay > 0f) {
				yield return new WaitForSeconds(initialDelay);
			}
			
			var alpha = 0f;
			while (alpha < 1f) {
				alpha = Mathf.Clamp01(alpha + IngameGUIScreen.LABELS_FADE_SPEED * Time.deltaTime);
				this.centerLabel.alpha = alpha;
				yield return null;
			}
			
			if (autoHide) {
				var timeLeft = LABELS_WAIT_DURATION;
				// Clearing centerLabelShouldBeVisible ends the 3-second wait early.
				while (timeLeft > 0f && this.centerLabelShouldBeVisible) {
					timeLeft -= Time.deltaTime;
					yield return null;
				}
			}
			else {
				// Without autoHide, the label stays until HideAllLabels clears the flag.
				while (this.centerLabelShouldBeVisible) {
					yield return null;
				}
			}
			
			while (alpha > 0f) {
				alpha = Mathf.Clamp01(alpha - IngameGUIScreen.LABELS_FADE_SPEED * Time.deltaTime);
				this.centerLabel.alpha = alpha;
				yield return null;
			}
			this.centerLabel.gameObject.active = false;
			
		}
		else {
			UnityEngine.Debug.LogError("IngameGUI: Label already animating: " + this.centerLabel.name, this.centerLabel);
		}
	}
}
