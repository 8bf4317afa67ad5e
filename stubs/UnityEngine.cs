// Stand-in for the Unity engine (namespace UnityEngine), which can't run here and is not rebuilt:
// only the members the game's scripts call, with plain behaviour, and the host-only ones in
// EngineHost.cs. Components describe what a player would see, for the example's `show`.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Advertisements { }

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = EngineHost.Copy(original, null);
			copy.name += "(Clone)";
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject is destroyed here, and at once; Unity also destroys components and
			// finishes destruction after the current Update loop.
			if (obj is GameObject gameObject)
				EngineHost.Remove(gameObject);
		}

		public static T FindObjectOfType<T>() where T : Object =>
			EngineHost.components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			EngineHost.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes; Unity also sends OnEnable or OnDisable and, on first activation,
		/// Awake.
		/// </summary>
		public void SetActive(bool value) => active = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T AddComponent<T>() where T : Component, new() => (T)EngineHost.Attach(new T(), this);

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
				received |= EngineHost.Call(component, methodName, value);
			if (!received)
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Matches the whole name only; Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		/// <summary>Stand-in only: what a player would see of this component, or null.</summary>
		public virtual string Describe() => null;

		internal Component Clone()
		{
			Component copy = (Component)MemberwiseClone();
			if (copy is MonoBehaviour behaviour)
				behaviour.awake = behaviour.started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;
		/// <summary>Not inherited by the children; LookAt sets it.</summary>
		public Quaternion rotation;

		/// <summary>Keeps the local position: a child set under a parent sits where the parent is.</summary>
		public Transform parent
		{
			get => parentTransform;
			// Unity keeps the world position when parent is set; this setter does not.
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Parent rotation and scale play no part, unlike Unity.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public void Invoke(string methodName, float time) =>
			EngineHost.timers.Add(new EngineHost.Timer { owner = this, method = methodName, due = EngineHost.clock + time });

		public void CancelInvoke(string methodName) =>
			EngineHost.timers.RemoveAll(t => t.owner == this && t.method == methodName);

		public void StartCoroutine(IEnumerator routine) => EngineHost.Step(this, routine);
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public override string Describe() => isKinematic ? "frozen" : null;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// A plain field the stub never sets; Unity's isVisible is read-only and kept by the
		/// renderer.
		/// </summary>
		public bool isVisible;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize;
		public Rect rect;
		public override string Describe() => "camera size " + orthographicSize + " rect " + rect;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// Stays true until Stop; Unity's isPlaying turns false once the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public override string Describe() => isPlaying ? "playing" : null;
	}

	public class AnimationClip
	{
		public float length;
	}

	public class AnimationState
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationState this[string name] => states[name];
		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };
		public void Play(string animation) => playing = animation;
		public override string Describe() => playing == null ? null : "playing " + playing;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude == 0 ? this : new Vector3(x / magnitude, y / magnitude, z / magnitude);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	/// <summary>A rotation kept as the direction it faces (zero until something turns it).</summary>
	public struct Quaternion
	{
		public Vector3 forward;
		public static Quaternion LookRotation(Vector3 forward) => new Quaternion { forward = forward.normalized };
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", x, y, width, height);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation = true;
		internal int scene;
	}

	public static class Time
	{
		/// <summary>Scaled: the frame's real time times timeScale.</summary>
		public static float deltaTime, time;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	/// <summary>Kept in memory only.</summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
		public static AsyncOperation LoadLevelAsync(int index) => EngineHost.loading = new AsyncOperation { scene = index };
	}
}
