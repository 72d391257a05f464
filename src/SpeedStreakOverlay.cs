using UnityEngine;

/// <summary>
/// The full-screen speed streaks. While on, they grow with the disc's speed; forceSpeedFactor
/// (1 in a speed zone) raises them to at least that strength. They fade towards the target
/// strength rather than jumping.
/// </summary>
public class SpeedStreakOverlay : MonoBehaviour
{
	private const float SPEED_FOR_NO_STREAKS = 10f;
	private const float SPEED_FOR_FULL_STREAKS = 30f;
	private const float FADE_PER_SECOND = 2f;

	#region Fields

	private bool _on;
	private float _forceSpeedFactor;
	private float _strength;

	#endregion

	#region Properties

	public bool on {
		get { return _on; }
		set { _on = value; }
	}

	public float forceSpeedFactor {
		get { return _forceSpeedFactor; }
		set { _forceSpeedFactor = value; }
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Hides the streaks at once.
	/// </summary>
	public void Reset()
	{
		_strength = 0f;
		ApplyStrength();
	}

	#endregion

	#region Events

	private void Update()
	{
		float target = 0f;
		if(_on) {
			target = Mathf.InverseLerp(SPEED_FOR_NO_STREAKS, SPEED_FOR_FULL_STREAKS, SceneController.instance.GetFrisbee().currentSpeed);
			if(_forceSpeedFactor > target) {
				target = _forceSpeedFactor;
			}
		}
		_strength = Mathf.MoveTowards(_strength, target, FADE_PER_SECOND * Time.deltaTime);
		ApplyStrength();
	}

	#endregion

	#region Private methods

	/// <summary>
	/// The strength is the alpha of the overlay's material.
	/// </summary>
	private void ApplyStrength()
	{
		renderer.material.color = new Color(1f, 1f, 1f, _strength);
	}

	#endregion
}
