// Stand-in for the game engine (UnityEngine): the host's part. It keeps the scene, starts an empty
// one and steps frames as the engine does: Awake, Start, Update, coroutines, invokes, LateUpdate,
// OnRenderObject, end of frame. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator It;
			public int Frame;
			public float Until;
			public bool EndOfFrame;
		}

		internal class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Next, Rate;
		}

		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Routine> _routines = new List<Routine>();
		internal static readonly List<Invocation> _invokes = new List<Invocation>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static bool _inFrame, _endOfFrame;

		/// <summary>Drops the scene and resets time, input, screen, prefs and Steam.</summary>
		public static void NewScene(string sceneName = "Level")
		{
			// Objects are marked destroyed without OnDestroy being called, unlike a Unity scene
			// unload, which sends it.
			foreach (var g in _objects)
			{
				g._destroyed = true;
				foreach (var c in g._components) c._destroyed = true;
			}
			_objects.Clear();
			_routines.Clear();
			_invokes.Clear();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.Clear();
			Input.mousePosition = Vector3.zero;
			Screen.width = 1920;
			Screen.height = 1080;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Application.isEditor = Application.isMobilePlatform = false;
			PlayerPrefs.DeleteAll();
			SceneManager.Reset(sceneName);
			Steamworks.SteamAPI.Shutdown();
		}

		/// <summary>An object made as an asset: outside the scene, it runs nothing until instantiated.
		/// Parent its children to it before adding their components.</summary>
		public static GameObject Prefab(string name) => new GameObject(name) { _asset = true };

		/// <summary>Sets a serialized field, public or private, as the engine does when it loads a scene.</summary>
		public static void Deserialize(Object target, string field, object value) =>
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

		public static void Step(float frameTime)
		{
			_inFrame = true;
			Time.frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			var live = SceneComponents().OfType<MonoBehaviour>().ToList();
			foreach (var b in live)
			{
				if (b._started || !Runs(b)) continue;
				b._started = true;
				if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
			}
			Send(live, "Update");
			foreach (var r in _routines.ToArray())
				if (!r.EndOfFrame && r.Frame <= Time.frameCount && Time.time >= r.Until) Resume(r);
			foreach (var i in _invokes.ToArray())
				if (Time.time >= i.Next && Runs(i.Owner))
				{
					i.Next += i.Rate;
					Call(i.Owner, i.Method);
				}
			Send(live, "LateUpdate");
			GL.Vertices.Clear();
			GL.Colors.Clear();
			Send(live, "OnRenderObject");
			_endOfFrame = true;
			foreach (var r in _routines.ToArray())
				if (r.EndOfFrame && r.Frame <= Time.frameCount) Resume(r);
			_endOfFrame = _inFrame = false;
			Input.Clear();
		}

		public static void Step(float frameTime, int frames)
		{
			for (int i = 0; i < frames; i++) Step(frameTime);
		}

		/// <summary>The engine's OnApplicationPause, sent to every running MonoBehaviour.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (var b in SceneComponents().OfType<MonoBehaviour>().ToList()) Call(b, "OnApplicationPause", paused);
		}

		private static void Send(List<MonoBehaviour> live, string message)
		{
			foreach (var b in live)
				if (b._started && Runs(b)) Call(b, message);
		}

		private static bool Runs(Behaviour b) => !b._destroyed && b.enabled && b.gameObject.activeInHierarchy;

		private static bool InScene(GameObject g)
		{
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			return !g._asset && !g._destroyed;
		}

		internal static IEnumerable<Component> SceneComponents() =>
			_objects.Where(g => g.activeInHierarchy && InScene(g)).SelectMany(g => g._components).ToList();

		internal static MethodInfo Method(Type type, string name, int argumentCount)
		{
			var key = (type, name, argumentCount);
			if (!_methods.TryGetValue(key, out var method))
			{
				for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argumentCount);
				_methods[key] = method;
			}
			return method;
		}

		/// <summary>Calls the named method if the component has it, and returns what it returns.</summary>
		internal static object Call(MonoBehaviour b, string name, params object[] args) =>
			Method(b.GetType(), name, args.Length)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);

		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy || !InScene(g)) return;
			foreach (var h in g.Hierarchy())
				if (h.activeInHierarchy)
					foreach (var c in h._components.ToArray())
						if (!c._awoken)
						{
							c._awoken = true;
							if (c is MonoBehaviour b) Call(b, "Awake");
						}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			var routine = new Routine { Owner = owner, It = it };
			_routines.Add(routine);
			Resume(routine);
			return new Coroutine();
		}

		private static void Resume(Routine r)
		{
			if (!_routines.Contains(r)) return;
			if (r.Owner._destroyed || !r.Owner.gameObject.activeInHierarchy || !r.It.MoveNext() || !_routines.Contains(r))
			{
				_routines.Remove(r);
				return;
			}
			r.EndOfFrame = r.It.Current is WaitForEndOfFrame;
			r.Frame = Time.frameCount + (r.EndOfFrame && _inFrame && !_endOfFrame ? 0 : 1);
			// Any other yielded value, such as a nested IEnumerator or a Coroutine, only waits one
			// frame here, while Unity runs the nested routine and waits for it to end.
			r.Until = r.It.Current is WaitForSeconds wait ? Time.time + wait.Seconds : 0;
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			// Destruction happens at once, with OnDestroy called now, whereas Unity's
			// Object.Destroy waits until after the current Update loop.
			var dead = new List<Object> { obj };
			if (obj is GameObject g)
			{
				g.transform._parent?._children.Remove(g.transform);
				foreach (var h in g.Hierarchy()) dead.AddRange(h._components.Prepend<Object>(h));
			}
			else if (obj is Component c) c.gameObject._components.Remove(c);
			foreach (var o in dead)
				if (o is MonoBehaviour b && b._awoken) Call(b, "OnDestroy");
			foreach (var o in dead) o._destroyed = true;
			_objects.RemoveAll(h => h._destroyed);
		}

		/// <summary>Copies a GameObject with its children, and its components with their field values;
		/// references inside the copied hierarchy point at the copies.</summary>
		internal static GameObject Clone(GameObject original)
		{
			// Every instance field is copied, serialized or not, where Unity's Instantiate copies
			// only serialized fields; lists and other reference values that are not engine objects
			// or engine-object arrays stay shared between original and copy.
			var map = new Dictionary<Object, Object>();
			var root = Copy(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							field.SetValue(pair.Value, Remap(field.GetValue(from), map));
			return root;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
			if (!(value is Object[] array)) return value;
			var result = (Object[])array.Clone();
			for (int i = 0; i < result.Length; i++)
				if (!ReferenceEquals(result[i], null) && map.TryGetValue(result[i], out copy)) result[i] = copy;
			return result;
		}

		private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name) { _active = original._active };
			var t = go.transform;
			t._parent = parent;
			parent?._children.Add(t);
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			map[original] = go;
			map[original.transform] = t;
			foreach (var c in original._components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				go._components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in original.transform._children) Copy(child.gameObject, t, map);
			return go;
		}
	}
}
