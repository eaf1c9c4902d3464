// Stand-in for the Unity engine, not Unity itself: objects, components and the messages Awake, Start and Update.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		bool destroyed;

		public string name { get; set; }

		public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

		public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(GameObject obj)
		{
			// Removal is immediate here, so the object drops out of every later find at once;
			// Unity destroys it only at the end of the frame.
			GameObject.all.Remove(obj);
			obj.destroyed = true;
			obj.components.ForEach(component => component.destroyed = true);
		}

		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() => GameObject.all.Where(obj => obj.activeSelf).SelectMany(obj => obj.components).OfType<T>().ToArray();

		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.components.Clear();
			foreach (Component component in original.components)
			{
				// A shallow field copy that keeps the original's awoken flag, so cloning an awoken
				// object sends no Awake; Unity wakes each active instance.
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.SetActive(original.activeSelf);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			AddComponent<Transform>();
		}

		public bool activeSelf { get; internal set; } = true;

		public Transform transform => GetComponent<Transform>();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			SetActive(activeSelf);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
			{
				components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => behaviour.Send(ref behaviour.awoken, "Awake"));
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }

		public Quaternion rotation { get; set; } = Quaternion.identity;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		internal void Send(ref bool once, string message)
		{
			if (!once)
			{
				once = true;
				Send(message);
			}
		}

		internal void Send(string message)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class HeaderAttribute : System.Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}
