using UnityEngine;

/// <summary>
/// Adds the shared back button to a screen and points it at the screen's BackClicked.
/// </summary>
public class BackButtonLoader : MonoBehaviour
{
	const string RESOURCE_PATH = "gui/elements/backbutton";

	public void LoadBackButton(GameObject screen)
	{
		GameObject backButtonPrefab = (GameObject)Resources.Load(RESOURCE_PATH);
		GameObject backButton = NGUITools.AddChild(screen, backButtonPrefab);

		UIButtonMessage message = backButton.GetComponentInChildren<UIButtonMessage>();
		message.target = screen;
		message.functionName = "BackClicked";
	}
}
