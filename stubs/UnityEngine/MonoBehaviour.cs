// Stand-in for the Unity engine: MonoBehaviour, coroutines and yield instructions.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Coroutines are registered with EngineRuntime and stepped by its frame loop; stopping one
	/// only marks it done, and every StopCoroutine overload affects only coroutines owned by this
	/// behaviour.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineRuntime.Start(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Coroutine c = StartCoroutine((IEnumerator)method.Invoke(this, null));
			if (c != null) c.methodName = methodName;
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineRuntime.coroutines)
				if (c.owner == this && c.methodName == methodName) c.done = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineRuntime.coroutines)
				if (c.owner == this && c.routine == routine) c.done = true;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineRuntime.coroutines)
				if (c.owner == this) c.done = true;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal Coroutine waiter;
		internal int readyFrame;
		internal double until;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
