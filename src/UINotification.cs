using UnityEngine;
using System.Collections;

/// <summary>
/// A header and subheader panel that slides in from above, stays, then slides out and reports back
/// to UINotificationManager.
/// </summary>
public class UINotification : MonoBehaviour
{
	// transition settings
	private const float NOTIFICATION_SHOWHIDE_DURATION = 0.4f;
	private const float NOTIFICATION_DISPLAY_DURATION = 2.5f;
	
	// position settings
	private const float NOTIFICATION_SHOWN_OFFSET_Y = -3f;
	private const float NOTIFICATION_HIDDEN_OFFSET_Y = 100f;
	
	public UILabel headerLabel;
	public UILabel subHeaderLabel;

	// to contorl the transitions of showing and hiding	
	private bool hasInitialized;
	
	// caches values of the transition intersting values
	private Vector3 shownPos;
	private Vector3 hiddenPos;
	
	// call to show the notification
	// passes on the strings to the labels
	public void Show(string header, string subHeader)
	{		
		// first time it has been used so cache the values
		if (!hasInitialized)
		{
			hasInitialized = true;
			
			// The positions are taken once, from the first Show, so a later move of the object
			// does not change them. Hidden is 100 above shown.
			shownPos = transform.localPosition;
			shownPos.y += NOTIFICATION_SHOWN_OFFSET_Y;
			
			hiddenPos = shownPos;
			hiddenPos.y += NOTIFICATION_HIDDEN_OFFSET_Y;
		}
		
		// DEBUG check that both messages are set at least to empty strings
		if (string.IsNullOrEmpty(header))
		{
			Debug.LogError("UINotification: Trying to show with empty/null header", this);
			
			// set to empty so no old message is shown
			headerLabel.text = "";
		}
		else
		{
			headerLabel.text = header;
		}

		if (string.IsNullOrEmpty(subHeader))
		{
			Debug.LogError("UINotification: Trying to show with empty/null subHeader", this);
			
			// set to empty so no old message is shown
			subHeaderLabel.text = "";
		}
		else
		{
			subHeaderLabel.text = subHeader;
		}
		
		// activate the object and show the message
		gameObject.SetActiveRecursively(true);
		StartCoroutine(ShowCoroutine());
	}
	
	
	// coroutine to animate show and hide of the notification
	IEnumerator ShowCoroutine()
	{
		Transform transformCached = transform;
		
		// variables used to get delta times
		float lastRealTime = Time.realtimeSinceStartup;
		float deltaTime = 0f;
		
		// The factor moves 2.5 per second, so each slide takes about 0.4 s.
		float showhideSpeed = 1f / NOTIFICATION_SHOWHIDE_DURATION;
		
		// animate to shown
		float showFactor = 0f;
		// Real time keeps the notification moving and timing out even when the game is paused.
		while (showFactor < 1f)
		{
			// get delta time
			deltaTime = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		
			// increase show factor and clamp it
			showFactor = Mathf.Clamp01(showFactor + showhideSpeed * deltaTime);
		
			// set new position while animating
			transformCached.localPosition = Vector3.Lerp(hiddenPos, shownPos, showFactor);
			
			yield return null;
		}
		
		// time to show when it is shown and still known
		float waitTimeLeft = NOTIFICATION_DISPLAY_DURATION;
		while (waitTimeLeft > 0f)
		{
			// get delta time
			deltaTime = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		
			// decrease the wait time
			waitTimeLeft -= deltaTime;
			
			yield return null;
		}
		
		// animate to hidden
		while (showFactor > 0f)
		{
			// get delta time
			deltaTime = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		
			// decrease show factor and clamp it
			showFactor = Mathf.Clamp01(showFactor - showhideSpeed * deltaTime);
		
			// set new position while animating
			transformCached.localPosition = Vector3.Lerp(hiddenPos, shownPos, showFactor);

			yield return null;
		}
		
		// hide the object
		gameObject.SetActiveRecursively(false);
		
		// let UINotifiactionManager know it is hidden to update the notification queue
		// and show the next notification etc.
		UINotificationManager.UINotificationWasHidden(this);
	}
}
