/*
 * Logs this object's name when a pointer press that began on it is released; the press itself is
 * received but ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public void OnPointerDown(PointerEventData eventData)
	{
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		Debug.Log ("OnPoointerUp:" + this.gameObject.name);
	}
}
