// Stand-in for Unity's player loop: the scene's root objects, Awake, Start, Update and LateUpdate,
// coroutines with WaitForSeconds, and scene loading, all on a simulated clock. The start and the
// tests drive it frame by frame with Step(); nothing sleeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float frameTime = 0.05f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static string pendingScene;

		/// <summary>Seconds of simulated time since the run began.</summary>
		public static double time { get; private set; }

		public static int pendingCoroutines { get { return coroutines.Count; } }

		internal static void RequestScene(string name)
		{
			if (!sceneBuilders.ContainsKey(name))
			{
				throw new ArgumentException("No scene registered as " + name);
			}
			pendingScene = name;
		}

		/// <summary>
		/// One frame: a requested scene replaces the current one, then Start for behaviours that have
		/// not started, Update, the coroutines whose wait is over, and LateUpdate.
		/// </summary>
		public static void Step()
		{
			time += frameTime;
			Input.BeginFrame();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				roots.Clear();
				coroutines.Clear();
				Application.loadedLevelName = scene;
				sceneBuilders[scene]();
			}
			List<MonoBehaviour> behaviours = ActiveBehaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && Runs(b))
				{
					Call(b, "Update");
				}
			}
			foreach (Coroutine c in new List<Coroutine>(coroutines))
			{
				if (!c.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(c);
				}
				else if (c.wake <= time + 1e-6)
				{
					Advance(c);
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && Runs(b))
				{
					Call(b, "LateUpdate");
				}
			}
			Input.EndFrame();
		}

		private static bool Runs(MonoBehaviour b)
		{
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject root in new List<GameObject>(roots))
			{
				Collect(root, list);
			}
			return list;
		}

		private static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			if (!go.activeSelf)
			{
				return;
			}
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour b)
				{
					list.Add(b);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, list);
			}
		}

		/// <summary>Calls Awake on each behaviour of an active object, and of its children, once.</summary>
		internal static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in new List<Component>(go.components))
			{
				if (c is MonoBehaviour b && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (Transform child in new List<Transform>(go.transform.children))
			{
				Awaken(child.gameObject);
			}
		}

		private static void Call(MonoBehaviour b, string name)
		{
			MethodInfo method = FindMethod(b.GetType(), name);
			if (method != null && method.GetParameters().Length == 0)
			{
				try
				{
					method.Invoke(b, null);
				}
				catch (TargetInvocationException e)
				{
					// As in the engine, an exception in a script is logged and the frame goes on.
					Debug.LogError(e.InnerException);
				}
			}
		}

		/// <summary>The most derived instance method of that name, private ones included.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			Advance(c);
			if (!c.done)
			{
				coroutines.Add(c);
			}
			return c;
		}

		private static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.wake = time + (wait != null ? wait.seconds : 0f);
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal double wake;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
