/*
 * Turns touches into game actions while the game is not paused. Each new touch that lands outside
 * the pause button's rectangle either starts the innings, if it is the first touch, or swings the
 * bat, if input taking is enabled. The button rectangle's corner is computed once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputManager : MonoBehaviour {
	public static InputManager instance=null;
	[HideInInspector]
	private Vector3 firstPos;
	[HideInInspector]
	private Vector3 lastPos;
	[HideInInspector]
	public bool enableInputTaking = true;
	private Vector2 pauseButtonLeftBottom;
	private RectTransform pauseButtonRectTransform;
	
	void Awake () 
	{
		// Whichever instance ran Awake last is the one stored here.
		instance = this;
	}

	void Start ()
	{
		pauseButtonRectTransform = DotsManager.instance.pauseButton.GetComponent<RectTransform>();
		// The corner is the centre position minus half the size. E.g. centre (100,50) and size
		// 80x40 give corner (60,30), so the hit area is x 60 to 140 and y 30 to 70.
		pauseButtonLeftBottom.x = pauseButtonRectTransform.position.x - pauseButtonRectTransform.rect.width/2;
		pauseButtonLeftBottom.y = pauseButtonRectTransform.position.y - pauseButtonRectTransform.rect.height/2;
	}

	bool CheckForClickOnPauseButton(Vector2 mousePos)
	{
		// Strict comparisons, so a touch exactly on an edge does not count as a press.
		if(mousePos.x>pauseButtonLeftBottom.x)
		{
			if(mousePos.x<(pauseButtonLeftBottom.x+pauseButtonRectTransform.rect.width))
			{
				if(mousePos.y>pauseButtonLeftBottom.y)
				{
					if(mousePos.y<(pauseButtonLeftBottom.y+pauseButtonRectTransform.rect.height))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	void Update ()
	{
		if (!GameManager.instance.isGamePaused) 
		{
			foreach (Touch touch in Input.touches) 
				{
					if(touch.phase==TouchPhase.Began)
					{
						// Only the Began phase is handled, so a held or moving finger acts once.
						if(!CheckForClickOnPauseButton(touch.position))
						{
							// The first touch is used to start the innings even when
							// enableInputTaking is false.
							if (DotsManager.instance.isThisFirstClick)
							{
								DotsManager.instance.StartInnings();
								DotsManager.instance.isThisFirstClick=false;
							}
							else if (enableInputTaking)
							{
								BatsManManager.instance.SwingBat();
							}
						}
					}
				}

		}
	}
}
