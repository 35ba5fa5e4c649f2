// Stand-in for the Unity engine: attributes, enums, GUITexture, Android bridge, event-system and scene types.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class GUITexture : Behaviour { }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, tvOS = 31
	}

	// Compile-only: the Android share code is never started off-device.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("AndroidJavaObject"); }
		public void Call(string method, params object[] args) { throw new NotSupportedException(); }
		public T Call<T>(string method, params object[] args) { throw new NotSupportedException(); }
		public void CallStatic(string method, params object[] args) { throw new NotSupportedException(); }
		public T CallStatic<T>(string method, params object[] args) { throw new NotSupportedException(); }
		public T GetStatic<T>(string field) { throw new NotSupportedException(); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public class PointerEventData { }
}

namespace UnityEngine.SceneManagement
{
	// Only so that `using UnityEngine.SceneManagement;` in TeamSelectionManager.cs compiles.
	internal static class SceneManager { }
}

namespace UnityEngine.Advertisements
{
	// Only so that `using UnityEngine.Advertisements;` in MainMenu.cs compiles.
	internal static class Placeholder { }
}
