// Start program: the virtual player's side of the in-game world, in its own plane z = 100 (same x/y layout as the player's).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class OpponentWorld
{
	const float Z = 100f;
	const float BoardPx = 64f;

	public static void Build(GameObject world, GameObject managers)
	{
		MultiplayerManager mp = managers.GetComponent<MultiplayerManager>();
		OpponentBallManager balls = managers.GetComponent<OpponentBallManager>();
		GameManager gm = managers.GetComponent<GameManager>();

		GameObject side = Kit.Obj("VirtualPlayerSide", world.transform, Vector3.zero, false);
		mp.multiplayerObjects = side;
		mp.opponentScreen_HORIZONTAL_SIZE_3D = 10f * Screen.width / Screen.height;

		// Batsman at the player's BATSMAN_X_POS; its sphere reaches out past the bat, so a shot starts before the ball meets the bat.
		GameObject batsman = Kit.Obj("VPBatsman", side.transform, new Vector3(-6.67f, 0f, Z));
		mp.opponentBatsman = batsman.AddComponent<Image>();
		batsman.AddComponent<SphereCollider>().radius = 1.5f;
		batsman.AddComponent<OpponentBatsmanSphereCollider>();
		balls.stumps = Kit.Obj("VPStumps", side.transform, new Vector3(-7.4f, 0f, Z)).transform;

		// The bat pivots at its handle; the tip sits straight above it, so tip - bat is the shot direction.
		GameObject bat = Kit.Obj("Bat_VP", side.transform, new Vector3(-5.9f, -0.2f, Z));
		bat.AddComponent<BoxCollider>().size = new Vector3(0.3f, 1.6f, 1f);
		bat.AddComponent<OpponentBat>();
		mp.bat_VP = bat;
		mp.tip = Kit.Obj("Tip", bat.transform, new Vector3(-5.9f, 0.6f, Z));
		bat.transform.localEulerAngles = new Vector3(0f, 0f, 150f);

		GameObject ball = Kit.Obj("OpponentBall", side.transform, new Vector3(7.5f, 0f, Z));
		ball.tag = "OpponentBall";
		ball.AddComponent<SphereCollider>().radius = 0.15f;
		OpponentBall opponentBall = ball.AddComponent<OpponentBall>();
		opponentBall.trail = Kit.Obj("Trail", ball.transform, ball.transform.position, false);
		balls.opponentBall = opponentBall;
		balls.bowlingPoint = Kit.Obj("VPBowlingPoint", side.transform, new Vector3(7.5f, 0f, Z)).transform;

		// Its runs show on the in-game screen, top right, while a match against it runs.
		GameObject gamePanel = EngineRuntime.AllObjects.First(o => o.name == "InGamePanel");
		balls.runsText = Kit.Obj("VirtualPlayerRuns", gamePanel.transform, new Vector3(7f, 4.2f, 0f), false).AddComponent<Text>();

		// Boards line the top and bottom edges (x from -4.9 to the right edge) and the right edge (y from -4.3 to 4.3),
		// so every shot the bat can play (within 60 degrees of straight) first crosses exactly one of them.
		GameObject layer = Kit.Layer("VPBoards", side.transform);
		Text number = Kit.Obj("VPRunsAnimation", layer.transform, new Vector3(1f, 0f, Z), false).AddComponent<Text>();
		balls.runsAnimationText = number;
		int[] edgeRuns = { 1, 2, 4, 6 };
		GameObject[] top = new GameObject[4], bottom = new GameObject[4];
		float width = (8.89f + 4.9f) / 4f;
		for (int i = 0; i < 4; i++)
		{
			float x = -4.9f + width * (i + 0.5f);
			top[i] = Board("VPBoardTop" + edgeRuns[i], layer, new Vector3(x, 4.6f, Z), width / Kit.PX, BoardPx, edgeRuns[i], number);
			bottom[i] = Board("VPBoardBottom" + edgeRuns[i], layer, new Vector3(x, -4.6f, Z), width / Kit.PX, BoardPx, edgeRuns[i], number);
		}
		int[] rightRuns = { 2, 4, 2 };
		for (int i = 0; i < 3; i++)
			Board("VPBoardRight" + i, layer, new Vector3(8.5f, 2.8667f * (1 - i), Z), BoardPx, 2.8667f / Kit.PX, rightRuns[i], number);

		// OpponentBat.GetFinalResultVector's wedges: top/bottom near boards at about +-60 degrees from the bat, far ones at about +-20.
		gm.TopLeftRunsObject_Opponent = top[0];
		gm.TopRightRunsObject_Opponent = top[3];
		gm.BottomLeftRunsObject_Opponent = bottom[0];
		gm.BottomRightRunsObject_Opponent = bottom[3];
	}

	static GameObject Board(string name, GameObject layer, Vector3 pos, float wPx, float hPx, int runs, Text number)
	{
		GameObject board = Kit.Ui(name, layer.transform, pos, wPx, hPx);
		board.AddComponent<BoxCollider>();
		ScoreBoardForOpponent score = board.AddComponent<ScoreBoardForOpponent>();
		score.AwardScore = runs;
		score.numberToAnimate = number;
		return board;
	}
}
