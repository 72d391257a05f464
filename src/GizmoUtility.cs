using UnityEngine;

/// <summary>
/// Editor gizmo drawing helpers, drawn in the current Gizmos.color.
/// </summary>
public static class GizmoUtility
{
	private const float ARROW_HEAD_LENGTH_FACTOR = 0.2f;
	private const float ARROW_HEAD_ANGLE = 20f;

	/// <summary>
	/// Draws a line from 'from' to 'to' with a two-stroke head at 'to'. The head is a fifth of the
	/// arrow's length, each stroke turned 20 degrees off the shaft.
	/// </summary>
	public static void DrawGizmoArrow(Vector3 from, Vector3 to)
	{
		Vector3 shaft = to - from;
		Gizmos.DrawLine(from, to);
		Quaternion look = Quaternion.LookRotation(shaft);
		float headLength = shaft.magnitude * ARROW_HEAD_LENGTH_FACTOR;
		Vector3 headRight = look * Quaternion.Euler(0f, 180f + ARROW_HEAD_ANGLE, 0f) * Vector3.forward;
		Vector3 headLeft = look * Quaternion.Euler(0f, 180f - ARROW_HEAD_ANGLE, 0f) * Vector3.forward;
		Gizmos.DrawLine(to, to + headRight * headLength);
		Gizmos.DrawLine(to, to + headLeft * headLength);
	}
}
