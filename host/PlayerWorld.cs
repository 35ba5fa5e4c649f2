// Start program: the player's side of the in-game world (batsman, ball, stumps, ring, run boards, wicket point, cash pack).
using UnityEngine;
using UnityEngine.UI;

public static class PlayerWorld
{
	/// <summary>
	/// Positions are in world units; TuppaY is the height of the pitching line, and the ring sits
	/// on it too.
	/// </summary>
	const float BatsmanX = -6.67f, BatsmanY = -1.6f, StumpsX = -7.35f, StumpsY = -1.9f, TuppaY = -2.4f;
	/// <summary>
	/// Edge is where the top and bottom rows end on the right; the right column is centred at
	/// ColumnX, is ColumnW wide and spans from -ColumnTop to ColumnTop.
	/// </summary>
	const float Edge = 8.89f, RowY = 4.6f, RowH = 0.7f, ColumnX = 8.6f, ColumnW = 0.58f, ColumnTop = 4.25f;

	public static void Build(GameObject world, GameObject managers, GameObject gamePanel)
	{
		GameManager gm = managers.GetComponent<GameManager>();
		BallManager balls = managers.GetComponent<BallManager>();
		BatsManManager bats = managers.GetComponent<BatsManManager>();
		InGamePanel inGame = gamePanel.GetComponent<InGamePanel>();
		Transform w = world.transform;

		// Batsman and stumps sit where InGamePanel's markers put them; the bat pivots at the batsman's hands.
		bats.batsman = Box("Batsman", w, new Vector3(BatsmanX, BatsmanY, 0), 0.6f, 2f);
		// Parented to the batsman so it moves with it, 0.35 units to the batsman's right.
		bats.bat = Box("Bat", bats.batsman.transform, new Vector3(BatsmanX + 0.35f, BatsmanY, 0), 0.15f, 1.1f);
		// Twice the bat's width and height, and it starts hidden.
		inGame.bigBat = Box("BigBat", bats.bat.transform, bats.bat.transform.position, 0.3f, 2.2f, false);
		gm.stumps = Box("Stumps", w, new Vector3(StumpsX, StumpsY, 0), 0.06f, 1f);
		// The two stumps that can fall stand 0.1 units either side of the main one.
		gm.stumpsToBeDown1 = Box("StumpsToBeDown1", w, new Vector3(StumpsX - 0.1f, StumpsY, 0), 0.06f, 1f);
		gm.stumpsToBeDown = Box("StumpsToBeDown", w, new Vector3(StumpsX + 0.1f, StumpsY, 0), 0.06f, 1f);
		// Each marker sits on the game panel at the world position of the object it stands for.
		inGame.batsmanPositionImage = Marker("batsmanPositionImage", gamePanel, bats.batsman.transform.position);
		inGame.stumpsPositionImage1 = Marker("stumpsPositionImage1", gamePanel, gm.stumps.transform.position);
		inGame.stumpsPositionImage2 = Marker("stumpsPositionImage2", gamePanel, gm.stumpsToBeDown1.transform.position);
		inGame.stumpsPositionImage3 = Marker("stumpsPositionImage3", gamePanel, gm.stumpsToBeDown.transform.position);

		// The same start that Ball.Stop computes: moving left at SPEED, the ball reaches batsmanX
		// + REACH after TIME_TO_BAT seconds of flight.
		GameObject ball = Kit.Obj("Ball", w, new Vector3(BatsmanX + BallManager.REACH + BallManager.SPEED * BallManager.TIME_TO_BAT, BallManager.RELEASE_HEIGHT, 0));
		ball.tag = "PlayerBall";
		SphereCollider sphere = ball.AddComponent<SphereCollider>();
		sphere.radius = 0.15f;
		balls.currentBallLeft = ball.AddComponent<Ball>();

		// Things sized in pixels live under the layer.
		Transform px = Kit.Layer("PixelLayer", w).transform;
		// 8 units wide (8 / PX = 864 pixels) and 4 pixels tall, centred at x = -3, so it spans x
		// from -7 to 1.
		balls.tuppaLine = Kit.Ui("TuppaLine", px, new Vector3(-3f, TuppaY, 0), 8f / Kit.PX, 4).GetComponent<Image>();
		// Halfway between the batsman and x = 0 (at -3.335), on the pitching line.
		managers.GetComponent<RingManager>().ring = Kit.Ui("Ring", px, new Vector3(BatsmanX / 2f, TuppaY, 0), 60, 20).GetComponent<Image>();

		// Top and bottom rows from the left of the pitch to the right edge; up hits reach the top, down hits the bottom.
		float[] rowX = { -6f, -3f, 0f, 3f, Edge };
		int[] topRuns = { 1, 2, 6, 4 }, bottomRuns = { 1, 2, 4, 2 };
		GameObject[] top = new GameObject[4], bottom = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Board i spans rowX[i] to rowX[i + 1]: the first is 3 units wide centred at -4.5, the
			// last 5.89 units wide centred at 5.945.
			top[i] = Board("Top", px, (rowX[i] + rowX[i + 1]) / 2f, RowY, rowX[i + 1] - rowX[i], RowH, topRuns[i]);
			bottom[i] = Board("Bottom", px, (rowX[i] + rowX[i + 1]) / 2f, -RowY, rowX[i + 1] - rowX[i], RowH, bottomRuns[i]);
		}
		// GameManager keeps the outer board of each row; top[2] is the top row's 6-run board.
		gm.TopLeftRunsObject = top[0];
		gm.TopRightRunsObject = top[3];
		gm.BottomLeftRunsObject = bottom[0];
		gm.BottomRightRunsObject = bottom[3];
		gm.ScoreBoard_6Runs = top[2];

		// The right edge: three panels of five boards each (bottom to top); straight hits cross the second one. 0 is OUT.
		ScoreBoardManager boards = managers.GetComponent<ScoreBoardManager>();
		// Each run list goes from bottom to top; only the first panel starts active, and the third
		// panel's top board is the OUT one.
		boards.scoreBoardPanelRight1 = RightPanel("ScoreBoardPanelRight1", px, true, 2, 6, 4, 2, 4);
		boards.scoreBoardPanelRight2 = RightPanel("ScoreBoardPanelRight2", px, false, 1, 4, 6, 4, 2);
		boards.scoreBoardPanelRight3 = RightPanel("ScoreBoardPanelRight3", px, false, 4, 6, 2, 1, 0);

		// A 60-pixel square, hidden at start; WicketPoint gets the object's own image.
		GameObject wicket = Kit.Ui("WicketPoint", px, new Vector3(6f, 3f, 0), 60, 60, false);
		wicket.AddComponent<BoxCollider>();
		wicket.AddComponent<WicketPoint>().image = wicket.GetComponent<Image>();
		gm.wicketPoint = wicket;

		// Hidden like the wicket point; its PowerUp is set to the cash pack type and given its
		// image.
		GameObject cash = Kit.Ui("CashPack", px, new Vector3(6f, -2f, 0), 60, 60, false);
		cash.AddComponent<BoxCollider>();
		PowerUp powerUp = cash.AddComponent<PowerUp>();
		powerUp.powerUpType = GameManager.PowerUpType.POWERUP_CASHPACK;
		powerUp.image = cash.GetComponent<Image>();
		gm.powerUp_Cashpack = cash;
	}

	static GameObject Box(string name, Transform parent, Vector3 pos, float width, float height, bool active = true)
	{
		GameObject go = Kit.Obj(name, parent, pos, active);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
		return go;
	}

	static GameObject Marker(string name, GameObject gamePanel, Vector3 pos)
	{
		return Kit.Ui(name, gamePanel.transform, pos, 20, 20);
	}

	/// <summary>
	/// The panel sits at the origin. With five runs, h = 2 × 4.25 / 5 = 1.7, so the boards are
	/// centred from -3.4 up to 3.4.
	/// </summary>
	static GameObject RightPanel(string name, Transform parent, bool active, params int[] runs)
	{
		GameObject panel = Kit.Obj(name, parent, Vector3.zero, active);
		float h = 2f * ColumnTop / runs.Length;
		for (int i = 0; i < runs.Length; i++)
			Board("Right", panel.transform, ColumnX, -ColumnTop + h * (i + 0.5f), ColumnW, h, runs[i]);
		return panel;
	}

	// A run board: its own image sizes its trigger (ScoreBoard.OnEnable); 0 runs makes it an OUT board.
	static GameObject Board(string row, Transform parent, float x, float y, float width, float height, int runs)
	{
		// Worked: 0 runs gives the label "OUT" and an OUT board; 4 gives "4".
		string label = runs == 0 ? "OUT" : runs.ToString();
		// World sizes are divided by PX because the parent layer scales by PX; a 0.7-unit row
		// becomes 75.6 pixels.
		GameObject go = Kit.Ui("ScoreBoard" + row + label, parent, new Vector3(x, y, 0), width / Kit.PX, height / Kit.PX);
		go.AddComponent<BoxCollider>();
		ScoreBoard board = go.AddComponent<ScoreBoard>();
		board.scoreBoardImage = go.GetComponent<Image>();
		board.AwardScore = runs;
		board.isThisForOut = runs == 0;
		// A child text placed on the board shows the label.
		board.numberToAnimate = Kit.Obj("Number", go.transform, go.transform.position).AddComponent<Text>();
		board.numberToAnimate.text = label;
		return go;
	}
}
