// Stand-in for the Unity engine, the host: not the engine, only the members that the game's scripts, the
// example and the tests call, and the engine's own part (Awake, Start, Update, coroutines, Destroy) in Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		/// <summary>
		/// Unity also overloads ==, so a destroyed object equals null there. In this stub, only the
		/// bool conversion sees destruction.
		/// </summary>
		public static implicit operator bool (Object o) => o != null && !o.destroyed;
		internal virtual Object Copy () => (Object)MemberwiseClone ();

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject g = Engine.Clone (original, null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			Engine.Wake (g);
			return g;
		}
		public static void Destroy (Object obj, float t = 0) => Engine.pending.Add ((obj, Engine.time + t));
		public static T[] FindObjectsOfType<T> () where T : Object =>
			Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.comps).OfType<T> ().ToArray ();
		public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T> ().FirstOrDefault ();
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component> ();
		internal bool prefab;
		public bool activeSelf = true;
		public GameObject (string name = "GameObject")
		{
			this.name = name;
			comps.Add (new Transform { gameObject = this });
			Engine.objects.Add (this);
		}
		public Transform transform => GetComponent<Transform> ();
		public bool activeInHierarchy => activeSelf && !prefab && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value)
		{
			activeSelf = value;
			Engine.Wake (this);
		}
		public T GetComponent<T> () where T : Component => comps.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () where T : Component =>
			GetComponent<T> () ?? Engine.Children (this).Select (c => c.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			comps.Add (c);
			Engine.Wake (this);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () where T : Component => gameObject.GetComponentInChildren<T> ();
		public T GetComponentInParent<T> () where T : Component
		{
			T c = null;
			for (Transform t = transform; t && !c; t = t.parent)
				c = t.GetComponent<T> ();
			return c;
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// This is a plain field, so moving a parent doesn't move its children here. In Unity, a
		/// child's position follows its parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<IEnumerator> routines = new List<IEnumerator> ();
		internal override Object Copy ()
		{
			MonoBehaviour m = (MonoBehaviour)base.Copy ();
			m.awoken = m.started = false;
			m.routines = new List<IEnumerator> ();
			return m;
		}
		public static void print (object message) => Debug.Log (message);
		public void StartCoroutine (IEnumerator routine)
		{
			routines.Add (routine);
			Step (routine);
		}
		/// <summary>
		/// The value the routine yields is ignored, so every yield waits exactly one frame. Unity
		/// honours yield instructions such as WaitForSeconds.
		/// </summary>
		internal void Step (IEnumerator routine)
		{
			bool more = false;
			try {
				more = routine.MoveNext ();
			} catch (Exception e) {
				Debug.Log (e);
			}
			if (!more)
				routines.Remove (routine);
		}
		public void StopCoroutine (IEnumerator routine) => routines.Remove (routine);
		public void StopAllCoroutines () => routines.Clear ();
	}

	public class Animator : Behaviour
	{
		Dictionary<string, float> parameters = new Dictionary<string, float> ();
		internal override Object Copy ()
		{
			Animator a = (Animator)base.Copy ();
			a.parameters = new Dictionary<string, float> (parameters);
			return a;
		}
		/// <summary>
		/// Any name is accepted and stored, while Unity warns and ignores a parameter its
		/// controller lacks. A trigger here stays set until ResetTrigger, as nothing consumes it.
		/// </summary>
		public void SetFloat (string name, float value) => parameters [name] = value;
		public float GetFloat (string name) => parameters.TryGetValue (name, out float v) ? v : 0;
		public void SetBool (string name, bool value) => SetFloat (name, value ? 1 : 0);
		public bool GetBool (string name) => GetFloat (name) != 0;
		public void SetTrigger (string name) => SetBool (name, true);
		public void ResetTrigger (string name) => SetBool (name, false);
		public void Rebind () => parameters.Clear ();
	}

	public class SphereCollider : Behaviour { }
	public class Camera : Behaviour { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { eulerAngles = new Vector3 (x, y, z) };
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do
					v = new Vector3 (F (), F (), F ());
				while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
				return v;
			}
		}
		static float F () => (float)random.NextDouble () * 2 - 1;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept in memory for the process only, while Unity saves them to disk.
		/// </summary>
		static Dictionary<string, string> values = new Dictionary<string, string> ();
		public static string GetString (string key) => values.TryGetValue (key, out string v) ? v : "";
		public static void SetString (string key, string value) => values [key] = value;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	/// <summary>The host's part: loads a scene built in code and plays its frames.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<(Object obj, double at)> pending = new List<(Object, double)> ();
		internal static double time;
		static bool loading;

		/// <summary>Drops the old scene, runs build (no Awake while it runs), then wakes what is active.</summary>
		public static void LoadScene (Action build)
		{
			objects.ToList ().ForEach (Kill);
			pending.Clear ();
			loading = true;
			build ();
			loading = false;
			objects.Where (g => !g.transform.parent).ToList ().ForEach (Wake);
		}

		/// <summary>Keeps the object out of the running scene until it is instantiated.</summary>
		public static GameObject Prefab (GameObject g)
		{
			g.prefab = true;
			return g;
		}

		/// <summary>Plays one frame of 0.02 seconds: Start, Update, the coroutines' next steps, then due Destroys.</summary>
		public static void Frame ()
		{
			List<MonoBehaviour> live = FindBehaviours ();
			var steps = live.SelectMany (b => b.routines.Select (r => (b, r))).ToList ();
			foreach (MonoBehaviour b in live.Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			FindBehaviours ().Intersect (live).ToList ().ForEach (b => Call (b, "Update"));
			foreach (var (b, r) in steps)
				if (b && b.gameObject.activeInHierarchy && b.routines.Contains (r))
					b.Step (r);
			time += 0.02;
			foreach (var p in pending.Where (p => p.at <= time + 1e-9).ToList ()) {
				pending.Remove (p);
				Kill (p.obj);
			}
		}

		static List<MonoBehaviour> FindBehaviours () => Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled).ToList ();

		static void Call (MonoBehaviour b, string message)
		{
			try {
				b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (b, null);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}

		internal static IEnumerable<GameObject> Children (GameObject g) => objects.Where (c => c.transform.parent == g.transform).ToList ();

		internal static void Wake (GameObject g)
		{
			if (loading || !g.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour> ().Where (b => !b.awoken).ToList ()) {
				b.awoken = true;
				Call (b, "Awake");
			}
			foreach (GameObject c in Children (g))
				Wake (c);
		}

		internal static GameObject Clone (GameObject original, Transform parent)
		{
			GameObject g = (GameObject)original.Copy ();
			g.prefab = false;
			g.comps = original.comps.Select (c => (Component)c.Copy ()).ToList ();
			g.comps.ForEach (c => c.gameObject = g);
			g.transform.parent = parent;
			objects.Add (g);
			foreach (GameObject c in Children (original))
				Clone (c, g.transform);
			return g;
		}

		static void Kill (Object o)
		{
			o.destroyed = true;
			if (o is Component c)
				c.gameObject.comps.Remove (c);
			if (o is GameObject g) {
				objects.Remove (g);
				g.comps.ForEach (k => k.destroyed = true);
				foreach (GameObject k in Children (g))
					Kill (k);
			}
		}
	}
}

namespace UnityEngine.AI
{
	/// <summary>Flat ground at height 0 on which every point is reachable.</summary>
	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool SamplePosition (Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// Always succeeds and drops y to 0, ignoring maxDistance and areaMask. Unity fails
			// where no navmesh lies within range.
			hit = new NavMeshHit { position = new Vector3 (sourcePosition.x, 0, sourcePosition.z) };
			return true;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public class NavMeshPath
	{
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
	}

	public class NavMeshAgent : Behaviour
	{
		public bool isStopped;
		/// <summary>
		/// Always reports a complete path, whatever the target. Unity reports partial or invalid
		/// paths for targets it can't reach.
		/// </summary>
		public bool CalculatePath (Vector3 targetPosition, NavMeshPath path)
		{
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}
}
