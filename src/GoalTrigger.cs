/*
 * Completes the level when a flying frisbee passes a front trigger and then a rear trigger. The
 * trigger with no frontCollider only records that it was hit. The trigger that points at it starts
 * completion if that flag is already set. ResetLevelObject clears the flag.
 */
using UnityEngine;
using System.Collections;

public class GoalTrigger : LevelObject
{
	public GoalTrigger frontCollider;

	private bool frontColliderIsHit = false;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == Globals.LAYER_FRISBEE)
		{
			Frisbee frisbee = SceneController.instance.GetFrisbee();
		
			if(frisbee.isFlying)
			{
				if(this.frontCollider == null)
				{
					frontColliderIsHit = true;
				}
				else if(frontCollider.frontColliderIsHit)
				{
					StartCoroutine(CallLevelCompleteAfterAllFixedUpdates());
				}
			}
		}
	}
	
	private IEnumerator CallLevelCompleteAfterAllFixedUpdates()
	{
		// Waits until the current fixed-update step has finished before calling LevelComplete.
		yield return new WaitForFixedUpdate();
		GameController.instance.LevelComplete();
	}
	
	void OnDrawGizmos() 
	{
		if(frontCollider == null)
		{
			Gizmos.color = Color.green;
			Transform parent = transform.parent;
			
			// The trigger points in the same direction as the Goal
			GizmoUtility.DrawGizmoArrow(parent.position - parent.up*6.0f, parent.position + parent.up*6.0f);
		}
	}
	
	public override void ResetLevelObject()
	{
		frontColliderIsHit = false;
	}
}
