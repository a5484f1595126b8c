// Stand-in for the Unity engine's Input (the one pointer) and its mouse messages to colliders.
namespace UnityEngine
{
	public static class Input
	{
		static bool downPending, upPending, held;
		static Vector2 downAt;
		static GameObject target;

		/// The pointer in screen pixels.
		public static Vector3 mousePosition { get; internal set; }

		internal static void Press(Vector2 world)
		{
			Point(world);
			downAt = world;
			downPending = true;
		}

		/// Input.mousePosition follows the world point through the main camera.
		internal static void Point(Vector2 world)
		{
			Camera cam = Camera.main;
			mousePosition = cam != null ? cam.WorldToScreenPoint(world) : (Vector3)world;
		}

		internal static void Release()
		{
			upPending = true;
		}

		/// The frame's pointer messages: a press sends OnMouseDown to the object hit, later frames
		/// OnMouseDrag while held, a release OnMouseUp.
		internal static void Phase()
		{
			if (downPending)
			{
				downPending = false;
				held = true;
				target = Hit(downAt);
				if (target != null)
					Messages.SendToObject(target, "OnMouseDown");
			}
			else if (held && !upPending && Alive(target))
				Messages.SendToObject(target, "OnMouseDrag");
			if (upPending)
			{
				upPending = false;
				held = false;
				if (Alive(target))
					Messages.SendToObject(target, "OnMouseUp");
				target = null;
			}
		}

		static bool Alive(GameObject go)
		{
			return go != null && go.activeInHierarchy;
		}

		/// The topmost object (smallest world z, then the latest made) whose collider holds the
		/// point and that handles mouse messages.
		static GameObject Hit(Vector2 point)
		{
			Collider2D best = null;
			float bestZ = 0;
			foreach (Collider2D c in Collider2D.LiveColliders())
			{
				if (!c.Contains(point) || !HandlesMouse(c.gameObject))
					continue;
				float z = c.transform.position.z;
				if (best == null || z <= bestZ)
				{
					best = c;
					bestZ = z;
				}
			}
			return best != null ? best.gameObject : null;
		}

		static bool HandlesMouse(GameObject go)
		{
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour mb && (Messages.Has(mb, "OnMouseDown") || Messages.Has(mb, "OnMouseDrag") || Messages.Has(mb, "OnMouseUp")))
					return true;
			}
			return false;
		}

		internal static void Clear()
		{
			downPending = upPending = held = false;
			target = null;
			mousePosition = Vector3.zero;
		}
	}
}
