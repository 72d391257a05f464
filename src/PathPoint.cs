/*
 * Serializable control point of a path that holds a local position, two handle offsets relative to
 * it and an up vector, all exposed read-only. New points get handles one unit forward and one unit
 * back along local Z and an up of Vector3.up. The handle positions add each offset to the point's
 * position.
 */
using UnityEngine;
using System;

[Serializable]
public class PathPoint
{
	[SerializeField]
	private Vector3 localPosition;

	[SerializeField]
	private Vector3 handleForwardOffset;

	[SerializeField]
	private Vector3 handleBackwardOffset;

	[SerializeField]
	private Vector3 _localUp;
	
	public PathPoint(Vector3 localPos)
	{
		localPosition = localPos;
		handleForwardOffset = Vector3.forward;
		handleBackwardOffset = -Vector3.forward;
		_localUp = Vector3.up;
	}

	public Vector3 GetLocalPosition()
	{
		return localPosition;
	}
	
	public Vector3 GetHandleForwardOffset()
	{
		return handleForwardOffset;
	}

	public Vector3 GetHandleBackwardOffset()
	{
		return handleBackwardOffset;
	}

	public Vector3 localUp
	{
		get
		{
			return _localUp;
		}
	}

	public Vector3 handleForwardLocalPosition
	{
		get
		{
			return localPosition + handleForwardOffset;
		}
	}
	
	public Vector3 handleBackwardLocalPosition
	{
		get
		{
			return localPosition + handleBackwardOffset;
		}
	}
}
