/*
 * Plays a UI burst effect. Burst records the position and colour mode, then activates every plain
 * particle, or every star particle for a perfect hit. It also fades a pair of star or circle
 * images at the burst point. Each Particle reads burstPos, burstDir and isBurstMultiColor from the
 * shared instance when it is enabled, so these fields must be set before activation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ParticlesManager : MonoBehaviour {

	public GameObject[] particles;
	public GameObject[] particleStars;
	public enum PartclesBurstDir {
		RIGHT_ONLY, LEFT_ONLY, UPWARDS_ONLY, DOWNWARDS_ONLY, UPWARDS_DOWNWADS_BOTH
	};
	public PartclesBurstDir burstDir = PartclesBurstDir.UPWARDS_DOWNWADS_BOTH;
	public static ParticlesManager instance = null;
	public bool isBurstOver = false;
	private List<Particle> particlesComponents;
	private List<RectTransform> particlesRectTransforms;
	public Image burstStar1, burstStar2, burstCircle1, burstCircle2;
	[HideInInspector]
	public Vector3 burstPos;
	[HideInInspector]
	public int particleCounter;
	[HideInInspector]
	public bool isBurstMultiColor = false;
	void Awake () {
		instance = this;
		Debug.LogError ("particles:" + this.gameObject.name);
		particlesComponents = new List<Particle> ();
		burstStar1.enabled = false;
		burstStar2.enabled = false;
		burstCircle1.enabled = false;
		burstCircle2.enabled = false;
	}
	// Use this for initialization
	void Start () {
		// particleStars is indexed with the length of particles, so it needs at least as many
		// entries.
		for (int k = 0; k < particles.Length; k++) {
			particles [k].SetActive (false);
			particleStars [k].SetActive (false);
		}
	}
	private IEnumerator StartBurst (Vector3 pos, bool isMultiColor, bool isThisPerfect) {
		// Set before any particle is activated, because each Particle copies burstPos in OnEnable.
		burstPos = pos;
		particleCounter = 0;
		this.isBurstMultiColor = isMultiColor;
		for (int k = 0; k < particles.Length; k++) {
			// A perfect hit uses the star particles and any other hit uses the plain ones; a
			// single call activates only one of the two arrays.
			if (!isThisPerfect) {
				particles [k].SetActive (true);
			} else {
				particleStars [k].SetActive (true);
			}
		}
		yield return null;
	}
	private IEnumerator ShowCircle (Vector3 pos) {
		
		burstCircle1.enabled = true;
		burstCircle2.enabled = true;
		Color dealColor = new Color (1f, 1f, 1f, 0.2f);
		burstCircle1.color = dealColor;
		burstCircle2.color = dealColor;
		burstCircle1.rectTransform.position = instance.burstPos;
		burstCircle2.rectTransform.position = instance.burstPos;
		
		// Alpha starts at 0.2 and falls by 0.025 every 0.025 s. It drops below zero after about
		// eight or nine steps, roughly 0.2 s, and then the images are hidden.
		while (burstCircle1.color.a >= 0f) {
			float alpha = burstCircle1.color.a - 0.025f;
			Color dealColor1 = new Color (1f, 1f, 1f, alpha);
			burstCircle1.color = dealColor1;
			burstCircle2.color = dealColor1;
			yield return new WaitForSeconds (0.025f);
		}
		burstCircle1.enabled = false;
		burstCircle2.enabled = false;
		
	}
	private IEnumerator ShowStar (Vector3 pos) {
		
		burstStar1.enabled = true;
		burstStar2.enabled = true;
		Color dealColor = new Color (1f, 1f, 1f, 0.2f);
		burstStar1.color = dealColor;
		burstStar2.color = dealColor;
		burstStar1.rectTransform.position = instance.burstPos;
		burstStar2.rectTransform.position = instance.burstPos;
		
		while (burstStar1.color.a >= 0f) {
			float alpha = burstStar1.color.a - 0.025f;
			Color dealColor1 = new Color (1f, 1f, 1f, alpha);
			burstStar1.color = dealColor1;
			burstStar2.color = dealColor1;
			yield return new WaitForSeconds (0.025f);
		}
		burstStar1.enabled = false;
		burstStar2.enabled = false;
		
	}
	/// <summary>
	/// Runs the particle burst and the star or circle flash side by side. Only StartBurst uses pos;
	/// the flash images read burstPos.
	/// </summary>
	public void Burst (Vector3 pos, bool isMultiColor, bool isThisPerfect) {
		StartCoroutine (StartBurst (pos, isMultiColor, isThisPerfect));
		if (isThisPerfect) {
			StartCoroutine (ShowStar (pos));
		} else {
			StartCoroutine (ShowCircle (pos));
		}
	}
	// Update is called once per frame
	void Update () {

	}
}
