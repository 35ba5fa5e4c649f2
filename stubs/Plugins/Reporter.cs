// Stand-in for the in-game log viewer plug-in: the game only calls OnGUIDraw, and nothing draws here.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public void OnGUIDraw() { }
}
