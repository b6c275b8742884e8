// Stand-in for the Unity engine (the host, which cannot run here): the frame loop and the static
// services. Host is the stand-in's own API: the program that plays the host's part registers a
// builder for each build index, loads a scene, sets one frame's input and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get { return (float)Host.clock; } }
		public static int frameCount { get { return Host.frame; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Host.tapped;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Carried out at the start of the next frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Host.pendingLevel = index;
		}

		/// <summary>
		/// There is no browser here: the URL is written on standard output.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Host
	{
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static double clock;
		internal static int frame;
		internal static int pendingLevel = -1;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool tapped;

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool quit;

		public static int loadedLevel { get; private set; }

		/// <summary>
		/// Raised with the build index each time a scene has been built.
		/// </summary>
		public static event Action<int> SceneLoaded;

		/// <summary>
		/// The loaded scene's objects, active or not, in the order they were made.
		/// </summary>
		public static GameObject[] Objects { get { return objects.ToArray(); } }

		public static void Register(int index, Action builder)
		{
			builders[index] = builder;
		}

		/// <summary>
		/// Starts a new run: no scene, time 0, no saved preferences, full volume.
		/// </summary>
		public static void Reset()
		{
			Unload();
			clock = 0;
			frame = 0;
			pendingLevel = -1;
			loadedLevel = -1;
			quit = false;
			keys.Clear();
			tapped = false;
			PlayerPrefs.ints.Clear();
			AudioListener.volume = 1f;
		}

		/// <summary>
		/// Destroys every object of the loaded scene, then runs the builder of that index.
		/// </summary>
		public static void Load(int index)
		{
			Unload();
			loadedLevel = index;
			builders[index]();
			if(SceneLoaded != null)
			{
				SceneLoaded(index);
			}
		}

		/// <summary>
		/// Takes an object out of the scene: it becomes an asset, such as a prefab to instantiate.
		/// </summary>
		public static GameObject Asset(GameObject go)
		{
			objects.Remove(go);
			foreach(Transform child in go.transform)
			{
				Asset(child.gameObject);
			}
			return go;
		}

		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		public static void Tap()
		{
			tapped = true;
		}

		/// <summary>
		/// Runs frames for that much game time.
		/// </summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for(int i = 0; i < frames && !quit; i++)
			{
				Step();
			}
		}

		/// <summary>
		/// One frame: a pending load, Awake, Start, Update, coroutines, LateUpdate, due destroys,
		/// end-of-frame coroutines; then time moves on and the frame's input is cleared.
		/// </summary>
		public static void Step()
		{
			if(pendingLevel >= 0)
			{
				int index = pendingLevel;
				pendingLevel = -1;
				Load(index);
			}
			foreach(Behaviour b in Behaviours())
			{
				if(!b.awoken && b.gameObject.activeInHierarchy && !b.destroyed)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach(Behaviour b in Behaviours())
			{
				if(!b.started && Live(b))
				{
					b.started = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if(routine != null)
					{
						StartCoroutine((MonoBehaviour)b, routine);
					}
				}
			}
			Each("Update");
			foreach(Coroutine c in coroutines.ToArray())
			{
				if(c.wait is WaitForEndOfFrame)
				{
					continue;
				}
				if(c.wait is WaitForSeconds ? clock + 1e-6 >= c.due : c.frame < frame)
				{
					Advance(c);
				}
			}
			Each("LateUpdate");
			foreach(KeyValuePair<Object, double> d in destroys.ToArray())
			{
				if(d.Value <= clock + 1e-6)
				{
					destroys.Remove(d);
					CarryOutDestroy(d.Key);
				}
			}
			DropDeadCoroutines();
			foreach(Coroutine c in coroutines.ToArray())
			{
				if(c.wait is WaitForEndOfFrame)
				{
					Advance(c);
				}
			}
			frame++;
			clock = frame / 30.0;
			keys.Clear();
			tapped = false;
		}

		static void Unload()
		{
			foreach(GameObject go in objects)
			{
				go.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> all = new List<Behaviour>();
			foreach(GameObject go in objects)
			{
				foreach(Component c in go.components)
				{
					Behaviour b = c as Behaviour;
					if(b != null)
					{
						all.Add(b);
					}
				}
			}
			return all;
		}

		static bool Live(Behaviour b)
		{
			return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
		}

		static void Each(string name)
		{
			foreach(Behaviour b in Behaviours())
			{
				if(b.started && Live(b))
				{
					Call(b, name);
				}
			}
		}

		static object Call(Behaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name);
			return m == null || m.GetParameters().Length != 0 ? null : Invoke(m, b, null);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if(!methods.TryGetValue(key, out m))
			{
				for(Type t = type; t != null && m == null; t = t.BaseType)
				{
					foreach(MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if(candidate.Name == name)
						{
							m = candidate;
						}
					}
				}
				methods[key] = m;
			}
			return m;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch(TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static void Add(GameObject go)
		{
			objects.Add(go);
		}

		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.active = original.active;
			go.transform.CopyPlace(original.transform, parent);
			foreach(Component c in original.components)
			{
				if(c is Transform)
				{
					continue;
				}
				Component copy = (Component)c.Clone();
				copy.owner = go;
				Behaviour b = copy as Behaviour;
				if(b != null)
				{
					b.awoken = false;
					b.started = false;
				}
				go.components.Add(copy);
			}
			foreach(Transform child in original.transform)
			{
				Copy(child.gameObject, go.transform);
			}
			return go;
		}

		internal static void ScheduleDestroy(Object obj, double due)
		{
			destroys.Add(new KeyValuePair<Object, double>(obj, due));
		}

		static void CarryOutDestroy(Object obj)
		{
			Component c = obj as Component;
			if(c != null)
			{
				c.destroyed = true;
				c.owner.components.Remove(c);
				return;
			}
			GameObject go = (GameObject)obj;
			go.transform.Detach();
			Forget(go);
		}

		static void Forget(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach(Component c in go.components)
			{
				c.destroyed = true;
			}
			foreach(Transform child in go.transform)
			{
				Forget(child.gameObject);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutine(IEnumerator routine)
		{
			coroutines.RemoveAll(c => c.routine == routine);
		}

		/// <summary>
		/// A coroutine ends when its object is deactivated or destroyed.
		/// </summary>
		internal static void DropDeadCoroutines()
		{
			coroutines.RemoveAll(c => c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);
		}

		static void Advance(Coroutine c)
		{
			if(!coroutines.Contains(c))
			{
				return;
			}
			if(!c.routine.MoveNext())
			{
				coroutines.Remove(c);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			WaitForSeconds w = c.wait as WaitForSeconds;
			if(w != null)
			{
				c.due = clock + w.seconds;
			}
		}
	}
}
