// Stand-in only, not a Unity type: what Unity's player does for the scripts. It keeps the scene's
// objects, runs frames (Start, Update, due Invokes and coroutines, LateUpdate), sends messages by
// name, switches scenes through the builders the host registers, and prints the scene for `show`.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 0.02f;
		public static int loadedScene = -1;
		/// <summary>Time.time kept in double; a wait falls due within half a frame, so it takes as many frames late in a run as early.</summary>
		internal static double clock;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static AsyncOperation loading;
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public double due;
		}

		public static void RegisterScene(int index, Action build) => scenes[index] = build;

		public static void Clear()
		{
			foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null).ToArray())
				Remove(gameObject);
			timers.Clear();
			loading = null;
		}

		public static void LoadScene(int index)
		{
			Clear();
			loadedScene = index;
			Console.WriteLine("Scene " + index + " loaded");
			if (scenes.TryGetValue(index, out Action build))
				build();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
				Frame();
		}

		public static void Frame()
		{
			// Each frame here is a fixed 0.02 s scaled by timeScale; Unity measures every frame's
			// real length.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time = (float)(clock += Time.deltaTime);
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				// A behaviour whose object was inactive when it was added gets Awake here, on the
				// first frame it is active; Unity calls Awake as soon as SetActive activates the
				// object.
				Wake(behaviour);
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
				Call(behaviour, "Update");
			foreach (Timer timer in timers.Where(t => t.due <= clock + Time.deltaTime / 2).ToArray())
			{
				timers.Remove(timer);
				if (timer.routine == null)
					Call(timer.owner, timer.method);
				else
					Step(timer.owner, timer.routine);
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
				Call(behaviour, "LateUpdate");
			if (loading != null && loading.allowSceneActivation)
				LoadScene(loading.scene);
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			components.OfType<MonoBehaviour>().ToArray().Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);

		/// <summary>Calls a message by name, private or public; false when the component has none.</summary>
		public static bool Call(Component target, string methodName, object value = null)
		{
			var key = (target.GetType(), methodName);
			if (!methods.TryGetValue(key, out MethodInfo method))
				methods[key] = method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return false;
			Type parameter = method.GetParameters().FirstOrDefault()?.ParameterType;
			Guard(() =>
			{
				object result = method.Invoke(target, parameter == null ? null : new[] { Argument(value, parameter) });
				if (result is IEnumerator routine)
					Step((MonoBehaviour)target, routine);
			});
			return true;
		}

		static object Argument(object value, Type type) =>
			value is GameObject gameObject && typeof(Component).IsAssignableFrom(type) ? gameObject.GetComponent(type)
			: value is IConvertible ? Convert.ChangeType(value, type, CultureInfo.InvariantCulture) : value;

		/// <summary>An exception thrown by a script is printed and the loop goes on, as in Unity's console.</summary>
		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine) => Guard(() =>
		{
			if (routine.MoveNext())
				timers.Add(new Timer { owner = owner, routine = routine, due = clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0f) });
		});

		static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awake)
			{
				behaviour.awake = true;
				Call(behaviour, "Awake");
			}
		}

		internal static Component Attach(Component component, GameObject gameObject)
		{
			component.gameObject = gameObject;
			gameObject.components.Add(component);
			components.Add(component);
			if (component is MonoBehaviour behaviour && gameObject.activeInHierarchy)
				Wake(behaviour);
			return component;
		}

		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			foreach (Component component in original.components)
				Attach(component.Clone(), copy);
			return copy;
		}

		internal static void Remove(GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform.children.ToArray())
				Remove(child.gameObject);
			gameObject.destroyed = true;
			gameObject.transform.parent = null;
			objects.Remove(gameObject);
			foreach (Component component in gameObject.components)
			{
				component.destroyed = true;
				components.Remove(component);
			}
			timers.RemoveAll(t => t.owner.gameObject == gameObject);
		}

		/// <summary>The live object of that name, an active one first, as a host hands to a trigger.</summary>
		public static GameObject Named(string name) =>
			objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

		/// <summary>The active objects with what they show, the time scale and the PlayerPrefs.</summary>
		public static string Describe()
		{
			StringBuilder text = new StringBuilder();
			foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null && o.activeSelf))
				Describe(gameObject, "", text);
			text.AppendLine("time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
			foreach (var pref in PlayerPrefs.ints)
				text.AppendLine(pref.Key + " = " + pref.Value);
			return text.ToString();
		}

		static void Describe(GameObject gameObject, string indent, StringBuilder text)
		{
			List<string> parts = new List<string> { indent + gameObject.name };
			if (gameObject.transform.localPosition.magnitude > 0)
				parts.Add("at " + gameObject.transform.position);
			if (gameObject.transform.rotation.forward.magnitude > 0)
				parts.Add("aim " + gameObject.transform.rotation.forward);
			parts.AddRange(gameObject.components.Select(c => c.Describe()).Where(d => d != null));
			text.AppendLine(string.Join(", ", parts));
			foreach (Transform child in gameObject.transform.children.Where(c => c.gameObject.activeSelf))
				Describe(child.gameObject, indent + "  ", text);
		}
	}
}
