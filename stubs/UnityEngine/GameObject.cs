// Stand-in for the Unity engine: GameObject and the component model.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;

		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform in this stub; Unity gives a new GameObject a plain
			// Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			EngineRuntime.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineRuntime.HierarchyChanged(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			EngineRuntime.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				found.AddRange(GetComponents<T>());
				for (int i = 0; i < transform.childCount; i++)
					found.AddRange(transform.GetChild(i).gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return found.ToArray();
		}

		// Active objects only, first created first.
		public static GameObject Find(string name)
		{
			// A name containing '/' is matched here as a literal name, whereas Unity treats it as
			// a path through the hierarchy.
			foreach (GameObject go in EngineRuntime.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
