using UnityEngine;

/// <summary>
/// Spins its object about its own axes while enabled (fan blades and the like).
/// </summary>
public class Rotater : MonoBehaviour
{
	/// <summary>
	/// Degrees per second about the local x, y and z axes.
	/// </summary>
	public Vector3 degreesPerSecond = new Vector3(0f, 0f, 360f);

	private void Update()
	{
		transform.Rotate(degreesPerSecond * Time.deltaTime, Space.Self);
	}
}
