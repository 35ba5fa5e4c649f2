using UnityEngine;

/// <summary>
/// A mission whose goal grows step by step. Its goal and completion status are stored in
/// PlayerPrefs under keys built from id, so id must be set before any goal or status method is
/// used.
/// </summary>
public class Mission 
{
	private bool isCompleted;
	private string id;
	private int missionMinGoal;
	private int missionMaxGoal;
	private string missionDescription;
	private int probaility;

	private bool isThisMissionDead;

	public bool IsCompleted()
	{
		return isCompleted;
	}

	public void SetMissionDescription(string des)
	{
		missionDescription = des;
	}

	public string GetMissionDescription()
	{
		// Every "#" in the description is replaced with the current goal.
		return missionDescription.Replace("#", GetCurrentMissionGoal().ToString());
	}

	public string GetId()
	{
		return id;
	}

	public void SetId(string newId)
	{
		id = newId;
	}

	public void SetMissionMaxGoal(string goal)
	{
		// int.Parse throws on non-numeric input.
		missionMaxGoal = int.Parse(goal);
	}

	public void SetMissionMinGoal(string goal)
	{
		missionMinGoal = int.Parse(goal);
	}

	public int GetMissionMaxGoal()
	{
		return missionMaxGoal;
	}

	public int GetMissionMinGoal()
	{
		return missionMinGoal;
	}

	public void SetProbablity(string p)
	{
		probaility = int.Parse(p);
	}

	public int GetProbablity()
	{
		return probaility;
	}

	/// <summary>
	/// Moves the stored goal one step further and returns it, or returns -1 once it would pass
	/// missionMaxGoal (a rising goal) or missionMinGoal (a falling goal); in that case the stored
	/// goal is left unchanged. The first call yields missionMinGoal for a rising goal and
	/// missionMaxGoal for a falling one, because the default is offset by one step.
	/// </summary>
	public int UpdateMissionGoal()
	{
		int goal = 0;

		if (id.Equals("SCORE_X_RUNS_IN_A_GAME"))
		{
			// The run goals rise by 10: min 30 gives 30, 40, 50 and so on.
			goal = PlayerPrefs.GetInt(id + "CURRENT_GOAL", missionMinGoal - 10) + 10;
		}
		else if (id.Equals("SCORE_X_RUNS_TOTAL"))
		{
			goal = PlayerPrefs.GetInt(id + "CURRENT_GOAL", missionMinGoal - 10) + 10;
		}
		else if (id.Equals("SCORE_50_IN_X_BALLS"))
		{
			// The balls-per-score goals fall from missionMaxGoal, by 4 here and by 7 below.
			goal = PlayerPrefs.GetInt(id + "CURRENT_GOAL", missionMaxGoal + 4) - 4;
		}
		else if (id.Equals("SCORE_100_IN_X_BALLS"))
		{
			goal = PlayerPrefs.GetInt(id + "CURRENT_GOAL", missionMaxGoal + 7) - 7;
		}
		else
		{
			goal = PlayerPrefs.GetInt(id + "CURRENT_GOAL", missionMinGoal - 1) + 1;
		}
		

		if (goal >= missionMinGoal && goal <= missionMaxGoal)
		{
			PlayerPrefs.SetInt(id + "CURRENT_GOAL", goal);
			return goal;
		}
		else
		{
			return -1;
		}
	}

	public int GetCurrentMissionGoal()
	{
		// Before the first update, this reports missionMinGoal.
		return PlayerPrefs.GetInt(id + "CURRENT_GOAL", missionMinGoal);
	}

	public void MarkCompleteStatus(bool status)
	{
		string storedStatus;
		if(status == true)
		{
			storedStatus = "1";
		}
		else
		{
			storedStatus = "0";
		}

		// Completion is stored as the string "1" or "0"; a missing key reads as not completed.
		PlayerPrefs.SetString("MissioneId_" + id, storedStatus);
	}

	public bool IsMissionCompleted()
	{
		string data = PlayerPrefs.GetString("MissioneId_" + id, "0");
		if (data.Equals("1"))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void Update () 
	{
	
	}
}
