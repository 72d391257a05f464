// Stand-in for UnityEngine's Object: the base of objects and assets; a destroyed object compares equal to null; Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		#region Fields
		private string _name = "";
		internal bool _destroyed;
		// Set while OnDisable/OnDestroy run, so that a Destroy from inside them does nothing twice.
		internal bool _dying;
		#endregion

		#region Properties
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}
		#endregion

		#region Null semantics
		private static bool IsGone(Object obj)
		{
			return (object)obj == null || obj._destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xGone = IsGone(x);
			bool yGone = IsGone(y);
			if (xGone || yGone)
			{
				return xGone && yGone;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsGone(exists);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
		#endregion

		#region Destroy
		/// <summary>The object is gone at once: OnDisable and OnDestroy run, a GameObject takes its children along, a component leaves its GameObject.</summary>
		public static void Destroy(Object obj)
		{
			if (IsGone(obj) || obj._dying)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.DestroyNow();
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + component.name + "'. Destroy the GameObject instead.");
					return;
				}
				component.gameObject.RemoveComponent(component);
				return;
			}
			obj._destroyed = true;
		}

		public static void DestroyImmediate(Object obj)
		{
			Destroy(obj);
		}

		/// <summary>Keeps the object's root through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go._keepOnLoad = true;
			}
		}
		#endregion

		#region Instantiate
		private static readonly Dictionary<Type, FieldInfo[]> _copiedFields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>
		/// A copy of a GameObject with its hierarchy and components (named "name(Clone)", in the scene, active as the original;
		/// references into the copied hierarchy point at the copies), or of a component's GameObject (answering the matching
		/// component), or a plain copy of an asset.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (IsGone(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null)
			{
				Object asset = (Object)original.MemberwiseClone();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject copy = CopyTree(go != null ? go : component.gameObject, null, map, sources);
			copy.name += "(Clone)";
			List<Component> copies = new List<Component>();
			foreach (Component source in sources)
			{
				Component made = (Component)map[source];
				CopyFields(source, made, map);
				made.OnCloned();
				copies.Add(made);
				EngineHost._components.Add(made);
			}
			foreach (Component made in copies)
			{
				EngineHost.Awaken(made);
			}
			return go != null ? copy : map[component];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(source.name, true, source._placeholder);
			copy._activeSelf = source._activeSelf;
			copy.layer = source.layer;
			copy._fillAbove = source._fillAbove;
			Transform from = source.transform;
			Transform to = copy.transform;
			to._localPosition = from._localPosition;
			to._localRotation = from._localRotation;
			to._localScale = from._localScale;
			if ((object)parent != null)
			{
				to.Reparent(parent);
			}
			map[source] = copy;
			map[from] = to;
			foreach (Component component in source._components)
			{
				if (component is Transform || component._destroyed)
				{
					continue;
				}
				Component made = (Component)RuntimeHelpers.GetUninitializedObject(component.GetType());
				made._gameObject = copy;
				copy._components.Add(made);
				map[component] = made;
				sources.Add(component);
			}
			foreach (Transform child in from._children)
			{
				if (!child._destroyed)
				{
					CopyTree(child.gameObject, to, map, sources);
				}
			}
			return copy;
		}

		/// <summary>Copies the fields a component type declares below Component itself (Component's own bookkeeping starts fresh).</summary>
		private static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
		{
			FieldInfo[] fields;
			Type type = source.GetType();
			if (!_copiedFields.TryGetValue(type, out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				{
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				}
				fields = list.ToArray();
				_copiedFields[type] = fields;
			}
			foreach (FieldInfo field in fields)
			{
				field.SetValue(copy, CopyValue(field.GetValue(source), map));
			}
		}

		/// <summary>Objects map to their copies; arrays, lists and the game's serializable classes are copied, the rest is shared.</summary>
		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
			{
				return null;
			}
			Object obj = value as Object;
			if ((object)obj != null)
			{
				Object copy;
				return map.TryGetValue(obj, out copy) ? copy : obj;
			}
			Type type = value.GetType();
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Array array = (Array)((Array)value).Clone();
				if (!type.GetElementType().IsPrimitive)
				{
					for (int i = 0; i < array.Length; i++)
					{
						array.SetValue(CopyValue(array.GetValue(i), map), i);
					}
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map));
				}
				return list;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.") && !(value is Delegate))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(copy, CopyValue(field.GetValue(value), map));
					}
				}
				return copy;
			}
			return value;
		}
		#endregion
	}
}
