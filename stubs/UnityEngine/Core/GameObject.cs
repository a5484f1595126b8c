// Stand-in for the Unity engine's GameObject (plain; no rendering): active state, tag, components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool live;          // the active state its scripts were last told about
		internal bool kept;          // DontDestroyOnLoad
		internal bool prefab;        // root of a prefab: kept out of the running scene
		internal bool pendingDestroy;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			World.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return activeSelfValue; } }

		/// Active itself and all its parents, in the running scene (a prefab never is).
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfValue)
					return false;
				Transform p = transform.parentT;
				return p == null ? !prefab : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || value == activeSelfValue)
				return;
			activeSelfValue = value;
			World.Sync(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// Adds the component and those its [RequireComponent] attributes ask for; on an active
		/// scene object it wakes at once (or once the running scene builder returns).
		public Component AddComponent(Type type)
		{
			if (destroyed)
				return null;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && GetComponent(needed) == null && !needed.IsAbstract)
						AddComponent(needed);
			}
			Component c = AddRaw(type);
			if (World.building == 0)
				World.SyncOne(this);
			return c;
		}

		/// Adds without requirements and without waking (for copies and the engine itself).
		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			c.Added();
			return c;
		}

		internal Component GetComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
				if (type.IsInstanceOfType(components[i]))
					return components[i];
			return null;
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < components.Count; i++)
				if (components[i] is T t)
					return t;
			return default(T);
		}

		/// Self first, then the children depth-first in order; inactive objects are skipped.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeSelfValue)
				return;
			for (int i = 0; i < go.components.Count; i++)
				if (go.components[i] is T t)
					found.Add(t);
			for (int i = 0; i < go.transform.children.Count; i++)
				Collect(go.transform.children[i].gameObject, includeInactive, found);
		}
	}
}
