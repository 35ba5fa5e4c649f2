using System.Collections.Generic;
using UnityEngine;
using System.Xml;

/**
 * Manage the missions: reading them, choosing the next one, and the utility functions for their progress
 * and completion are written here completely
 * */
public class MissionManager : MonoBehaviour {

	/**
	 * We have designed that there will only be singlebhance of this Mission Manager class in game, thats why it is made singleton
	 */
	public static MissionManager instance=null;

	/// <summary>
	/// Array of missions i.e missions available in the XML Sheet
	/// </summary>
	public Mission[] missions;
	/// <summary>
	/// Both the read loop and the weighted pick index the array up to this count, so it has to
	/// match the number of Mission entries in the XML file; with fewer entries the pick
	/// dereferences a null slot.
	/// </summary>
	public const int TOTAL_MISSIONS=7;
	/// <summary>
	/// The number of Current Level.
	/// </summary>
	int activeMissionIndex;
	/// <summary>
	/// Chosen by UpdateNextMission or ChangeMission; every progress and completion method switches
	/// on its id, so it must be set before any of them runs.
	/// </summary>
	public Mission activeMission;
	public int numOfGamesPlayed;
	public float startTime;
	public float totalTimeUsed;
	[HideInInspector]
	public bool isThisFirstBall=true;
	public int sixStartCounter;
	[HideInInspector]
	public bool isActiveMissionCompleted;

	/// <summary>
	/// Seeded with one mission id so the very first weighted pick always leaves that type out.
	/// </summary>
	[HideInInspector]
	public string prevMissionID="GET_X_SIX_IN_A_ROW";

	/**
	 * It is life cycle method of Monobehaviour which load every time object is instantiate, if you are using new keyword for the 
	 * class then this function will never called
	 * */
	void Awake()
	{	
		//instance of currentMissionNumber is created first so that this class can be made singleton, see above for Singleton Concept
		instance=this;
		//all missions are initialized with null before reading the XML files
		missions = new Mission[TOTAL_MISSIONS];
		//Appropriate time of Missions present in the	 XML is written on each Missn object
		ReadMissionXML ();
		//This function avoid to destroy this object when next scene comes
		DontDestroyOnLoad (this); 
		// These two counters are kept in memory only, so they start from zero on every launch
		// while the PlayerPrefs-backed counters carry over between sessions.
		numOfGamesPlayed=0;
		sixStartCounter=0;
	}

	public int GetCurrentMissionNumber()
	{
		// The mission number is kept in PlayerPrefs and starts at 1 when nothing has been saved
		// yet.
		return PlayerPrefs.GetInt ("currentMissionNumber", 1);
	}

	public void SetCurrentMissionNumber(int index)
	{
		PlayerPrefs.SetInt ("currentMissionNumber", index);
	}
	public float GetProgressInPrecentage()
	{
		// Returns a percentage, the goal scaled to 100. For example, a goal of 4 with 3 sixes
		// gives 25 times 3, which is 75. A goal of zero makes 100f/0 infinite. Mission ids that
		// have no case here fall through and return 0.
		switch (activeMission.GetId()) {

		case "SCORE_50_IN_X_BALLS":
			// The goal here is a ball limit, not runs, so the percentage is measured against the
			// fixed 50 runs: 20 runs gives 40.
			return 2*ScoreManager.instance.levelRuns;
		case "SCORE_100_IN_X_BALLS":
			return 1*ScoreManager.instance.levelRuns;
		case "GET_X_SIX_IN_A_GAME":
			return ((100f/activeMission.GetCurrentMissionGoal())*PlayerPrefs.GetInt("numOfSIXInAGame",0));
		case "GET_X_FOURS_IN_A_GAME":
			return ((100f/activeMission.GetCurrentMissionGoal())*PlayerPrefs.GetInt("numOfFOURInAGame",0));
		case "GET_X_SIX_IN_A_ROW":
			return ((100f/activeMission.GetCurrentMissionGoal())*PlayerPrefs.GetInt("numOfSIXInARow",0));
		case "GET_X_SIX_STARTS":
			return (100f/activeMission.GetCurrentMissionGoal())*sixStartCounter;
		case "SCORE_X_RUNS_IN_A_GAME":
			return ((100f/activeMission.GetCurrentMissionGoal())*ScoreManager.instance.levelRuns);
		case "PLAY_X_GAMES":
			return ((100f/activeMission.GetCurrentMissionGoal())*numOfGamesPlayed);
		case "PLAY_X_SECONDS_IN_A_GAME":
			// The time played is a float, so the result is fractional. With a goal of 60 seconds,
			// 30.5 seconds gives about 50.8.
			return (100f/activeMission.GetCurrentMissionGoal())*instance.totalTimeUsed;
		case "SCORE_X_RUNS_TOTAL":
			return ((100f/activeMission.GetCurrentMissionGoal())*PlayerPrefs.GetInt("TotalRunsForMissions",0));
		case "GET_X_PERFECT_HITS_TOTAL":
			return ((100f/activeMission.GetCurrentMissionGoal())*PlayerPrefs.GetInt("numOfPerfectHitsTotal",0));
		}
		Debug.Log("It should not come here");
		return 0;
	}

	public string GetProgressText()
	{
		
		// Counters that are stored in PlayerPrefs read as 0 when they have never been set.
		switch (activeMission.GetId()) {
		case "SCORE_50_IN_X_BALLS":
			return ""+ScoreManager.instance.levelRuns+"/50";
		case "GET_X_PERFECT_HITS_TOTAL":
			return ""+PlayerPrefs.GetInt("numOfPerfectHitsTotal",0)+" / "+activeMission.GetCurrentMissionGoal();
		case "SCORE_100_IN_X_BALLS":
			return ""+ScoreManager.instance.levelRuns+"/100";
		case "GET_X_SIX_IN_A_GAME":
			int numOfSixIn=PlayerPrefs.GetInt("numOfSIXInAGame",0);
			return ""+numOfSixIn+" / "+activeMission.GetCurrentMissionGoal();
		case "GET_X_FOURS_IN_A_GAME":
			return ""+PlayerPrefs.GetInt("numOfFOURInAGame",0)+" / "+activeMission.GetCurrentMissionGoal();
		case "GET_X_SIX_IN_A_ROW":
			return ""+PlayerPrefs.GetInt("numOfSIXInARow",0)+" / "+activeMission.GetCurrentMissionGoal();
		case "GET_X_SIX_STARTS":
			return ""+sixStartCounter+" / "+activeMission.GetCurrentMissionGoal();
		case "SCORE_X_RUNS_IN_A_GAME":
			return ""+ScoreManager.instance.levelRuns+" / "+activeMission.GetCurrentMissionGoal();
		case "PLAY_X_GAMES":
			return ""+numOfGamesPlayed+" / "+activeMission.GetCurrentMissionGoal();
		case "PLAY_X_SECONDS_IN_A_GAME":
			return ""+((int)instance.totalTimeUsed)+" / "+activeMission.GetCurrentMissionGoal();
		case "SCORE_X_RUNS_TOTAL":
			return ""+PlayerPrefs.GetInt("TotalRunsForMissions",0)+" / "+activeMission.GetCurrentMissionGoal();
		}

		
		Debug.Log("It should not come here");
		return string.Empty;
	}
	/**
	 * This function reads the missions from the XML resource and fills the missions array with them.
	 */
	public void ReadMissionXML()
	{	
		
		// Loads Resources/GD_Missions. If the asset is missing, textAsset is null and the next
		// line throws.
		TextAsset textAsset = (TextAsset)Resources.Load("GD_Missions", typeof(TextAsset));
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(textAsset.text);
		XmlNode rootNode = doc.FirstChild;

		XmlNodeList nodeLst = doc.GetElementsByTagName("Mission");

		for (int i = 0; i < nodeLst.Count; i++)
		{
			// Slots are created only when empty, so calling this again rewrites the existing
			// Mission objects instead of replacing them.
			if(missions[i]==null)
				missions [i] = new Mission ();
			XmlNode missionNode = nodeLst[i];

			// Every Mission element must contain UniqueId, MissionDes, MinGoal, MaxGoal and
			// Probability, because a missing child makes SelectSingleNode return null and the
			// InnerText read throws.
			XmlNode uniqeIDNode = missionNode.SelectSingleNode("UniqueId");
			missions[i].SetId(uniqeIDNode.InnerText);

			XmlNode MissionDesNode = missionNode.SelectSingleNode("MissionDes");
			missions[i].SetMissionDescription(MissionDesNode.InnerText);
				
				
			XmlNode MissionMinGoalNode = missionNode.SelectSingleNode("MinGoal");
			missions[i].SetMissionMinGoal(MissionMinGoalNode.InnerText);
			
			
			XmlNode MissionMaxGoalNode = missionNode.SelectSingleNode("MaxGoal");
			missions[i].SetMissionMaxGoal(MissionMaxGoalNode.InnerText);

			XmlNode ProbabilityNode = missionNode.SelectSingleNode("Probability");
			missions[i].SetProbablity(ProbabilityNode.InnerText);

			// The key is built from the Mission object's ToString(), not from its id.
			if(PlayerPrefs.HasKey(missions[i]+"CURRENT_GOAL"))
			{
				PlayerPrefs.SetInt(missions[i]+"CURRENT_GOAL",missions[i].GetMissionMinGoal());
			}
		}
	}

	public void InitOnMissionStart()
	{
		isActiveMissionCompleted=false;
		// The flag is mirrored in PlayerPrefs so that UpdateNextMission can tell across restarts
		// whether the saved mission is already finished.
		PlayerPrefs.SetInt("isActiveMissionCompleted",0);//to be checked with middle mission switching
		// Only the counters that belong to the new mission type are reset. The others keep their
		// old values until their own mission starts again.
		switch (activeMission.GetId()) {
			
		case "SCORE_50_IN_X_BALLS":
			break;
		case "SCORE_100_IN_X_BALLS":
			break;	
		case "SCORE_X_RUNS_TOTAL":
			PlayerPrefs.SetInt("TotalRunsForMissions",0);
			break;
		case "SCORE_X_RUNS_IN_A_GAME":	
			break;
		case "PLAY_X_SECONDS_IN_A_GAME":
			totalTimeUsed=0;
			startTime=0;
			Debug.Log("totalTimeUsed:"+totalTimeUsed+":"+startTime);
			break;
		case "PLAY_X_GAMES":
			numOfGamesPlayed=0;
			break;
		case "GET_X_PERFECT_HITS_TOTAL":
			PlayerPrefs.SetInt("numOfPerfectHitsTotal",0);
			break;
		case "GET_X_SIX_IN_A_GAME":
			PlayerPrefs.SetInt("numOfSIXInAGame",0);
			break;
		case "GET_X_FOURS_IN_A_GAME":
			PlayerPrefs.SetInt("numOfFOURInAGame",0);
			break;
		case "GET_X_SIX_STARTS":
			sixStartCounter=0;
			break;
		case "GET_X_SIX_IN_A_ROW":
			PlayerPrefs.SetInt("numOfSIXInARow",0);
			break;
		default:
			Debug.Log("It should not come here");
			break;
		}

	}
	public bool CheckForMissionCompletion()
	{
		bool isMissionCompleted=false;
		switch (activeMission.GetId()) {
		case "SCORE_50_IN_X_BALLS":
			// Both conditions have to hold at the moment of the check: at least 50 runs, with no
			// more balls played than the goal allows.
			if(ScoreManager.instance.levelRuns>=50 && ScoreManager.instance.numOfBallPlayedinSession<=activeMission.GetCurrentMissionGoal())
				isMissionCompleted=true;
			break;
		case "SCORE_100_IN_X_BALLS":
			if(ScoreManager.instance.levelRuns>=100 && ScoreManager.instance.numOfBallPlayedinSession<=activeMission.GetCurrentMissionGoal())
				isMissionCompleted=true;
			break;	
		case "GET_X_SIX_IN_A_GAME":
			if(PlayerPrefs.GetInt("numOfSIXInAGame",0)>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;
				// Counters are cleared when a mission completes, so a finished count cannot carry
				// over.
				PlayerPrefs.SetInt("numOfSIXInAGame",0);
			}
			break;
		case "GET_X_FOURS_IN_A_GAME":
			if(PlayerPrefs.GetInt("numOfFOURInAGame",0)>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;
				PlayerPrefs.SetInt("numOfFOURInAGame",0);
			}
			break;
		case "GET_X_SIX_IN_A_ROW":
			if(PlayerPrefs.GetInt("numOfSIXInARow",0)>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;
				PlayerPrefs.SetInt("numOfSIXInARow",0);
			}
			break;
		case "GET_X_SIX_STARTS":
			if(sixStartCounter>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;
				sixStartCounter=0;
			}
			break;
		case "SCORE_X_RUNS_IN_A_GAME":	
			if(ScoreManager.instance.levelRuns>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;
			}
			
			break;
		case "PLAY_X_GAMES":
			if(instance.numOfGamesPlayed>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;
			}
			break;
		case "GET_X_PERFECT_HITS_TOTAL":
			if(PlayerPrefs.GetInt("numOfPerfectHitsTotal",0)>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;
				PlayerPrefs.SetInt("numOfPerfectHitsTotal",0);

			}
			break;
		case "PLAY_X_SECONDS_IN_A_GAME":
			if(totalTimeUsed>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;
				
			}
			break;
		case "SCORE_X_RUNS_TOTAL":
			if(PlayerPrefs.GetInt("TotalRunsForMissions",0)>=activeMission.GetCurrentMissionGoal())
			{
				isMissionCompleted=true;

				PlayerPrefs.SetInt("TotalRunsForMissions",0);
			}
			break;
		default:
			Debug.Log("It should not come here");
			break;
		}
		if(isMissionCompleted==true)
		{
			isActiveMissionCompleted=true;
			PlayerPrefs.SetInt("isActiveMissionCompleted",1);
			activeMission.MarkCompleteStatus(true);
			// The mission number goes up only here, on completion. Skipping through ChangeMission
			// leaves it unchanged.
			instance.SetCurrentMissionNumber(instance.GetCurrentMissionNumber()+1);
			return true;
		}

		return false;
	}

	public Mission GetNextMissionType()
	{
		//1- create the weighted list of the remianing event i.e remove previous event from the weighted list
		
		List<string> wList = new List<string>();
		List<int> realweight=new List<int>();
		int totalweight=0;
		// The previous mission's type is left out, so the same type never comes up twice in a row.
		// For example, if the remaining weights are 10, 20 and 20, totalweight is 50.
		for(int i=0;i<TOTAL_MISSIONS;i++)
		{
			if(!prevMissionID.Equals(missions[i].GetId()))
			{
				wList.Add(missions[i].GetId());
				realweight.Add(missions[i].GetProbablity());//this is used to actual weight to suppot events appearing with respective probality
				totalweight+=missions[i].GetProbablity();
			}
		}
		//to support events with % of probablities defined in the XML
		float normalisedWeightage=(100f/totalweight);

		//2- fetch the event as per a random weightage

		float random = Random.Range (1,100);
		float sum = 0f;
		
		for (int i = 0; i < wList.Count; i++)
		{
			sum += realweight[i]*normalisedWeightage;
			if (random <= sum)
			{
				//after selecting the event make it prev id
				prevMissionID=wList[i];
				return GetMission(wList[i]);
			}
		}
		// Reached only when the float sums never reach the roll, for example when the weights
		// leave sum below 99.
		Debug.LogError("IT should not come here");
		
		return null;
	}

	Mission GetMission(string id)
	{
		for (int i = 0; i < missions.Length; i++)
		{
			if(id.Equals(missions[i].GetId()))
				return missions[i];
		}
		Debug.LogError("IT should not come here:GetMission:"+id);
		// An unknown id falls back to the first mission instead of returning null.
		return missions[0];
	}

	public void UpdateNextMission()
	{

		// A new mission is drawn when the last one was finished, or on first run when no mission
		// has been saved yet. In every other case the saved mission and its goal are restored.
		if (PlayerPrefs.GetInt ("isActiveMissionCompleted", 0) == 1||PlayerPrefs.HasKey("ActiveMissionId")==false) 
		{

			activeMission = GetNextMissionType ();
			activeMission.UpdateMissionGoal ();
			PlayerPrefs.SetString ("ActiveMissionId", activeMission.GetId ());
			PlayerPrefs.SetInt ("ActiveMissionGoal", activeMission.GetCurrentMissionGoal ());

			// This is logged whenever a mission is drawn here, including the first draw when
			// nothing was saved.
			GoogleAnalyticsV4.instance.LogEvent ("MissionCompleted", (GetCurrentMissionNumber ().ToString ()), string.Empty, 0);
			GeneralManager.instance.PostCompletedMissionsCount ();
			InitOnMissionStart ();
			ScoreManager.instance.Reset ();
		}
		else
		{
			activeMission=GetMission(PlayerPrefs.GetString("ActiveMissionId"));
			// The saved goal is written back under the per-mission key, which
			// GetCurrentMissionGoal presumably reads, so a resumed mission keeps the goal it had
			// before instead of drawing a new one.
			PlayerPrefs.SetInt(activeMission.GetId()+"CURRENT_GOAL",PlayerPrefs.GetInt("ActiveMissionGoal"));
			ScoreManager.instance.Reset ();
		}
	
	}


	/// <summary>
	/// Draws a replacement mission without completing the current one, so the mission number does
	/// not change.
	/// </summary>
	public void ChangeMission()
	{
		activeMission= GetNextMissionType();
		activeMission.UpdateMissionGoal ();
		PlayerPrefs.SetString ("ActiveMissionId", activeMission.GetId ());
		PlayerPrefs.SetInt ("ActiveMissionGoal", activeMission.GetCurrentMissionGoal ());
	
		InitOnMissionStart ();
		ScoreManager.instance.Reset ();

		GoogleAnalyticsV4.instance.LogEvent ("MissionSkipped", "Success", string.Empty, 0);
		
	
	}

	void Update()
	{
	}
	
}
