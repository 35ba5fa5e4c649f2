// Stand-in for the Unity engine: Object, the base of everything in a scene.
namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		public static void Destroy(Object obj) => EngineRuntime.Destroy(obj);

		// Keeps the whole root object (and so its children) across scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			Transform t = go.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}

		// `if (obj)`: false for null and for destroyed objects, as in Unity.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public override string ToString() => name;
	}
}
