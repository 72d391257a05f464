// Stand-in for NGUI's UIButtonMessage: when its button is clicked, sends a message to a target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	#region Fields
	/// <summary>The receiver; the button's own object when unset.</summary>
	public GameObject target;
	public string functionName;
	#endregion

	#region Events
	/// <summary>
	/// Called (by the host) when the button is clicked: sends functionName to the target, with the
	/// button's object as the argument to a method that takes one and none to a method that takes none.
	/// </summary>
	public void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject receiver = (target != null) ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
	#endregion
}
