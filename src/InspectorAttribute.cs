using System;

/// <summary>
/// Inspector metadata (a description, an option, a value range) for the level editor. It has no
/// effect at run time; the editor that reads it is not part of the game build.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Method)]
public class InspectorAttribute : Attribute
{
	public InspectorAttribute(string description)
	{
	}

	public InspectorAttribute(InspectorOption option)
	{
	}

	public InspectorAttribute(string description, float min, float max)
	{
	}
}
