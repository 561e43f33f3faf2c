// Stand-in for the game engine (UnityEngine): objects, GameObjects, components and transforms, with
// only the members the game's scripts call. EngineHost plays the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		private static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

		/// <summary>
		/// Only a GameObject can be cloned in this stub; a component passed in throws
		/// InvalidCastException. Unity clones the component's GameObject and returns the copy of
		/// that component.
		/// </summary>
		public static Object Instantiate(Object original) => Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var clone = EngineHost.Clone((GameObject)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			EngineHost.Wake(clone);
			return clone;
		}

		public static void Destroy(Object obj) => EngineHost.Destroy(obj);

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = EngineHost.SceneComponents().Where(type.IsInstanceOfType).ToArray();
			var result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		public static T FindObjectOfType<T>() where T : Object => EngineHost.SceneComponents().OfType<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true, _asset;

		public GameObject(string name)
		{
			this.name = name;
			_components.Add(new Transform { gameObject = this });
			EngineHost._objects.Add(this);
		}

		public Transform transform => (Transform)_components[0];
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			_active = value;
			EngineHost.Wake(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in required.Types)
					if (GetComponent(t) == null) AddComponent(t);
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			_components.Add(component);
			EngineHost.Wake(this);
			return component;
		}

		public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().ToArray();

		internal List<GameObject> Hierarchy()
		{
			var all = new List<GameObject> { this };
			foreach (var child in transform._children) all.AddRange(child.gameObject.Hierarchy());
			return all;
		}

		/// <summary>Calls the method on every MonoBehaviour here that has it; logs an error when none has.</summary>
		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (var c in _components.OfType<MonoBehaviour>().ToArray())
			{
				received |= EngineHost.Method(c.GetType(), methodName, 0) != null;
				EngineHost.Call(c, methodName);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal bool _awoken, _started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: setting it calls neither OnEnable nor OnDisable, as Unity
		/// does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
		public void StopAllCoroutines() => EngineHost._routines.RemoveAll(r => r.Owner == this);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost._invokes.Add(new EngineHost.Invocation { Owner = this, Method = methodName, Next = Time.time + time, Rate = repeatRate });
		public void CancelInvoke(string methodName) => EngineHost._invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => _parent;
			set
			{
				// This stub keeps only world position and rotation, and localScale stays as it
				// was, so the world scale changes under a scaled parent. Unity also adjusts
				// localScale to keep the world scale.
				var p = position;
				var r = rotation;
				_parent?._children.Remove(this);
				_parent = value;
				_parent?._children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(rotation) * (point - position);
			var scale = lossyScale;
			return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}
	}

	public class Coroutine { }
	public class WaitForEndOfFrame { }

	public class WaitForSeconds
	{
		public readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type[] Types;
		public RequireComponent(params Type[] types) { Types = types; }
	}
}
