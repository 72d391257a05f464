using UnityEngine;
using System.Collections;

/*
 * StarCounter displays the counter in the upper right corner
 * that shows a star or star coin and the current count.
 * 
 * StarCounter is a singleton so use StarCounter.instance.method()
 * to access it.
 * There are three public modes and the none mode is to enable
 * you to use the Hide() method to hide the counter.
 * 
 * The none mode is never a legal argument to the Show() method.
 * 
 * Why is it a singleton
 *  - Only one at a time is needed
 *  - Animations on mode change etc. is easier this way
 *  - Different ways of using it for different needs (Scorescreen did not need to have an explicit reference
 *    to it but could still set the correct current displayed value etc.)
 * 
 */ 
public class StarCounter : MonoBehaviour
{
	/// <summary>
	/// None exists only as the starting and hidden mode; Show logs an error when given None.
	/// </summary>
	public enum Mode
	{
		None = 0,
		Stars,
		StarCoins
	}
	
	// used by instance to load the prefab if created
	const string RESOURCE_PATH = "gui/elements/starcounter";
	
	// animation speeds
	const float ANI_SPEED = 4f;
	const float HIDDEN_OFFSET_Y = 50f;
	
	// to control the animation when value changes
	const float VALUE_CHANGE_ANI_FACTOR_ADDED_WHEN_VALUE_CHANGES = 0.5f;
	const float VALUE_CHANGE_ANI_SPEED = 3f;
	const float VALUE_CHANGE_ANI_MAXSCALE_ADDED = 0.25f;
	
	// these constants ares used to place the star/starcoin icon and the label correctly
	const float OFFSET_FROM_RIGHT_EDGE = 20f;
	const float DIGIT_WIDTH = 13f;
	const float ICON_MARGIN = 3f;
	
	public Transform parentObject;
	
	public GameObject iconStarCoin;
	public GameObject iconStar;
	
	public UILabel label;
	
	private enum State
	{
		Hidden = 0,
		Showing,
		Shown,
		Hiding
	}
	
	// to control what icon is displayed and what to display
	private State state = State.Hidden;
	private Mode currentMode = Mode.None;
	private Mode modeToSetAfterHiding = Mode.None;
	private bool enabledAutoUpdateAfterHiding;
	private float showFactor;
	private bool onStatChangedHandlerSet;
	private bool onStarsPickedUpChangedHandlerSet;
	
	// to control the animation
	private bool animateCoroutineRunning;
	
	// to control the animation when value changes
	private bool animateValueChangeCoroutineRunning;
	private Transform labelTransform;
	private Vector3 labelBaseLocalScale;
	private float valueChangeAniFactor;
	
	private Transform iconStarTransform;
	private Transform iconStarCoinTransform;
	
	/*
	 * StarCounter is a singleton. Access it by
	 * StarCounter.instance.method()
	 */
	private static StarCounter _instance;
	
	public static bool isInstanced
	{
		get { return _instance != null; }
	}
	
	/// <summary>
	/// Created on first access: loads the prefab, parents it under the overlay anchor and runs
	/// Init, which starts it inactive. DontDestroyOnLoad keeps the one instance across scene loads.
	/// </summary>
	public static StarCounter instance
	{
		get {
			if (_instance == null)
			{
				GameObject starCounterPrefab = (GameObject)Resources.Load(RESOURCE_PATH);
				GameObject starCounter = NGUITools.AddChild(UIController.instance.overlayAnchor.gameObject, starCounterPrefab);
				_instance = starCounter.GetComponent<StarCounter>();
				_instance.Init();
				
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	/// <summary>
	/// Drops the stat and star event subscriptions so they do not outlive the object, and clears
	/// the static reference so the next access builds a new counter.
	/// </summary>
	void OnDestroy()
	{
		RemoveHandlers();
		if (_instance == this)
		{
			_instance = null;
		}
	}
	
	private void Init()
	{
		labelTransform = label.transform;
		labelBaseLocalScale = labelTransform.localScale;
		label.text = string.Empty;
		
		iconStarTransform = iconStar.transform;
		iconStarCoinTransform = iconStarCoin.transform;
		
		// when starting we want it to be hidden
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Show with None logs an error but still continues. A non-instant show in another mode first
	/// plays the hide animation, then AnimateCoroutine switches to the new mode and slides back in.
	/// </summary>
	public void Show(Mode mode, bool autoUpdate, bool instant)
	{
		if (mode == Mode.None)
		{
			Debug.LogError("Mode cannot be none", this);
		}
		
		// we always want instant showing if the value is correct (updated anyway)
		// and also if it is hidden (doesn't want to animate a hiding of it if it isn't shown)
		if (instant)
		{
			// Ends a running slide where the shown counter sits.
			showFactor = 1f;
			parentObject.localPosition = Vector3.zero;
			SetState(State.Shown);
			SetCurrentMode(mode, autoUpdate);
		}
		else if (state == State.Hidden)
		{
			// start showing animation and show it
			SetState(State.Showing);
			
			// show it instantly anyway
			SetCurrentMode(mode, autoUpdate);
		}
		else if (mode == currentMode)
		{
			// start showing animation
			// it's already in the right mode
			if (state != State.Shown)
			{
				SetState(State.Showing);
			}
			
			// show it instantly anyway
			SetCurrentMode(mode, autoUpdate);
		}
		else
		{
			// start hiding animation
			SetState(State.Hiding);
			
			// set modeToSetAferHiding
			modeToSetAfterHiding = mode;
			enabledAutoUpdateAfterHiding = autoUpdate;
		}
	}
	
	/// <summary>
	/// Clearing modeToSetAfterHiding makes a running hide end in Hidden instead of switching mode
	/// and showing again.
	/// </summary>
	public void Hide(bool instant)
	{
		if (state != State.Hidden)
		{
			// remove handlers
			RemoveHandlers();
			
			// not switching mode anymore
			modeToSetAfterHiding = Mode.None;
			
			if (instant)
			{
				// instant with no hideing animation
				SetState(State.Hidden);
			}
			else
			{
				// start hiding animation
				SetState(State.Hiding);
			}
		}
	}
	
	/// <summary>
	/// A manual value removes the auto-update handlers, so later stat or star events cannot
	/// overwrite it.
	/// </summary>
	public void SetValue (int newValue, bool doChangeAnimation)
	{
		// remove handlers when doing it manually
		RemoveHandlers();
		
		InternalSetValue(newValue, doChangeAnimation);
	}

	private void InternalSetValue(int newValue, bool animateValueChange)
	{
		string newText = newValue.ToString();
		string oldText = label.text;
		
		// if it is a different amount of number to display
		// move the label and the corresponding star icon to the right position
		if (oldText.Length != newText.Length)
		{
			// Right-aligns the text as the digit count grows. For "123": -(20 + 13 * 2) = -46, and
			// the icon then sits 3 further left at -49.
			float labelPosX = -1f * (OFFSET_FROM_RIGHT_EDGE + DIGIT_WIDTH * (newText.Length-1));
			label.cachedTransform.localPosition = new Vector3(labelPosX,
				label.cachedTransform.localPosition.y, label.cachedTransform.localPosition.z);
			
			labelPosX -= ICON_MARGIN;
			
			iconStarTransform.localPosition = new Vector3(labelPosX,
				iconStarTransform.localPosition.y, iconStarTransform.localPosition.z);
			iconStarCoinTransform.localPosition = new Vector3(labelPosX,
				iconStarCoinTransform.localPosition.y, iconStarCoinTransform.localPosition.z);
		}

		// set the label to the new value
		label.text = newText;
		
		// the value change animation should be triggered if animateValueChange flag is true
		// state is shown and it is a different value than the one displayed
		if (state == State.Shown && animateValueChange && newText != oldText)
		{
			// Each change adds 0.5, clamped to 1, so two quick changes give the full 1.25x label
			// scale. The running coroutine picks up the raised factor instead of a second one
			// starting.
			valueChangeAniFactor = Mathf.Clamp01(valueChangeAniFactor + VALUE_CHANGE_ANI_FACTOR_ADDED_WHEN_VALUE_CHANGES);
			StartValueChangeAnimationIfNeeded();
		}
	}
	
	/// <summary>
	/// The flags make sure each handler is added at most once and removed only when it was added.
	/// </summary>
	private void SetHandlersForCurrentMode(bool autoUpdate)
	{
		if(autoUpdate && currentMode == Mode.StarCoins)
		{
			if (!onStatChangedHandlerSet)
			{
				PlayerData.instance.stats.AddStatChangedHandler(Stat.StarCoinBalance, OnStatChanged);
				onStatChangedHandlerSet = true;
			}
		}
		else if (onStatChangedHandlerSet)
		{
			PlayerData.instance.stats.RemoveStatChangedHandler(Stat.StarCoinBalance, OnStatChanged);
			onStatChangedHandlerSet = false;
		}
		
		if(autoUpdate && currentMode == Mode.Stars)
		{
			if (!onStarsPickedUpChangedHandlerSet)
			{
				GameController.instance.onPickedUpStarCountChanged += OnPickedUpStarCountChanged;
				onStarsPickedUpChangedHandlerSet = true;
			}
		}
		else if (onStarsPickedUpChangedHandlerSet)
		{
			GameController.instance.onPickedUpStarCountChanged -= OnPickedUpStarCountChanged;
			onStarsPickedUpChangedHandlerSet = false;
		}
	}
	
	private void RemoveHandlers()
	{
		if (onStatChangedHandlerSet)
		{
			PlayerData.instance.stats.RemoveStatChangedHandler(Stat.StarCoinBalance, OnStatChanged);
			onStatChangedHandlerSet = false;
		}
		if (onStarsPickedUpChangedHandlerSet)
		{
			GameController.instance.onPickedUpStarCountChanged -= OnPickedUpStarCountChanged;
			onStarsPickedUpChangedHandlerSet = false;
		}
	}
	
	private void StartAnimationIfNeeded()
	{
		if (!animateCoroutineRunning)
		{
			StartCoroutine(AnimateCoroutine());
		}
	}
	
	/// <summary>
	/// Uses real time so the slide still runs while Time.timeScale is 0. The flag keeps a single
	/// loop running; Show and Hide only change state and the loop follows it.
	/// </summary>
	IEnumerator AnimateCoroutine()
	{
		if (!animateCoroutineRunning)
		{
			animateCoroutineRunning = true;
			float lastRealTime = Time.realtimeSinceStartup;
			float deltaTime = 0f;
			// either it is hideing and then showing
			// or it is showing and then shown
			while (state == State.Hiding || state == State.Showing)
			{
				deltaTime = Time.realtimeSinceStartup - lastRealTime;
				lastRealTime = Time.realtimeSinceStartup;
				
				if (state == State.Hiding)
				{
					showFactor = Mathf.Clamp01(showFactor - ANI_SPEED * deltaTime);
					
					if (showFactor <= 0f)
					{
						if (modeToSetAfterHiding != Mode.None)
						{
							SetCurrentMode(modeToSetAfterHiding, enabledAutoUpdateAfterHiding);
							
							modeToSetAfterHiding = Mode.None;
							
							SetState(State.Showing);
						}
						else
						{
							SetState(State.Hidden);
						}
					}
				}
				else if (state == State.Showing)
				{
					showFactor = Mathf.Clamp01(showFactor + ANI_SPEED * deltaTime);
					
					if (showFactor >= 1f)
					{
						SetState(State.Shown);
					}
				}
				
				// The counter sits 50 units up when hidden (showFactor 0) and at 0 when shown.
				// With ANI_SPEED 4 a full slide takes about 0.25 s.
				parentObject.localPosition = new Vector3 (
									0f,
									HIDDEN_OFFSET_Y * (1f - showFactor),
									0f);
				
				yield return null;
			}
			
			animateCoroutineRunning = false;
		}
	}
	
	private void StartValueChangeAnimationIfNeeded()
	{
		if (!animateValueChangeCoroutineRunning)
		{
			StartCoroutine(AnimateValueChangeCoroutine());
		}
	}
	
	IEnumerator AnimateValueChangeCoroutine()
	{
		if (!animateValueChangeCoroutineRunning)
		{
			animateValueChangeCoroutineRunning = true;
			float lastRealTime = Time.realtimeSinceStartup;
			float deltaTime = 0f;
			while (valueChangeAniFactor > 0f)
			{
				deltaTime = Time.realtimeSinceStartup - lastRealTime;
				lastRealTime = Time.realtimeSinceStartup;
				
				// The factor decays 3 per second, so a 0.5 bump fades out in about 0.17 s.
				valueChangeAniFactor = Mathf.Clamp01(valueChangeAniFactor - VALUE_CHANGE_ANI_SPEED * deltaTime);
				
				labelTransform.localScale = labelBaseLocalScale * (1f + valueChangeAniFactor * VALUE_CHANGE_ANI_MAXSCALE_ADDED);
				
				yield return null;
			}
			
			animateValueChangeCoroutineRunning = false;
		}
	}
	
	// sets up variables for the new mode and updates the variables and update display
	private void SetCurrentMode(Mode mode, bool autoUpdate)
	{
		currentMode = mode;
		
		SetHandlersForCurrentMode(autoUpdate);
		
		// whether to update variables or not
		if (autoUpdate)
		{
			UpdateValue();
		}
		
		UpdateIcon();
	}
	
	// sets the state and do the things needed for the new state
	// including calling the animate methods if needed, showing and hiding etc.
	private void SetState(State newState)
	{
		if (state != newState)
		{
			state = newState;
			
			if (state == State.Hidden)
			{
				// Deactivating the object stops its coroutines without their end code running, so
				// the running flags are reset here or the animations could never restart.
				gameObject.SetActiveRecursively(false);
				animateCoroutineRunning = false;
				animateValueChangeCoroutineRunning = false;
			}
			else if (state == State.Showing)
			{
				// start and continue in the showing part of the coroutine
				gameObject.SetActiveRecursively(true);
				// update icon
				UpdateIcon();
				
				StartAnimationIfNeeded();
			}
			else if (state == State.Shown)
			{
				// if came from showing it should have been active allready (doesnt harm to set if it happens to come from hiding)
				gameObject.SetActiveRecursively(true);
				// update icon
				UpdateIcon();
			}
			else if (state == State.Hiding)
			{
				// start hiding animation
				StartAnimationIfNeeded();
			}
		}
	}
	
	/// <summary>
	/// Reads the current count from the source that matches the mode. None leaves the label as it
	/// is.
	/// </summary>
	private void UpdateValue()
	{
		if (currentMode == Mode.StarCoins)
		{
			InternalSetValue(PlayerData.instance.stats[Stat.StarCoinBalance], true);
		}
		else if (currentMode == Mode.Stars)
		{
			InternalSetValue(GameController.instance.starsPickedUp, true);
		}
	}
	
	/// <summary>
	/// At most one icon is active; in None mode both are off.
	/// </summary>
	private void UpdateIcon()
	{
		iconStarCoin.active = currentMode == Mode.StarCoins;
		iconStar.active = currentMode == Mode.Stars;
	}
	
	// listens for changes to the statistics if the variables are set to autoupdate
	private void OnStatChanged (Stat stat, int newValue)
	{
		if (stat == Stat.StarCoinBalance)
		{
			InternalSetValue(newValue, true);
		}
	}
	
	// listens for changes to the number of picked up stars if the variables are set to autoupdate
	private void OnPickedUpStarCountChanged (int newCount)
	{
		InternalSetValue(newCount, true);
	}
}
