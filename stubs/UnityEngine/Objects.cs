// Stand-in for the Unity engine's objects and components: a scene is a list of root GameObjects,
// each holding its components and child objects; positions are world positions. Only the members
// the scripts and the host use.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null reference is false here; in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }

		public static Object Instantiate(Object original) { return Copy(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, position, rotation); }

		/// <summary>Copies the original's GameObject tree into the loaded scene and wakes its scripts.</summary>
		static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var tree = new HashSet<GameObject>(Engine.Walk(root, false));
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = (GameObject)Copy(root, tree, map);
			copy.name += "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			Engine.roots.Add(copy);
			foreach (GameObject go in Engine.Walk(copy, true))
				foreach (Component c in go.components)
					Engine.Awake(c);
			return (Object)map[original];
		}

		static readonly MethodInfo Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>Copies every field deeply; objects outside the tree (assets, other scene objects) stay shared.</summary>
		static object Copy(object value, HashSet<GameObject> tree, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object done;
			if (map.TryGetValue(value, out done)) return done;
			if (value is Object && !tree.Contains(value as GameObject ?? (value as Component)?.gameObject)) return value;
			var array = value as Array;
			if (array != null)
			{
				var copied = (Array)array.Clone();
				map[value] = copied;
				for (int i = 0; i < array.Length; i++) copied.SetValue(Copy(array.GetValue(i), tree, map), i);
				return copied;
			}
			object copy = Clone.Invoke(value, null);
			map[value] = copy;
			for (Type t = value.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, Copy(f.GetValue(value), tree, map));
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly List<Component> components = new List<Component>();
		public readonly List<GameObject> children = new List<GameObject>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject root in Engine.roots.ToArray())
				foreach (GameObject go in Engine.Walk(root, true))
					if (go.name == name) return go;
			return null;
		}

		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>For the host: attaches a component; its Awake comes when its object is in the loaded scene.</summary>
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>The point in this transform's space: its position taken away, then its rotation undone.</summary>
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			// No scale is kept, so none is divided out, unlike Unity's InverseTransformPoint,
			// which also undoes the lossy scale.
			float x = -rotation.x, y = -rotation.y, z = -rotation.z, w = rotation.w;
			float dx = p.x - position.x, dy = p.y - position.y, dz = p.z - position.z;
			float tx = 2 * (y * dz - z * dy), ty = 2 * (z * dx - x * dz), tz = 2 * (x * dy - y * dx);
			return new Vector3(dx + w * tx + (y * tz - z * ty), dy + w * ty + (z * tx - x * tz), dz + w * tz + (x * ty - y * tx));
		}
	}

	public class Material : Object { }

	public class Texture2D : Object { }

	public class Light : Component { public float intensity = 1; }

	public class Camera : Component { public float farClipPlane = 1000; }

	public class Rigidbody : Component { public Vector3 velocity, angularVelocity; }

	public class Collider : Component { }

	public class ParticleEmitter : Component
	{
		public float minEmission, maxEmission, maxEnergy;
		public Vector3 localVelocity;
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}
}
