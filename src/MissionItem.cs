using UnityEngine;
using System.Collections;

/// <summary>
/// One mission row: the objective, the progress and a tick when the mission is complete. An empty
/// slot (null) shows nothing.
/// </summary>
public class MissionItem : MonoBehaviour
{
	#region INSPECTOR FIELDS
	public UILabel objectiveLabel;
	public UILabel progressLabel;
	public GameObject tick;
	#endregion // INSPECTOR FIELDS

	// The tick's full size, taken once: a tick animation cut short (the screen left mid-way) must
	// not shrink the next one.
	private Vector3 _tickScale;

	void Awake()
	{
		_tickScale = tick.transform.localScale;
	}

	public void SetToMission(Mission mission)
	{
		if (mission == null)
		{
			objectiveLabel.text = string.Empty;
			progressLabel.text = string.Empty;
			NGUITools.SetActive(tick, false);
			return;
		}

		objectiveLabel.text = mission.objectiveText;
		progressLabel.text = mission.progressText;
		NGUITools.SetActive(tick, mission.complete);
	}

	/// <summary>
	/// Shows the tick and grows it from nothing to its size at speed per second (4 takes 0.25 s).
	/// </summary>
	public IEnumerator AnimateTickCoroutine(float speed)
	{
		Transform tickTransform = tick.transform;
		NGUITools.SetActive(tick, true);

		float factor = 0;
		while (factor < 1)
		{
			factor = Mathf.Clamp01(factor + speed * Time.deltaTime);
			tickTransform.localScale = _tickScale * factor;
			yield return null;
		}
	}
}
