// Stand-in for the Unity engine's 2D colliders and their trigger messages (boxes only, no rotation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// A 2D shape on a GameObject. Each physics step, every two enabled colliders on active objects
	/// whose boxes overlap get OnTriggerEnter2D, then OnTriggerStay2D, then OnTriggerExit2D.
	public class Collider2D : Behaviour
	{
		static readonly List<Collider2D> all = new List<Collider2D>();
		static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

		public Vector2 offset;
		public bool isTrigger;

		internal override void Added()
		{
			all.Add(this);
		}

		/// The world box (min and max corners, 2D); none for a plain Collider2D.
		internal virtual void Box(out Vector2 min, out Vector2 max)
		{
			min = Vector2.one;
			max = Vector2.zero;
		}

		internal bool Contains(Vector2 point)
		{
			Box(out Vector2 min, out Vector2 max);
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
		}

		/// Enabled colliders on active scene objects, in creation order.
		internal static List<Collider2D> LiveColliders()
		{
			return all.FindAll(c => !c.destroyed && c.enabledValue && c.gameObject.activeInHierarchy);
		}

		/// One physics step: the pairs that parted get Exit, then new pairs Enter and old ones Stay
		/// (pairs in creation order of their colliders; a box of zero size touches nothing).
		internal static void Step()
		{
			List<Collider2D> live = LiveColliders();
			int n = live.Count;
			Vector2[] min = new Vector2[n], max = new Vector2[n];
			for (int i = 0; i < n; i++)
				live[i].Box(out min[i], out max[i]);

			List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					if (min[i].x < max[j].x && min[j].x < max[i].x && min[i].y < max[j].y && min[j].y < max[i].y
						&& min[i].x < max[i].x && min[i].y < max[i].y && min[j].x < max[j].x && min[j].y < max[j].y
						&& !ReferenceEquals(live[i].gameObject, live[j].gameObject))
						now.Add((live[i], live[j]));
				}
			}

			HashSet<(Collider2D, Collider2D)> before = new HashSet<(Collider2D, Collider2D)>(touching);
			HashSet<(Collider2D, Collider2D)> after = new HashSet<(Collider2D, Collider2D)>(now);
			List<(Collider2D, Collider2D)> old = touching;
			touching = now;
			foreach ((Collider2D a, Collider2D b) in old)
				if (!after.Contains((a, b)))
					Send(a, b, "OnTriggerExit2D");
			foreach ((Collider2D a, Collider2D b) in now)
				Send(a, b, before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
		}

		/// Each side's scripts receive the other collider (a side that went away gets nothing).
		static void Send(Collider2D a, Collider2D b, string message)
		{
			if (!a.destroyed && a.gameObject.activeInHierarchy)
				Messages.SendToObject(a.gameObject, message, b);
			if (!b.destroyed && b.gameObject.activeInHierarchy)
				Messages.SendToObject(b.gameObject, message, a);
		}

		internal static void Compact()
		{
			all.RemoveAll(c => c.destroyed);
		}

		internal static void Clear()
		{
			all.Clear();
			touching.Clear();
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		/// Centre = position + offset ⊙ lossyScale; size ⊙ |lossyScale|.
		internal override void Box(out Vector2 min, out Vector2 max)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			min = new Vector2(cx - hx, cy - hy);
			max = new Vector2(cx + hx, cy + hy);
		}
	}
}
