/*
 * Marks the spot where the ball pitches with a UI ring. FixTuppaPoint moves the ring to the spot
 * and blinks it; isSpotFixed stays false while the ring blinks and turns true when the blinking
 * ends. ResetRing, which runs on every enable, hides the ring and returns it to ORIGINAL_POS.
 * Awake builds ORIGINAL_POS from GameManager and BallManager, so both instances must already be
 * set when it runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RingManager : MonoBehaviour {
	public static RingManager instance = null;

	public Image ring;

	[HideInInspector]
	public bool isSpotFixed;

	private Vector3 finalSpotPos;

	[HideInInspector]
	public Vector3 ORIGINAL_POS;
	private float offset;

	private const int FRAMES_FOR_RING_MOVEMENT = 100;
	private int counter;

	void Awake(){
		instance = this;

		// Takes x from GameManager's constant, y from the tuppa line, and z from the ring's own
		// position.
		ORIGINAL_POS = new Vector3(GameManager.instance.RING_ORIGINAL_X_POS, BallManager.instance.tuppaLine.rectTransform.position.y, ring.rectTransform.position.z);
	}
	
	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
        ResetRing();
    }

    public void ResetRing()
    {
		ring.enabled = false;
        isSpotFixed = false;
        ring.rectTransform.position = ORIGINAL_POS;
    }
	
	public void FixTuppaPoint(Vector3 pos)
	{
		ring.enabled = true;
		finalSpotPos = pos;
		isSpotFixed = false;

		counter = 0;
		ring.rectTransform.position = finalSpotPos;

		// Stopped by name, so a quick second call restarts the blink instead of running two.
		StopCoroutine("AnimateRing");
		StartCoroutine("AnimateRing");
	}

    /// <summary>
    /// Uses its own local counter, not the field. The loop runs for counter 0 through 5, which is
    /// six off/on cycles of 0.2 seconds each, about 1.2 seconds in all, before the spot counts as
    /// fixed.
    /// </summary>
    private IEnumerator AnimateRing()
    {
        int counter = 0;
        while (counter <= 5)
        {
            ring.enabled = false;
            yield return new WaitForSeconds(0.1f);
            ring.enabled = true;
            yield return new WaitForSeconds(0.1f);
            counter++;
        }

        isSpotFixed = true;
        yield return null;
    }
}
