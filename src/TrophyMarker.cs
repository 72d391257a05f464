/*
 * Places a spinning trophy model in the level for one TrophyID named in the inspector and hides it
 * once the player data marks that trophy unlocked. Start parses the name and subscribes
 * UpdateTrophy to the level start event, so each restart rereads the status and resets the model.
 * When the flying frisbee enters the trigger while the trophy is locked, the marker reports the
 * pickup. Update then shrinks and spins the model toward the frisbee and deactivates the marker.
 */
using System;
using UnityEngine;


public class TrophyMarker : MonoBehaviour
{
	#region Types
	enum State
	{
		NotSetYet,
		TrophyLocked,
		TrophyBeingPickedUp,
		TrophyUnlocked
	}
	#endregion
	
	#region Constants
	/// <summary>
	/// pickedUpFactor grows by 4 per second, so the pickup animation lasts about a quarter of a
	/// second.
	/// </summary>
	const float PICK_UP_SPEED = 4f;
	
	const float PICKED_UP_END_SCALE = 0.3f;
	
	const float ROTATE_SPEED = 100f;
	/// <summary>
	/// Degrees per second around the model's local axes during pickup, while the idle spin turns
	/// only around z.
	/// </summary>
	static readonly Vector3 ROTATE_SPEED_PICKED_UP = new Vector3(390, 330, 270);
	
	const float BASE_POS_LERP = 0.5f;
	#endregion
	
	#region Fields - Public
	/// The name of the TrophyID this marker represents.
	public string trophyIdName;
	
	public AudioClip soundPickedUp;
	
	public GameObject halo;
	#endregion
	
	#region Fields - Private
	State state = State.NotSetYet;
	
	TrophyID trophyId;

	bool hasAddedListener;
	
	Transform trophyModelTransform;
	
	float pickedUpFactor;
	
	Vector3 modelBasePos;
	Quaternion modelBaseRotation;
	Vector3 modelBaseScale;
	#endregion
	
	#region Events
	void Start()
	{
		// Enum.IsDefined with a string matches declared names exactly, so a misspelled or wrongly
		// cased name takes the error branch.
		if (Enum.IsDefined(typeof(TrophyID), trophyIdName))
		{
			trophyId = (TrophyID) Enum.Parse(typeof(TrophyID), trophyIdName);
			
			UpdateTrophy();
			SceneController.instance.LevelStart += UpdateTrophy;
			hasAddedListener = true;
		}
		else
		{
			Debug.LogError("Invalid trophy entered for TrophyMarker: " + trophyIdName, this);
			gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// The flag and the isInstanced check stop a marker that never subscribed, or one destroyed
	/// after the controller, from touching the event.
	/// </summary>
	void OnDestroy()
	{
		// Remove listener
		if (hasAddedListener && SceneController.isInstanced)
		{
			SceneController.instance.LevelStart -= UpdateTrophy;
		}
	}
	
	void Update()
	{
		if (trophyModelTransform != null)
		{
			if (state == State.TrophyBeingPickedUp)
			{
				if (pickedUpFactor < 1)
				{
					pickedUpFactor = Mathf.Clamp01(pickedUpFactor + PICK_UP_SPEED * Time.deltaTime);
					if (pickedUpFactor >= 1)
					{
						gameObject.SetActiveRecursively(false);
					}
					else
					{
						trophyModelTransform.Rotate(
							ROTATE_SPEED_PICKED_UP * Time.deltaTime, Space.Self
						);
						
						// Scale runs from the full base scale at factor 0 to 0.3 of it at factor
						// 1; at factor 0.5 it is 0.3 + 0.5 * 0.7 = 0.65 of base.
						trophyModelTransform.localScale =
							modelBaseScale * (PICKED_UP_END_SCALE + (1 - pickedUpFactor) * 0.7f);
						
						// Vector3.Lerp clamps t to 0..1, so the model starts halfway to the
						// frisbee and sits on the frisbee's position from factor 0.5 onward.
						trophyModelTransform.position = Vector3.Lerp(
							modelBasePos, SceneController.instance.GetFrisbee().transformCached.position,
							BASE_POS_LERP + pickedUpFactor
						);
					}
				}
			}
			else
			{
				trophyModelTransform.Rotate(0, 0, ROTATE_SPEED * Time.deltaTime, Space.Self);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Only a collider on the frisbee layer counts, and only while the trophy is locked. After the first
		// hit the state is TrophyBeingPickedUp, so later triggers are ignored.
		if (other.gameObject.layer == Globals.LAYER_FRISBEE
			&& state == State.TrophyLocked)
		{
			Frisbee frisbee = SceneController.instance.GetFrisbee();
			if (frisbee.isFlying)
			{
				// play sound
				if (soundPickedUp != null)
				{
					SceneController.instance.GetFrisbee().audioCached.PlayOneShot(soundPickedUp);
				}
				
				GameController.instance.TrophyPickedUp(trophyId);
				state = State.TrophyBeingPickedUp;
				
				// remove halo
				if (halo != null)
				{
					halo.SetActiveRecursively(false);
				}
			}
		}
	}
	#endregion
	
	#region Private Methods
	void UpdateTrophy()
	{
		TrophyStatus status = PlayerData.instance.trophyStatus[trophyId];
		
		// Because of the state checks, a repeated call with an unchanged status does nothing.
		if (status == TrophyStatus.Locked && state != State.TrophyLocked)
		{
			state = State.TrophyLocked;
			
			// Set up the UI trophy model, if needed
			if (trophyModelTransform == null)
			{
				GameObject trophyModel = TrophyData.CreateIngameTrophy(trophyId);
				trophyModelTransform = trophyModel.transform;
				trophyModelTransform.parent = transform;
				trophyModelTransform.localPosition = Vector3.zero;
				
				// Captured after parenting and zeroing the local position, so this is the marker's
				// world position, which the reset restores.
				modelBasePos = trophyModelTransform.position;
				modelBaseRotation = trophyModelTransform.rotation;
				modelBaseScale = trophyModelTransform.localScale;
			}
			else
			{
				// Restores the pose and the pickup animation from before a pickup, so a level
				// restart shows the model again at full size and a new pickup animates it.
				pickedUpFactor = 0f;
				trophyModelTransform.position = modelBasePos;
				trophyModelTransform.rotation = modelBaseRotation;
				trophyModelTransform.localScale = modelBaseScale;
			}
			
			gameObject.SetActiveRecursively(true);
		}
		else if (status == TrophyStatus.Unlocked && state != State.TrophyUnlocked)
		{
			state = State.TrophyUnlocked;
			gameObject.SetActiveRecursively(false);
		}
	}
	#endregion
}
