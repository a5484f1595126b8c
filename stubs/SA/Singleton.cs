// Stand-in for the mobile plug-in suite's singleton base (SA.Common.Pattern.Singleton<T>): plain; the
// one T is found in the scene or made on a new GameObject kept across scenes.
using UnityEngine;

namespace SA.Common.Pattern {

	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

		private static T instance;

		static Singleton() {
			// Host.Reset destroys every object; forget the one we held so the next run starts fresh.
			Host.Resetting += () => instance = null;
		}

		public static T Instance {
			get {
				// A destroyed instance compares equal to null, so it is looked up or made again.
				if (instance == null) {
					instance = Host.Find<T>();
					if (instance == null) {
						GameObject holder = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(holder);
						instance = holder.AddComponent<T>();
					}
				}
				return instance;
			}
		}
	}
}
