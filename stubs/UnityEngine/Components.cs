// Stand-in for the Unity engine (the host, which cannot run here): plain components, blank assets and
// a plain physics of spheres.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A named blank clip.
	/// </summary>
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// A named blank sprite.
	/// </summary>
	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// Plays nothing aloud; it keeps the names of what it played.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public readonly List<string> played = new List<string>();
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
			Played(clip);
		}

		public void Pause()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Played(oneShot);
		}

		void Played(AudioClip c)
		{
			if(c != null)
			{
				played.Add(c.name);
			}
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Every parameter set so far, by name.
		/// </summary>
		public readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public void SetFloat(string name, float value)
		{
			values[name] = value;
		}

		public void SetBool(string name, bool value)
		{
			values[name] = value;
		}

		public float GetFloat(string name)
		{
			object v;
			return values.TryGetValue(name, out v) ? (float)v : 0f;
		}

		public bool GetBool(string name)
		{
			object v;
			return values.TryGetValue(name, out v) && (bool)v;
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// The name of the clip playing.
		/// </summary>
		public string playing;

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}

		public void CrossFade(string animation)
		{
			playing = animation;
		}
	}

	/// <summary>
	/// No navigation mesh: while enabled it moves its object straight toward the destination.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 destination;
		bool hasDestination;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasDestination = true;
			return true;
		}

		void Update()
		{
			if(!hasDestination)
			{
				return;
			}
			Vector3 way = destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
		}
	}

	public class CharacterController : Component
	{
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;

		/// <summary>
		/// A push of one physics step (0.02 s) in the default force mode.
		/// </summary>
		public void AddForce(Vector3 force)
		{
			velocity = velocity + force / mass * 0.02f;
		}
	}

	public class Renderer : Component
	{
	}

	/// <summary>
	/// Every collider is a sphere of its radius around its transform's position.
	/// </summary>
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>
		/// The enabled camera on the active object tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Host.Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if(c != null && c.enabled && go.CompareTag("MainCamera") && go.activeInHierarchy)
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The ray from the camera through that screen point; the centre looks along forward.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 point)
		{
			float half = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
			float dx = (point.x / Screen.width * 2f - 1f) * half * Screen.width / Screen.height;
			float dy = (point.y / Screen.height * 2f - 1f) * half;
			Quaternion r = transform.rotation;
			return new Ray(transform.position, r * Vector3.forward + r * Vector3.right * dx + r * Vector3.up * dy);
		}
	}

	public static class Physics
	{
		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach(GameObject go in Host.Objects)
			{
				Collider c = go.GetComponent<Collider>();
				if(c != null && c.enabled && go.activeInHierarchy)
				{
					all.Add(c);
				}
			}
			return all;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> hit = new List<Collider>();
			foreach(Collider c in Colliders())
			{
				if(Vector3.Distance(c.transform.position, position) <= radius + c.radius)
				{
					hit.Add(c);
				}
			}
			return hit.ToArray();
		}

		/// <summary>
		/// The nearest collider that the ray enters within maxDistance, on a layer in layerMask.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach(Collider c in Colliders())
			{
				if((layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Vector3 oc = ray.origin - c.transform.position;
				float b = Vector3.Dot(oc, ray.direction);
				float inside = Vector3.Dot(oc, oc) - c.radius * c.radius;
				float disc = b * b - inside;
				if(inside <= 0f || disc < 0f)
				{
					continue;
				}
				float t = -b - (float)System.Math.Sqrt(disc);
				if(t >= 0f && t <= nearest)
				{
					nearest = t;
					hitInfo.point = ray.GetPoint(t);
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
