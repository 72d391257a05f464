/*
 * Fades a world name in once after the screen is shown.
 */
using System.Collections;
using UnityEngine;

public class WorldIntroScreen : UIScreen
{
	public UILabel worldNameLabel;
	
	public override void Show ()
	{
		base.Show ();
		
		StarCounter.instance.Hide(false);
		worldNameLabel.gameObject.active = false;
	}
	
	public override bool shouldFreezeBackground { get { return false; } }
	
	public void ShowWorldName(string name)
	{
		StartCoroutine ( AnimateWorldNameLabel(name) );
	}
	
	IEnumerator AnimateWorldNameLabel(string text)
	{
		if(!worldNameLabel.gameObject.active)
		{
			// Runs only while the label is hidden, so a repeat call during or after the fade does
			// nothing. At 1.5 per second, the label reaches full alpha in about 0.67 seconds.
			worldNameLabel.alpha = 0.0f;
			worldNameLabel.text = text;
			worldNameLabel.gameObject.active = true;
			float alpha = 0.0f;
			
			while(alpha < 1.0f )
			{
				alpha = Mathf.Clamp01( alpha + 1.5f*Time.deltaTime );
				worldNameLabel.alpha = alpha;
				yield return null;
			}
			
		}
	}
}
