/*
 * Animates a connecting label by appending zero to three dots to its starting text, adding one
 * more dot every timePerDot seconds and then starting over.
 */
using UnityEngine;

public class UIInappInProgress : MonoBehaviour
{
	public UILabel connectingLabel;
	public float timePerDot = 0.3f;
	
	string cachedBaseText = null;
	string dots = null;
	int numberOfDots = 0;
	float timePassed = 0f;
	
	void Update ()
	{
		if ( connectingLabel == null ) {
			return;
		}
		
		// The base text is captured once, so text set on the label later by other code is replaced
		// on the next frame by this cached text plus dots.
		if ( cachedBaseText == null ) {
			cachedBaseText = connectingLabel.text;
		}
		
	    timePassed += Time.deltaTime;
		
		// With timePerDot at 0.3, at 0.65 s the floor gives 2 and shows "..". At 1.2 s it gives 4,
		// which resets both the timer and the dots.
		numberOfDots = Mathf.FloorToInt(timePassed / timePerDot);
		if ( numberOfDots > 3 ) {
			numberOfDots = 0;
			timePassed = 0f;
		}
		
		switch ( numberOfDots ) {
		case 1:
			dots = ".";
			break;
		case 2:
			dots = "..";
			break;
		case 3:
			dots = "...";
			break;
		default:
			dots = string.Empty;
			break;
		}
		
		connectingLabel.text = cachedBaseText + dots;
	}
	
	/// <summary>
	/// Restarts the dot cycle but keeps the cached base text.
	/// </summary>
	public void Reset()
	{
		numberOfDots = 0;
		timePassed = 0f;
	}
	
}
