/*
 * Positions this object once at GameManager's batsman x, at the batsman's y, and at the batsman's
 * z minus 14.
 */
using UnityEngine;

public class LightInit : MonoBehaviour {
	
	void Start () {
		this.gameObject.transform.localPosition = new Vector3 (GameManager.instance.BATSMAN_X_POS, BatsManManager.instance.batsman.transform.localPosition.y, BatsManManager.instance.batsman.transform.localPosition.z-14);
	}
	
	void Update () {
	}
}
