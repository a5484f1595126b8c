// Stand-in for the Unity engine's Object: names, Instantiate, deferred Destroy, and "destroyed is null".
using System;

namespace UnityEngine
{
	/// <summary>
	/// Two distinct destroyed objects compare equal here, unlike Unity, which gives true for two
	/// live references only when their instance ids match, so it calls them different.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal readonly int id = ++World.nextId;
		[NonSerialized] string objectName = "";

		public string name
		{
			get { return this is Component c ? (ReferenceEquals(c.gameObject, null) ? "" : c.gameObject.name) : objectName; }
			set
			{
				if (this is Component c)
				{
					if (!ReferenceEquals(c.gameObject, null))
						c.gameObject.name = value;
				}
				else
					objectName = value;
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Cloner.Instantiate(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
		}

		/// Done at the end of the frame, with the children; a null or destroyed object is ignored.
		public static void Destroy(Object obj)
		{
			if (obj != null)
				World.MarkForDestroy(obj);
		}

		/// Keeps a root object (and its children) through scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			if (target == null)
				return;
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go == null)
				return;
			if (go.transform.parentT != null)
			{
				Debug.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.kept = true;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
