// Stand-in for the Unity engine's Camera: an orthographic view that converts screen and world points.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.objects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					foreach (Component c in go.components)
						if (c is Camera cam && cam.enabledValue && !cam.destroyed)
							return cam;
				}
				return null;
			}
		}

		/// Screen pixels (origin bottom left) to world units; z is the distance from the camera.
		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 cam = transform.position;
			float unitsPerPixel = orthographicSize / (Screen.height / 2f);
			return new Vector3(cam.x + (screen.x - Screen.width / 2f) * unitsPerPixel,
				cam.y + (screen.y - Screen.height / 2f) * unitsPerPixel,
				cam.z + screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 cam = transform.position;
			float pixelsPerUnit = (Screen.height / 2f) / orthographicSize;
			return new Vector3(Screen.width / 2f + (world.x - cam.x) * pixelsPerUnit,
				Screen.height / 2f + (world.y - cam.y) * pixelsPerUnit,
				world.z - cam.z);
		}
	}
}
