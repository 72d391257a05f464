// Stand-in for UnityEngine's script attributes: SerializeField, HideInInspector, RequireComponent and ExecuteInEditMode.
using System;

namespace UnityEngine
{
	/// <summary>Makes a private field an inspector field (see GameObject: inspector references are filled with placeholders).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>AddComponent adds the required component first when the object has none.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		private Type _requiredComponent;

		public RequireComponent(Type requiredComponent)
		{
			_requiredComponent = requiredComponent;
		}

		internal Type requiredComponent
		{
			get { return _requiredComponent; }
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
