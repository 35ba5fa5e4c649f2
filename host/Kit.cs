// Start program: small helpers the scene builders use to make objects, as the scene files would.
using UnityEngine;
using UnityEngine.UI;

public static class Kit
{
	/// <summary>
	/// World units per pixel: a layer scaled by PX shows 1080 pixels as 10 units, so a 64-pixel
	/// size becomes about 0.59 units.
	/// </summary>
	public const float PX = 10f / 1080f;

	public static GameObject Obj(string name, Transform parent, Vector3 worldPos, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		// Set after parenting, so worldPos is the world position whatever the parent's own
		// placement.
		go.transform.position = worldPos;
		go.SetActive(active);
		return go;
	}

	public static GameObject Ui(string name, Transform parent, Vector3 worldPos, float wPx, float hPx, bool active = true)
	{
		GameObject go = Obj(name, parent, worldPos, active);
		((RectTransform)go.transform).sizeDelta = new Vector2(wPx, hPx);
		go.AddComponent<Image>();
		return go;
	}

	public static GameObject Layer(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, parent != null ? parent.position : Vector3.zero);
		// Children under the layer give their sizes in pixels, while their positions stay in world
		// units.
		go.transform.localScale = new Vector3(PX, PX, PX);
		return go;
	}
}
