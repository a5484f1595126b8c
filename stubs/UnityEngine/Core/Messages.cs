// Stand-in for the Unity engine's script messages: methods found by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// Finds a script's message methods by name (any access level, inherited ones included), calls
	/// them, starts the ones that return IEnumerator as coroutines, and reports what they throw.
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo found;
			if (cache.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						if (m.GetParameters().Length == 0)
							break;
					}
				}
			}
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(MonoBehaviour mb, string name)
		{
			return Find(mb.GetType(), name) != null;
		}

		/// Calls the message if the script has it; false when it has not.
		internal static bool Send(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null)
				return false;
			object result;
			try
			{
				result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException ex)
			{
				Report(ex.InnerException ?? ex);
				return true;
			}
			catch (ArgumentException ex)
			{
				Report(ex);
				return true;
			}
			if (result is IEnumerator routine)
				mb.StartCoroutine(routine);
			return true;
		}

		/// Sends a message to every script on the object.
		internal static void SendToObject(GameObject go, string name, object arg = null)
		{
			Component[] comps = go.components.ToArray();
			for (int i = 0; i < comps.Length; i++)
			{
				if (comps[i] is MonoBehaviour mb && !mb.destroyed)
					Send(mb, name, arg);
			}
		}

		/// As the engine's console shows an uncaught exception; the loop goes on.
		internal static void Report(Exception ex)
		{
			Console.WriteLine("Exception: " + ex);
			Host.Exceptions.Add(ex);
		}
	}
}
