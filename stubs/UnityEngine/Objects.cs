// Stand-in for the Unity engine (the host, which cannot run here): objects, components, the transform
// hierarchy, SendMessage and coroutines, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class HideInInspector : Attribute
	{
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>
		/// Carried out in the destroy step of the frame in which t seconds have passed.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			Host.ScheduleDestroy(obj, Time.time + t);
		}

		/// <summary>
		/// Copies a GameObject with its children and a copy of each component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The original is cast to GameObject, so passing a component throws
			// InvalidCastException here, while Unity's Instantiate also copies a component
			// together with its object.
			GameObject copy = Host.Copy((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		internal Object Clone()
		{
			return (Object)MemberwiseClone();
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			Host.Add(this);
		}

		public Transform transform { get { return ownTransform; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if(!value)
			{
				Host.DropDeadCoroutines();
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components)
			{
				T found = c as T;
				if(found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(Component c in components)
			{
				if(c is T)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake is not run here, while Unity runs Awake during AddComponent when the object is
			// active.
			T c = new T();
			c.owner = this;
			components.Add(c);
			return c;
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Deliver(methodName, false, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Deliver(methodName, true, value, options);
		}

		/// <summary>
		/// Calls every method of that name, on every component, whose parameters take the value:
		/// none, or one whose type the value fits.
		/// </summary>
		void Deliver(string methodName, bool hasValue, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach(Component c in components.ToArray())
			{
				for(Type t = c.GetType(); t != null; t = t.BaseType)
				{
					foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if(m.Name != methodName)
						{
							continue;
						}
						ParameterInfo[] ps = m.GetParameters();
						if(ps.Length == 0)
						{
							Host.Invoke(m, c, null);
							received = true;
						}
						else if(ps.Length == 1 && hasValue && ps[0].ParameterType.IsInstanceOfType(value))
						{
							Host.Invoke(m, c, new object[] { value });
							received = true;
						}
					}
				}
			}
			if(!received && options == SendMessageOptions.RequireReceiver)
			{
				// A missing receiver throws here, while Unity only logs an error and carries on.
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		/// <summary>
		/// The first active object of the loaded scene with that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Host.Objects)
			{
				if(go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			owner.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so changing it calls no OnEnable or OnDisable, while Unity calls them
		/// when enabled changes.
		/// </summary>
		public bool enabled = true;
		internal bool awoken;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Host.Invoke(Host.Method(GetType(), methodName), this, null));
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine((IEnumerator)Host.Invoke(Host.Method(GetType(), methodName), this, new object[] { value }));
		}

		/// <summary>
		/// Stops the running coroutine that is this very enumerator; a fresh one stops nothing.
		/// </summary>
		public void StopCoroutine(IEnumerator routine)
		{
			Host.StopCoroutine(routine);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal double due;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// Position and rotation are held relative to the parent, so children move and turn with it.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Moves the object in the hierarchy and keeps its place in the world.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Detach();
				parentTransform = value;
				if(value != null)
				{
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		internal void Detach()
		{
			if(parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = null;
		}

		internal void CopyPlace(Transform from, Transform newParent)
		{
			parentTransform = newParent;
			if(newParent != null)
			{
				newParent.children.Add(this);
			}
			localPosition = from.localPosition;
			localRotation = from.localRotation;
		}
	}
}
