// Stand-in for the Unity engine's Instantiate: copies a GameObject hierarchy and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// Copies as the engine serializes: the GameObjects (name, tag, active state), the Transforms'
	/// local values, and each component's public and [SerializeField] fields. References into the
	/// copied hierarchy point at the copies; arrays and lists are new; [Serializable] plain objects
	/// are copied; other fields start as the new component's constructor made them.
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			if (source == null)
				throw new ArgumentException("Only GameObjects and components can be instantiated here.");

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			World.building++;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				if (parent != null && !parent.destroyed)
					copy.transform.SetParent(parent, false);
				else if (placed)
				{
					copy.transform.localPosition = position;
					copy.transform.rotation = rotation;
				}
				else
					copy.transform.localPosition = source.transform.position;
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component from && !(from is Transform))
						CopyFields(from, (Component)pair.Value, map);
				}
			}
			finally
			{
				World.building--;
			}
			World.Sync(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.activeSelfValue = source.activeSelfValue;
			Transform from = source.transform, to = copy.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.rotation = from.rotation;
			foreach (Component comp in source.components)
			{
				if (comp is Transform)
					continue;
				Component made = copy.AddRaw(comp.GetType());
				if (comp is Behaviour b)
					((Behaviour)made).enabledValue = b.enabledValue;
				map[comp] = made;
			}
			foreach (Transform child in from.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentT = to;
				to.children.Add(childCopy.transform);
			}
			return copy;
		}

		/// The fields the engine would serialize, from the component's type up to (not into) the
		/// engine's base classes. Stand-in types (those in a namespace) keep all their state in
		/// fields, as the engine keeps a native component's state.
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found))
				return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				bool standIn = !string.IsNullOrEmpty(t.Namespace) || t.IsValueType;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || (f.IsInitOnly && !t.IsValueType) || !Copyable(f.FieldType))
						continue;
					if (f.IsPublic || standIn || f.IsDefined(typeof(SerializeField), true))
						list.Add(f);
				}
			}
			found = list.ToArray();
			fieldCache[type] = found;
			return found;
		}

		/// Whether the engine serializes a field of this declared type.
		static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Copyable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// Copies the serialized fields of a component, or of a plain object or struct, into another.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object obj)
			{
				Object copy;
				return map.TryGetValue(obj, out copy) ? copy : obj;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || depth > 10)
				return value;
			if (value is Array array)
			{
				Array made = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					made.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return made;
			}
			if (value is IList list && type.IsGenericType)
			{
				IList made = (IList)Activator.CreateInstance(type);
				foreach (object element in list)
					made.Add(CopyValue(element, map, depth + 1));
				return made;
			}
			// A struct arrives boxed as its own copy; a plain class gets a new instance.
			object target = type.IsValueType ? value
				: type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, target, map, depth + 1);
			return target;
		}
	}
}
