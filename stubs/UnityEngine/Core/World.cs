// Stand-in for the Unity engine's object registry and script life cycle (wake, enable, disable, destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// The one world every object lives in: the objects in creation order, the scripts in the order
	/// they woke, and the destroys waiting for the end of the frame.
	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> woken = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		internal static int building;
		internal static int nextId;

		/// Runs code that builds objects; their Awake / OnEnable wait until it returns and then run
		/// in creation order.
		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			catch (Exception ex) { Messages.Report(ex); }
			finally { building--; }
			if (building == 0)
				for (int i = 0; i < objects.Count; i++)
					SyncOne(objects[i]);
		}

		/// After an object's active state may have changed: the messages for it and its children.
		internal static void Sync(GameObject go)
		{
			if (building > 0 || go.destroyed)
				return;
			SyncOne(go);
			foreach (Transform child in go.transform.children.ToArray())
				Sync(child.gameObject);
		}

		internal static void SyncOne(GameObject go)
		{
			bool now = go.activeInHierarchy;
			bool changed = now != go.live;
			go.live = now;
			if (!now && !changed)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (go.live != now)
					return; // a message changed the state again, and that change sent its own messages
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (now)
						Wake(mb);
					else
						Sleep(mb, true);
				}
			}
		}

		/// Awake the first time, then OnEnable when enabled; OnEnable only once until the next sleep.
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				woken.Add(mb);
				Messages.Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && mb.gameObject.live && !mb.destroyed)
			{
				mb.enableSent = true;
				Messages.Send(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.enableSent)
				Sleep(mb, false); // switched off while a builder ran
		}

		/// OnDisable if OnEnable was sent; a deactivated object also loses its coroutines.
		internal static void Sleep(MonoBehaviour mb, bool deactivated)
		{
			if (deactivated)
				Coroutine.StopAll(mb);
			if (mb.enableSent)
			{
				mb.enableSent = false;
				Messages.Send(mb, "OnDisable");
			}
		}

		internal static void MarkForDestroy(Object obj)
		{
			if (pendingDestroy.Contains(obj))
				return;
			pendingDestroy.Add(obj);
			if (obj is GameObject go)
				go.pendingDestroy = true;
		}

		/// The end-of-frame destroys (OnDisable first for live scripts).
		internal static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in list)
					DestroyNow(obj, true);
			}
		}

		/// Destroys at once, with the children; stops the scripts' coroutines and invokes.
		internal static void DestroyNow(Object obj, bool messages)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (obj.destroyed || obj is Transform || go == null)
				return;
			Component[] comps = obj is Component one ? new[] { one } : go.components.ToArray();
			if (messages && go.live)
				foreach (Component c in comps)
					if (c is MonoBehaviour mb && !mb.destroyed)
						Sleep(mb, true);
			if (obj.destroyed)
				return; // destroyed by its own OnDisable
			if (ReferenceEquals(obj, go))
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject, messages);
				go.destroyed = true;
				go.live = false;
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
			}
			else
				go.components.Remove((Component)obj);
			foreach (Component c in comps)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb)
				{
					Coroutine.StopAll(mb);
					mb.CancelInvoke();
					mb.enableSent = false;
				}
			}
		}

		/// Drops destroyed entries from the lists.
		internal static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			woken.RemoveAll(m => m.destroyed);
			Collider2D.Compact();
			Coroutine.Compact();
		}

		/// Everything goes at once, with no messages.
		internal static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentT == null)
					DestroyNow(go, false);
			objects.Clear();
			woken.Clear();
			pendingDestroy.Clear();
			building = 0;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enableSent && mb.gameObject.live && !mb.gameObject.pendingDestroy;
		}

		/// Start once for scripts that have not started (in wake order), then Update.
		internal static void StartAndUpdate()
		{
			MonoBehaviour[] list = woken.ToArray();
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Messages.Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in list)
				if (mb.started && Runs(mb))
					Messages.Send(mb, "Update");
		}

		internal static void LateUpdate()
		{
			foreach (MonoBehaviour mb in woken.ToArray())
				if (mb.started && Runs(mb))
					Messages.Send(mb, "LateUpdate");
		}
	}
}
