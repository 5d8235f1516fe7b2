// Stand-in for the Unity engine (UnityEngine), not Unity: only what src/ and play/ call, with a plain
// frame loop (EngineLoop) that runs the scripts' callbacks, Invokes and coroutines as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T FindObjectOfType<T>() where T : Object
		{
			return EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only a null check; Unity's conversion also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			EngineLoop.objects.Add(this);
		}

		internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal bool IsUnder(GameObject root)
		{
			return this == root || (transform.parent != null && transform.parent.gameObject.IsUnder(root));
		}

		List<MonoBehaviour> ActiveBehaviours()
		{
			return EngineLoop.objects.Where(o => o.IsUnder(this) && o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		/// <summary>
		/// Activation here runs Awake only; Unity also calls OnEnable on the behaviours that become
		/// active.
		/// </summary>
		public void SetActive(bool value)
		{
			var wasActive = ActiveBehaviours();
			activeSelf = value;
			if (value) {
				ActiveBehaviours().ForEach(b => b.Wake());
			} else {
				wasActive.ForEach(b => b.Call("OnDisable"));
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) {
				b.Wake();
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string methodName, object value = null)
		{
			var receivers = components.OfType<MonoBehaviour>().Select(b => (b, m: b.GetType().GetMethod(methodName, EngineLoop.Flags)))
				.Where(r => r.m != null).ToList();
			if (receivers.Count == 0) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
			foreach (var (b, m) in receivers) {
				var p = m.GetParameters();
				var arg = value is IConvertible && p.Length > 0 ? Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) : value;
				if (m.Invoke(b, p.Length == 0 ? null : new[] { arg }) is IEnumerator routine) {
					b.StartCoroutine(routine);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return EngineLoop.objects.Where(o => o.IsUnder(gameObject)).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public class Transform : Component
	{
		public Transform parent;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub; in Unity, setting enabled calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake()
		{
			if (!awoken) {
				awoken = true;
				Call("Awake");
			}
		}

		internal void Call(string method)
		{
			GetType().GetMethod(method, EngineLoop.Flags)?.Invoke(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.Later(time, () => Call(methodName));
		}

		/// <summary>
		/// Unlike in Unity, a coroutine here keeps running after its object is deactivated.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) {
				EngineLoop.Later(routine.Current is WaitForSeconds w ? w.seconds : 0, () => StartCoroutine(routine));
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component { }

	public class Collision { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Animator : Behaviour
	{
		public bool applyRootMotion;
	}

	public class Light : Behaviour { }

	public class Material : Object { }

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time => (float)EngineLoop.now;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void Save()
		{
			// Writes PlayerPrefs.txt in the working directory, where Unity saves to the platform's
			// own storage.
			File.WriteAllLines("PlayerPrefs.txt", values.Select(v => v.Key + "=" + v.Value));
		}
	}

	/// <summary>
	/// The stand-in's own frame loop, not Unity's API: frames of 0.02 s run Start, Update, due Invokes
	/// and coroutines, then LateUpdate.
	/// </summary>
	public static class EngineLoop
	{
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject>();
		static List<(double due, Action run)> timers = new List<(double, Action)>();
		internal static double now;

		internal static void Later(float seconds, Action run)
		{
			timers.Add((now + seconds, run));
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / 0.02); i++) {
				Step();
			}
		}

		static void Step()
		{
			now += 0.02 * Time.timeScale;
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (var b in live.Where(b => !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			live.ForEach(b => b.Call("Update"));
			Predicate<(double due, Action run)> ready = t => t.due <= now + 1e-4;
			var due = timers.FindAll(ready).OrderBy(t => t.due).ToList();
			timers.RemoveAll(ready);
			due.ForEach(t => t.run());
			live.ForEach(b => b.Call("LateUpdate"));
		}

		public static void Reset()
		{
			objects.Clear();
			timers.Clear();
			now = 0;
			Time.timeScale = 1;
		}
	}
}
