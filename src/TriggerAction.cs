using UnityEngine;
using System;

/// <summary>
/// An action set up in the inspector of a level object: sends a message to a target object, for
/// example "StartMoving" or "StopMoving" to a PathMover. FanActivator performs its actions on
/// reset and when its last fan group starts.
/// </summary>
[Serializable]
public class TriggerAction
{
	public GameObject target;
	public string message;

	public void PerformAction(LevelObject source)
	{
		Debug.Log("TriggerAction: " + source.name + " sends " + message + " to " + target.name, source);
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
