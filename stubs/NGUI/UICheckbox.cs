// Stand-in for NGUI's UICheckbox: an on/off toggle that reports each change to a receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	#region Fields
	/// <summary>Gets functionName, with the new state, on every change.</summary>
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool _isChecked = true;
	#endregion

	#region Properties
	public bool isChecked
	{
		get { return _isChecked; }
		set
		{
			if (_isChecked == value)
			{
				return;
			}
			_isChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, _isChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	#endregion
}
