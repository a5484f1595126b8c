// Stand-in for the Unity engine's Component and Behaviour: a part of a GameObject, and one that can be switched off.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform { get { return owner.transform; } }

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		/// Called once the component sits on its GameObject.
		internal virtual void Added() { }

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledValue = true;

		/// Scripts get OnEnable / OnDisable when this changes on an active object.
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue)
					return;
				enabledValue = value;
				if (this is MonoBehaviour mb && World.building == 0 && !destroyed && gameObject.live)
				{
					if (value)
						World.Wake(mb);
					else
						World.Sleep(mb, false);
				}
			}
		}
	}
}
