// Stand-in for the Unity engine: Component and Behaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; EngineRuntime.Changed(this); }
		}
	}
}
