/*
 * Central singleton that keeps championship standings, the race clock, lap splits and HUD text,
 * and saves progress through PlayerPrefs and a DataPersistance object. Start loads the saved
 * player data, then either builds a fresh first cup or restores standings from PlayerPrefs.
 * Standings live in an N×2 array of racer ID and score; SaveChampionship mirrors them into
 * GameScoreData per cup and race and writes every layer back to PlayerPrefs. During a race,
 * StartRace resets lap state, StartTimer sets the base time, Update advances the clock, EndLap
 * records splits, and EndRace or CancelRace hand off to a streaming scene loader. Menu choices
 * come from integer variables of a PlayMaker FSM, and game events are encrypted and sent to the
 * hosting page at most once per half second.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Cached singleton, filled lazily by the Instance getter on first access.
	/// </summary>
	static GameManager instance;

	
	/// <summary>
	/// Gates all per-frame work in Update; while false the time label is forced to 0:00.
	/// </summary>
	bool _raceActive;
	/// <summary>
	/// While true, Update recomputes _currentTime each frame; cleared by pause, EndTimer, EndRace
	/// and CancelRace.
	/// </summary>
	bool _timerActive;
	/// <summary>
	/// Elapsed race seconds, computed as Time.time - _initialTime + _storedTime.
	/// </summary>
	float _currentTime;
	/// <summary>
	/// Time.time at the last StartTimer call or the last resume from pause.
	/// </summary>
	float _initialTime;
	/// <summary>
	/// Seconds accumulated before the last pause, so the clock continues instead of restarting
	/// after a resume.
	/// </summary>
	float _storedTime;
	/// <summary>
	/// Sum of all recorded lap splits; EndLap subtracts it from the current time to get the newest
	/// lap's duration.
	/// </summary>
	float _totalLapTime;
	/// <summary>
	/// One-based lap the player is on; it becomes greater than _nbLaps once the race is finished.
	/// </summary>
	int _currentLap;
	/// <summary>
	/// One float per completed lap, in lap order.
	/// </summary>
	System.Collections.ArrayList _lapTimes;
	
    public GameObject RaceTimeLabel;
	public GameObject PlayerPositionLabel;
	public GameObject PlayerLap;
	
	int _playerPosition;	
	/// <summary>
	/// Holds int values; the shown code only stores and returns it through RacePositions.
	/// </summary>
	int[] _racePositions; //array containing the name of racers(strings) to be displayed in UI
	
	/// <summary>
	/// One row per racer of the current cup: column 0 is the racer ID, column 1 that racer's
	/// championship points.
	/// </summary>
	int[,] _championshipPoints;
	/// <summary>
	/// Same shape as _championshipPoints but ordered by points, highest first; getRacerPosition
	/// builds it only when it is null.
	/// </summary>
	int[,] _sortedChampionship;
	int _nbLaps;
	int _nbRacers;
	
	public GameObject PlayerName;
	public GameObject PlayerAvatar;
	
	//object to instantiate
	public GameObject[] Championship;
	/// <summary>
	/// Reallocated with one slot per racer whenever a cup is set up, resumed or loaded from score
	/// data.
	/// </summary>
	public float[] RaceTime;
	/// <summary>
	/// When true, track slots with no saved unlock load as unlocked, and GetLastRaceUnlocked
	/// returns -1 if every slot is open.
	/// </summary>
	public bool HACK_UnlockAllTracks = false;
	
    GameObject _championshipInstancied;
    //array containing race accessibility
	bool[] raceUnlocked;
	[HideInInspector]
	public bool storyShowed = false;
	//Secret level
	bool kingCandyUnlocked = false;
	
	//Game ID
	int _modeID ;
	/// <summary>
	/// One-based cup number, 1 to 4; most arrays here are indexed with _championshipID - 1.
	/// </summary>
	int _championshipID ;
	/// <summary>
	/// One-based race within the cup, 1 to 3 while saving; ClearChampionship sets it to 0.
	/// </summary>
	int _championshipRace;
	int _trackID ;
	int _racerID ;
	bool _reverseTrack;
	
	public GameObject WaitForStreamingLevelPrefab;
	
	//Cache UI Components for performances concerns
	
	UISprite PlayerNameSprite;
	UISprite readySetGoSprite;
	UISprite PlayerPositionSprite;
	UILabel raceTimeLabelUI;
	UILabel PlayerLapLabel;
	
	/// <summary>
	/// Set by ActivateReturnChooseRacer and read or cleared through ReturnToChooseRacer.
	/// </summary>
	bool returnToChooseRacer = false;
	
	//This class is used to set which racer will be put in the championship
	//Used to verify if racer base another championship is in the new championship
	//Example : If you finished the Pound championship you will be able to bring a racer with you in Mentos Cup 
	[System.Serializable]
	public class ChampionshipRacer
	{
		/// <summary>
		/// Racer IDs for one cup, indexed by cup number - 1; SetupNewChampionship reads its first
		/// numberRacer entries, so it needs at least that many.
		/// </summary>
		public int[] RacerToUse;
	}
	public ChampionshipRacer[] championshipRacer;
	
	//Contains Racer Name and Time Race for each race for each cup
	//Used to display infos in Championship Score Screen
	public class RaceScoreData
	{
		/// <summary>
		/// Parallel to Score: the same index refers to the same racer.
		/// </summary>
		public int[] RacerID;
		public int[] Score;
	}
	public class ChampionshipScoreData
	{
		public RaceScoreData[] RaceScoreData;
	}
	/// <summary>
	/// Four cups of three races each, filled from PlayerPrefs by InitializeGameScoreData and
	/// updated by SaveChampionship.
	/// </summary>
	public ChampionshipScoreData[] GameScoreData = new ChampionshipScoreData[4];
	/// <summary>
	/// Racers per cup, indexed by cup number - 1: cup 1 has 4 racers and cup 4 has 10.
	/// </summary>
	public int[] numberRacer = {4,6,8,10};
	
    #region GAME_API
	
	public static int alternativeMousePowerUpKey = 0;
	
	public GUITexture fadeBlackScreen;
	public GUITexture fadeWhiteScreen;
	
	/// <summary>
	/// Names of the FSM integer variables that PrepareRace reads through GetFSMIntValue.
	/// </summary>
	public string ModeIDGlobalName = string.Empty;
	public string ChampionshipIDGlobalName = string.Empty;
	public string TrackIDGlobalName = string.Empty;
	public string RacerIDGlobalName = string.Empty;
	
	/// <summary>
	/// Code that EnterCode compares with the player's input, ignoring case.
	/// </summary>
	public string KingCandyHackName = "King Candy";
	
	/// <summary>
	/// Arguments of a browser message held back while another send is in its half-second wait; only
	/// the latest one is kept.
	/// </summary>
	public static string otherArg1;
	public static string otherArg2;
	public static string otherArg3;
	
    /// <summary>
    /// Grows in SaveChampionship by the player's current points, and is embedded in every encrypted
    /// event string.
    /// </summary>
    public int sessionScore = 0;
	public static bool showPromoCodeButton = false;
	
	#endregion
	
	public DataPersistance DataManager;
	/// <summary>
	/// Loaded in Start; all best-time and championship progress writes go through it and
	/// DataManager.SaveInfo.
	/// </summary>
	PlayerData _playerInfo;


    GameObject mRaceHUD;
	GameObject inGameMenu;
    RaceCreator raceCreatorManager;
	
	public static GameManager Instance
	{
		// Returns null if no GameManager exists in the loaded scene.
		get { if (instance == null) instance = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager; return instance; }
		
	}
	
	public bool RaceActive { get { return _raceActive; } }
	public System.Collections.ArrayList LapTimes { get { return _lapTimes; } }
	
	public int ModeID { get { return _modeID;} set { _modeID = value;} }
	public int ChampionshipID {get { return _championshipID; } set { _championshipID = value; } }
	public int ChampionshipRace {get { return _championshipRace; } set { _championshipRace = value; } }
	public int TrackID { get { return _trackID; } set { _trackID = value; } }
	
	public int RacerID { get { return _racerID; } set { _racerID = value; } }
	
	public int PlayerPosition { get { return _playerPosition; } }

    public int[] RacePositions { get { return _racePositions; } set { _racePositions = value; } }

	public int PlayerCurrentLap { get { return _currentLap; } }
	public int NbLaps { get { return _nbLaps; } }
	public float CurrentTime { get { return _currentTime; } }
    
	public bool ReverseTrack { get { return _reverseTrack; } set { _reverseTrack = value; } }
	
	public bool KingCandyUnlocked { get { return kingCandyUnlocked; } set { kingCandyUnlocked = value; } }
	
	public bool ReturnToChooseRacer { get { return returnToChooseRacer; } set { returnToChooseRacer = value; } }
	
	public int[,] ChampionshipPoints { get { return _championshipPoints; } set { _championshipPoints = value; } }
	public int[,] SortedChampionship { get { return _sortedChampionship; } set { _sortedChampionship = value; } }
	
	public PlayerData PlayerInfo { get { return _playerInfo; } }
	public GameObject RaceHUD { get { return mRaceHUD; } }
    public GameObject InGameMenu { get { return inGameMenu; } set { inGameMenu = value; } }
	public RaceCreator RaceCreatorManager { get { return raceCreatorManager;}}
	public GameObject ChampionshipTrackManager { get { return _championshipInstancied;}}
	
    /// <summary>
    /// GetEncryptedString treats ModeID 1, the CHAMPIONSHIP value, as cup mode; any other value
    /// uses TrackID.
    /// </summary>
    public enum MODES
    {
        CHAMPIONSHIP = 1,
        TIME_TRIAL = 2,
    }

    /// <summary>
    /// Racer count of the furthest cup unlocked; for example a last unlocked race index of 5 gives
    /// cup 3 and numberRacer[2], 8 racers.
    /// </summary>
    public int GetNumberRacerUnlocked()
    {
        return numberRacer[GetLastChampionshipIDUnlocked()-1];
    }

    /// <summary>
    /// Throws IndexOutOfRangeException unless _championshipID is between 1 and 4.
    /// </summary>
    public int GetNumberRacerCurrentChampionship()
    {
        return numberRacer[_championshipID - 1];
    }
	
	//METHODS	
	
	void Awake()
	{
	
		// GameObject.Find returns null when "RaceHUD" is absent, so the chained .transform would
		// throw; the HUD must be in the scene before Awake.
		if(!mRaceHUD)
		{
			mRaceHUD = GameObject.Find("RaceHUD").transform.FindChild("UI").gameObject;
		}
		
		
		// These cached components are used every frame and on each HUD update, so each named
		// object must carry the component.
		readySetGoSprite 		= GameObject.Find("spr_ReadySetGo").GetComponent<UISprite>();
		PlayerNameSprite 		= PlayerName.GetComponent<UISprite>();
		PlayerPositionSprite 	= PlayerPositionLabel.GetComponent<UISprite>();
		raceTimeLabelUI 		= RaceTimeLabel.GetComponent<UILabel>();
		PlayerLapLabel 			= PlayerLap.GetComponent<UILabel>();
		
		// inGameMenu is still unset at this point, so only the race HUD is hidden.
		HudIsVisible(false);
		
		//Init Size Lang Dico
		Language.language = new string[Language.nbrText];
		Language.story = new string[Language.nbrStoryText];
		Language.achievementName = new string[Language.nbrAchievement];
		Language.achievementDesc = new string[Language.nbrAchievement];
		Language.inputs = new string[Language.nbrInputText];
		
		StartCoroutine(Language.LoadText());
		
		StartCoroutine(Language.LoadSettings());
	}

	void Start () {
		
		// Must run before SetupNewChampionship, whose SaveChampionship writes into GameScoreData.
		InitializeGameScoreData();

		
		//Create or Load save stored in dataBase
		DataManager = new DataPersistance();
		_playerInfo = DataManager.LoadInfo();
		// A true flag means the stored data is fresh, so a new record is saved and the first cup
		// is started from zero.
		if (_playerInfo.firstPlay)
		{	
			//if true then the info have been erased
			//reinatilization
			_playerInfo = new PlayerData();
			
			_playerInfo.firstPlay = false;
			DataManager.SaveInfo(_playerInfo);
			
			//Start on a new instance of the championship
			SetupNewChampionship(1);
		}
		
		else
		{
			ResumeChampionship();
		}

		//Load KingCandy unlocked
		if(PlayerPrefs.GetInt("KingCandyUnlocked") == 1)
		{
			kingCandyUnlocked = true;
		}
			
		//Game state
		//Race is started with stand, lights and start are you are ready to go
		_raceActive = false;
		_timerActive = false;
		// Finds the HUD, menu and race creator before LoadRaceUnlocked builds the unlock table.
		InitializeVariables();
		LoadRaceUnlocked();
	}
	
	
	/// <summary>
	/// Wipes every PlayerPrefs key, including unlocks and saved standings, while keeping the sound,
	/// quality and screen options, the story flag and the secret racer flag.
	/// </summary>
	private void ClearInfo()
	{
		//Stored Options
		string music = PlayerPrefs.GetString("music");
		string sfx = PlayerPrefs.GetString("sfx");
		string quality = PlayerPrefs.GetString("quality");
		string fullscreen = PlayerPrefs.GetString("fullscreen");
		// Local variable, separate from the storyShowed field, which this method leaves unchanged.
		bool storyShowed = false;
		
		if(PlayerPrefs.GetInt("StoryFirstTime") == 1)
		{
			storyShowed = true;
		}
		
		// After this every stored unlock reads as 0, so the LoadRaceUnlocked call at the end
		// resets the table to the HACK_UnlockAllTracks value.
		PlayerPrefs.DeleteAll();
		//Create new data
		_playerInfo = new PlayerData();
		_playerInfo.firstPlay = false;
		DataManager.SaveInfo(_playerInfo);
		
		//Reput Options
		PlayerPrefs.SetString("music",music);
		PlayerPrefs.SetString("sfx",sfx);
		PlayerPrefs.SetString("quality",quality);
		PlayerPrefs.SetString("fullscreen",fullscreen);
		
		if(storyShowed)
		{
			PlayerPrefs.SetInt("StoryFirstTime",1);
		}
		
		// The in-memory flag is used because the preference itself was just deleted.
		if(kingCandyUnlocked)
		{
			PlayerPrefs.SetInt("KingCandyUnlocked",1);
		}
		
		//Reload Story Race Unlocked
		LoadRaceUnlocked();
	}

	
	/// <summary>
	/// Rebuilds the per-race score snapshots from keys made by concatenating cup, race and racer
	/// index; cup 0, race 2, racer 5 reads "DataRacerID025". Missing keys give 0.
	/// </summary>
	void InitializeGameScoreData()
	{
	
		//For each cup
		for(int k = 0; k < 4; k++)
		{
			GameScoreData[k] = new ChampionshipScoreData ();
			GameScoreData[k].RaceScoreData = new RaceScoreData[3];
			
			//For each race
			for(int l = 0; l < 3; l++)
			{
				GameScoreData[k].RaceScoreData[l] = new RaceScoreData();
				// Each race keeps one slot per racer of its cup, so cup 4 races hold 10 entries.
				GameScoreData[k].RaceScoreData[l].RacerID = new int[numberRacer[k]];
				GameScoreData[k].RaceScoreData[l].Score = new int[numberRacer[k]];
				
				for(int j = 0; j < numberRacer[k]; j++)
				{
					GameScoreData[k].RaceScoreData[l].RacerID[j] = PlayerPrefs.GetInt("DataRacerID" + k + l + j);
					GameScoreData[k].RaceScoreData[l].Score[j] = PlayerPrefs.GetInt("DataScore" + k + l + j);
				}
			}
		}
	}
	
	//After each race we need to save data in the Playerprefs
	public void LoadRaceScoreData(int ChampionshipNumber, int RaceNumber) //ChampionshipNumber starts at 1
	{	
		// Both arguments are one-based; cup 2 race 3 copies GameScoreData[1].RaceScoreData[2] into
		// six fresh standings rows. The closing SaveChampionship also adds the player's points to
		// sessionScore.
		_championshipID = ChampionshipNumber;
		_championshipRace = RaceNumber;
		_championshipPoints = new int[numberRacer[ChampionshipNumber-1], 2];
		
		//Load value for the wanted race for each racer
		for(int k = 0; k < numberRacer[ChampionshipNumber-1]; k++)
		{
			_championshipPoints[k,0] = GameScoreData[ChampionshipNumber-1].RaceScoreData[RaceNumber-1].RacerID[k];
			_championshipPoints[k,1] = GameScoreData[ChampionshipNumber-1].RaceScoreData[RaceNumber-1].Score[k];
		}
		
		RaceTime = new float[numberRacer[ChampionshipNumber-1]];
		
		DebugChampionship(ChampionshipPoints);
		SaveChampionship();
	}
	
	//save RaceUnlocked
	void SaveRaceUnlocked()
	{
		// Writes keys "RaceUnlocked0" to "RaceUnlocked11" as 1 for open and 0 for locked.
		for (int i = 0; i < raceUnlocked.Length; i++)
			PlayerPrefs.SetInt("RaceUnlocked" + i, raceUnlocked[i] ? 1 : 0);
	}
	
	void LoadRaceUnlocked()
	{
		// Twelve slots, three races for each of the four cups.
		raceUnlocked = new bool[12];

		// A stored 1 always unlocks; a 0 or missing key falls back to HACK_UnlockAllTracks, so the
		// flag can unlock but never lock.
		for (int i = 0; i < raceUnlocked.Length; i++)
			raceUnlocked[i] = PlayerPrefs.GetInt("RaceUnlocked" + i) == 0 ? HACK_UnlockAllTracks : true;// "0" for false, "1" for true
	}
	
	public bool GetRaceUnlocked(int index)
	{
		// Track 0 is always open; track n is open when slot n - 1 is set.
		return (index == 0) ? true : raceUnlocked[index - 1];
	}
	
	/// <summary>
	/// Returns the index just before the first locked slot: slots 0 to 4 set and slot 5 clear gives
	/// 4, slot 0 clear gives -1. With all set it gives 11, or -1 when HACK_UnlockAllTracks is on.
	/// </summary>
	public int GetLastRaceUnlocked()
	{
		for(var i = 0; i < raceUnlocked.Length; i++)
		{
			if (!raceUnlocked[i])
				return i-1;
		}
		if (!HACK_UnlockAllTracks) return raceUnlocked.Length-1;
		else return -1;
	}
	/// <summary>
	/// Maps the last unlocked index to a cup: 8 or more is cup 4, 5 to 7 cup 3, 2 to 4 cup 2,
	/// otherwise cup 1 (including -1).
	/// </summary>
	public int GetLastChampionshipIDUnlocked()
	{
		var lastRaceIDUnlocked = GetLastRaceUnlocked();
		var championshipID = 1;
	
		if(lastRaceIDUnlocked >= 8)
		{
			championshipID = 4;
		}
		else if(lastRaceIDUnlocked >= 5)
		{
			championshipID = 3;
		}
		else if(lastRaceIDUnlocked >= 2)
		{
			championshipID = 2;
		}
	
		return championshipID;
	}
	
	
	public void SetRaceUnlocked(int index, bool unlocked)
	{
		// An index past the table is ignored, but the whole table is still written back.
		if (index < raceUnlocked.Length)
			raceUnlocked[index] = unlocked;
			
		SaveRaceUnlocked();
	}
	
	//Set racer for the first player - Check for racer base of championship : if true, set in first position
    public bool CheckRacerBaseForChampionship()
	{
		// True when the player's _racerID appears anywhere in the current cup's RacerToUse list;
		// _championshipID must be 1 to 4.
		bool nink = false;
		for(int k = 0; k < championshipRacer[_championshipID-1].RacerToUse.Length ; k++)
		{
			
			if(championshipRacer[_championshipID-1].RacerToUse[k] == _racerID)
			{
				nink = true;
			}
		}
		return nink;
	}
	
	/*
	 Verify if racer has already win a race in the current championship
		IsRacerAlreadyInChampionship
		@ racerIDTemp : racerID
		
	*/
	public bool CheckRacerCurrentChampionship(int _racerIDTemp)
	{
		// True when the racer ID appears in column 0 of the standings; needs _championshipPoints
		// to be set.
		bool nink = false;
		
		for(int k = 0; k < (_championshipPoints.GetLength(0)) ; k++)
		{
			if(_championshipPoints[k,0] == _racerIDTemp)
			{
				nink = true;
			}
		}
		return nink;
	}

    /*
	 Full wipe and init of the championship
		championshipID : 1-4
	*/
	
    public void SetupNewChampionship(int championshipID)
    {
    	// Resets to race 1 with every racer at 0 points.
    	_championshipID = championshipID;
		_championshipRace = 1;
		_championshipPoints = new int[GetNumberRacerCurrentChampionship(), 2];
    	
		//Eviter effet de bord de la personne en position 1, car si la personne 1 bat le record, elle occupera la 1ere position, et les autres saffichent dans l'ordre
		for(int i=(GetNumberRacerCurrentChampionship()-1); i>= 0 ; i--)
        {
			_championshipPoints[i,0] = championshipRacer[championshipID-1].RacerToUse[i];
			_championshipPoints[i,1] = 0;
        }
		
		// A player racer that is not on the cup's list replaces the racer in row 0; a listed racer
		// keeps its own row.
		if(CheckRacerBaseForChampionship() == false)
		{
			_championshipPoints[0,0] = _racerID;
		}
		
		RaceTime = new float[GetNumberRacerCurrentChampionship()];
		
        DebugChampionship(ChampionshipPoints);
		// Persists the zeroed standings under race 1 and updates the player's saved cup and race.
		SaveChampionship();
		
      
    }
	
    public void NextChampionship()
    {
        // Rebuilds the cup given by _championshipID, so ChampionshipID must be changed first to
        // move to a different cup.
        SetupNewChampionship(_championshipID);
    }
	

    /*
	 Resume to the last known state of the championship
	*/
    public void ResumeChampionship()
    {
        // Cup, race and racer come from the saved player data; standings come from PlayerPrefs and
        // are not written back here.
        _racerID = _playerInfo.racerID;
        _championshipID = _playerInfo.championshipID;
		_championshipRace = _playerInfo.championshipRace;
		_championshipPoints = new int[GetNumberRacerCurrentChampionship(), 2];

        for (int i = 0; i < GetNumberRacerCurrentChampionship(); i++)
        {
            _championshipPoints[i, 0] = PlayerPrefs.GetInt("RacerID"+_championshipID +i);
            // Scores are keyed by racer ID, not row: in cup 2 with racer 7 in a row, the score key
            // is "RacerScore27".
            _championshipPoints[i, 1] = PlayerPrefs.GetInt("RacerScore" + _championshipID + _championshipPoints[i,0]);
        }
		
		RaceTime = new float[GetNumberRacerCurrentChampionship()];
		
		DebugChampionship(ChampionshipPoints);
		
    }
	
	
	/*
	 Based on the name it saves Point System for the Championship for the current Race
	*/
    public void SaveChampionship()
    {
        // Writes three layers for each racer: row keys for ResumeChampionship, the GameScoreData
        // snapshot of the current race, and the Data keys that InitializeGameScoreData reads back.
        // Needs _championshipRace between 1 and 3.
        for (int i = 0; i < GetNumberRacerCurrentChampionship(); i++)
        {
            PlayerPrefs.SetInt("RacerID" + _championshipID + i, _championshipPoints[i, 0]);
            PlayerPrefs.SetInt("RacerScore" + _championshipID + _championshipPoints[i,0], _championshipPoints[i, 1]);
		
			GameScoreData[_championshipID-1].RaceScoreData[_championshipRace-1].RacerID[i] = _championshipPoints[i,0];
			GameScoreData[_championshipID-1].RaceScoreData[_championshipRace-1].Score[i] = _championshipPoints[i,1];

			//Use Playerprefs because 2d arrays doesnt survive after switching levels

			PlayerPrefs.SetInt("DataRacerID" + (_championshipID-1) + (_championshipRace-1) + i, GameScoreData[_championshipID-1].RaceScoreData[_championshipRace-1].RacerID[i]);
			PlayerPrefs.SetInt("DataScore" + (_championshipID-1) + (_championshipRace-1) + i, GameScoreData[_championshipID-1].RaceScoreData[_championshipRace-1].Score[i]);
		}		
		
		// True whenever RacerID is not 0; the player's row is found by ID, and if it is absent row
		// 0's points are added.
		if(RacerID-1 != -1)
		{
			int j = 0;
			for(int k = 0; k < (_championshipPoints.GetLength(0)) ; k++)
			{
				if(_championshipPoints[k,0] == RacerID)
				{
					j = k;
				}
			}
			sessionScore = sessionScore + _championshipPoints[j,1];
		}
		
		// Saving cup, race and racer here lets the next Start resume from this point.
		_playerInfo.racerID = _racerID;
		_playerInfo.championshipID = _championshipID;
		_playerInfo.championshipRace = _championshipRace;
		DataManager.SaveInfo(_playerInfo);
    }

    /// <summary>
    /// Logs each row as index, racer ID and points; the row count comes from the current cup, so
    /// the array needs at least that many rows.
    /// </summary>
    public void DebugChampionship(int[,] champStandings)
    {
        string champInfo = "_championshipPoints { ";
        for (int i = 0; i < GetNumberRacerCurrentChampionship(); i++)
        {
            champInfo += i + " [ ";
            champInfo += champStandings[i, 0];
            champInfo += ", ";
            champInfo += champStandings[i, 1];
            champInfo += " ]";
            if (i < 9)
            {
                champInfo += ", ";
            }
        }
        champInfo += " }";
        Debug.Log(champInfo);
    }
		
	/// <summary>
	/// Resets lap and clock state and clears the pause flag for a new race; scene objects are
	/// looked up only while their cached value is missing.
	/// </summary>
	void InitializeVariables() {
		//GAME state
		_lapTimes = new System.Collections.ArrayList();
		_currentTime = 0;
		_storedTime = 0;
		_totalLapTime = 0;
		_currentLap = 1;
		_paused = false;
		
		if(!mRaceHUD)
		{
			mRaceHUD = GameObject.Find("RaceHUD");
		}

		if(!inGameMenu)
		{
			inGameMenu = GameObject.Find("MenuInGame");
		}
		
		if(!raceCreatorManager)
		{
			// The "__RaceCreatorManager" object must exist, or GetComponent is called on null and
			// throws.
			raceCreatorManager = GameObject.Find("__RaceCreatorManager").GetComponent<RaceCreator>();
		}
	}
	
	/// <summary>
	/// Must run before laps or positions change: EndLap compares against _nbLaps and
	/// ChangePlayerPosition clamps to _nbRacers.
	/// </summary>
	public void SetRace(int aPlayerPosition, int aNumberOfLap, int aNbRacers) {
		
		_playerPosition = aPlayerPosition;
		_nbLaps = aNumberOfLap;
		_nbRacers = aNbRacers;
	}
	
	public void StartTimer() {
		_timerActive = true;
		// Update measures from this moment, added to any _storedTime from an earlier pause.
		_initialTime = Time.time;
	}

	public void EndTimer() {
		_timerActive = false;
	}
	
	bool _paused;
	
	float mSavedTimeScale;
	
	/// <summary>
	/// Toggles pause: pausing freezes the clock and sets timeScale to 0, resuming restores the old
	/// scale and restarts timing from now. Paused at 42.3 s and resumed when Time.time is 100, the
	/// clock reads Time.time - 100 + 42.3.
	/// </summary>
	public void Pause() {
		

		if (!_paused) {
			
			SoundManager.Instance.Pause( true );
			
			MenuInGameManager.Instance.ActivatePauseMenu();
			
			_timerActive = false;
			// Keeps the elapsed time so the resume branch can continue from it.
			_storedTime = _currentTime;

			// Saves the current scale so resuming restores it rather than assuming 1.
			mSavedTimeScale = Time.timeScale;
			Time.timeScale = 0;

			_paused = true;

		}
		else {
			
			MenuInGameManager.Instance.HidePauseMenu();
			
			_timerActive = true;
			_initialTime = Time.time;
			Time.timeScale = mSavedTimeScale;
			
			SoundManager.Instance.Pause( false );

			_paused = false;
		}
	}
	
	public void EndLap(int currentLap)
	{
		// The lap split is the current time minus all earlier laps: finishing lap 1 at 60 s gives
		// 60, lap 2 at 125 s gives 65.
		float recordTime = _currentTime;
		float _lastTime = recordTime - _totalLapTime;
		
		Debug.Log("***" + _lapTimes.Count + ":::" + currentLap);
		//save lap time
		if (_lapTimes.Count <= currentLap - 1) { // This condition allow us to save the best race time in case we cross several time the final checkpoint
			_lapTimes.Add(_lastTime);
			_totalLapTime += _lastTime;	
		} else return;
		
		
		//move to next lap
		_currentLap++;
		
		//if race is finished, then end timer
		if (_currentLap > _nbLaps) {
		SoundManager.Instance.FadeOutMusic( false );
			EndTimer();
		}
		else  
          UpdateLapCounter();
	}
	

	/// <summary>
	/// Sends the level-start event, activates the race, resets lap state and then shows the HUD;
	/// "spr_WrongWay" must exist in the scene.
	/// </summary>
	public void StartRace() {
		Instantiate(WaitForStreamingLevelPrefab);
		
		StartLevelCall();
		
		_raceActive = true;
		
		InitializeVariables();
        UpdateLapCounter();
		UpdatePositionDisplay();
		
        RaceHUD.SetActiveRecursively(true);
		
		GameObject.Find("spr_WrongWay").GetComponent<UISprite>().enabled = false;
	}

	/// <summary>
	/// Sends the level-end event before hiding the HUD and loading the post-race scene.
	/// </summary>
	public void EndRace() {
		Instance.EndLevelCall();
		
		_timerActive = false;
		_raceActive = false;
		HudIsVisible(false);
		
		//End of the race : load post race scene
		
		WaitForStreamingLevel.Instance.StartToLoad("02-PostRaceMenu");
	}

    /// <summary>
    /// Stops the race and returns to the main menu without sending a level-end event.
    /// </summary>
    public void CancelRace()
    {
        _timerActive = false;
        _raceActive = false;
        HudIsVisible(false);

    	WaitForStreamingLevel.Instance.StartToLoad("01-MainMenu_Styled");
    }

	public void ChangePlayerPosition(int newPosition) {
		// Keeps the position within 1 to the racer count: 0 becomes 1, and 12 with 8 racers
		// becomes 8.
		_playerPosition = Mathf.Clamp(newPosition, 1, _nbRacers);

		UpdatePositionDisplay();
	}
	
    public void PrepareRace()
    {
        // GetFSMIntValue returns -1 for a missing variable. A cup value of 0 keeps the current
        // cup; any other value, including -1, replaces it.
        _modeID        = GetFSMIntValue(ModeIDGlobalName);
        if(GetFSMIntValue(ChampionshipIDGlobalName) != 0)
        {
			_championshipID = GetFSMIntValue(ChampionshipIDGlobalName);
		}
        _trackID = GetFSMIntValue(TrackIDGlobalName);


        //Change Avatar and Name
		UpdateRacerNameDisplay();
		UpdateRacerAvatarDisplay();
    }
	
	/// <summary>
    /// Used when the group directly launch the track four testing
    /// </summary>
    public void PrepareRaceStandAlone()
    {
		// Refreshes the name and avatar from the current _racerID without reading the FSM.
		UpdateRacerNameDisplay();
		UpdateRacerAvatarDisplay();
    }
	
    /// <summary>
    /// Use this when you finish the race
    /// </summary>
    public void NextRace()
    {
        // The race counter is advanced before saving, so the standings are stored under the new
        // race; needs LoadChampionship to have created the track manager.
        _championshipRace++;
		_championshipInstancied.GetComponent<ChampionshipTrackManager>().StepToNextRace();
    	SaveChampionship();
    }

    /// <summary>
    /// Use this when you want to load des next race
    /// </summary>
    public void LoadNextRace()
    {
        SoundManager.Instance.FadeOutMusic( true );
        // The next scene name comes from the track manager instance made in LoadChampionship.
        WaitForStreamingLevel.Instance.StartToLoad(_championshipInstancied.GetComponent<ChampionshipTrackManager>().GetNextRaceScene());
    }

    /// <summary>
    /// Use this when the championship is finished, to reset total racetime for each racer in the current championship
    /// </summary>
    public void ClearChampionship()
    {
        // Sets the race to 0 and resets the track manager; the next SaveChampionship needs a race
        // from 1 to 3 again.
        _championshipRace = 0;
        _championshipInstancied.GetComponent<ChampionshipTrackManager>().ResetChampionship();
    }
	
	public void SelectRace(int aRaceId) {
		PlayMakerFSM fsmComponent = GameObject.Find( "MenuController" ).GetComponent<PlayMakerFSM>();
		
		// Sets every string variable named "RaceToLoad" on MenuController to the scene name below.
		foreach( HutongGames.PlayMaker.FsmString fsmString in fsmComponent.FsmVariables.StringVariables ) {
			if( fsmString.Name == "RaceToLoad" )
				fsmString.Value = "95-Alex_Dev_OK";
		}
		
	}
	
	public void DisplayBestTimes() {
		TrackSelectionManager trackSelectionManager = GameObject.Find( "03-TrackSelect" ).GetComponent<TrackSelectionManager>();
	}
	
	public bool CompareBestLapTime(int trackID, float bestLapTime) {
		bool hasBeatTheRecord = false;
		
		Debug.LogWarning("GameManager.CompareBestLapTime() => " + _playerInfo.BestLap.Count.ToString() + " best lap times | trackID : " + trackID.ToString());
		// trackID is one-based; only a strictly lower time is a record, so an equal time returns
		// false and saves nothing.
		if((float)_playerInfo.BestLap[trackID - 1] > bestLapTime) {
			hasBeatTheRecord = true;
			_playerInfo.BestLap[trackID - 1] = bestLapTime;
			DataManager.SaveInfo(_playerInfo);
			
		}
		
		return hasBeatTheRecord;
	}
	
	public bool CompareBestRaceTime(int trackID, float bestRaceTime) {
		bool hasBeatTheRecord = false;
		
		// Same rule as the lap check: a strictly lower race time replaces the stored one and is
		// saved at once.
		if((float)_playerInfo.BestRace[trackID - 1] > bestRaceTime) {

			hasBeatTheRecord = true;
			_playerInfo.BestRace[trackID - 1] = bestRaceTime;
			DataManager.SaveInfo(_playerInfo);
		}
		
		return hasBeatTheRecord;
	}
	
	int GetFSMIntValue(string variableName){
		// Stays -1 when the FSM has no variable with that name; with duplicate names the last
		// match wins.
		int value = -1;
		PlayMakerFSM fsmComponent = GameObject.Find( "MenuController" ).GetComponent<PlayMakerFSM>();
		
		foreach( HutongGames.PlayMaker.FsmInt fsmInt in fsmComponent.FsmVariables.IntVariables ) {
			if(fsmInt.Name == variableName){
				value = fsmInt.Value;
			}
		}
		return value;
	}

	/**
	 * Convert a time value to a displayable time value
	 * @param	timeValue	the time value in seconds
	 * @result				displayable value
	 */
	public static string TimeValueToDisplay( float timeValue ) {
		// Fractions are dropped: 125.7 s gives 2 minutes and 5 seconds, shown as "2:05", and 3600
		// s shows "60:00".
		int minutes = Convert.ToInt32( Mathf.Floor( timeValue / 60f ) );
		int seconds = Convert.ToInt32( Mathf.Floor( timeValue - ( minutes * 60 ) ) );

		return String.Format( "{0:0}:{1:00}",
			minutes,
			seconds
		);
	}

	#region game_api

	public static KeyCode powerUpKey = KeyCode.Space;
	public static KeyCode stopCamFlyingKey = KeyCode.DownArrow;
	public static KeyCode pauseKey = KeyCode.P;
	public static KeyCode alternativePauseKey = KeyCode.Escape;

	public static int gameID = 0;
	
	public void StartGameCall(){

		// Payload is "0|", the session score and the game time in milliseconds, encrypted with
		// gameID as the key string.
		string encryptedString = com.cytera.games.minigameapi.util.StringCrypt.encrypt("0|" +sessionScore +"|" +Mathf.Floor(Time.time * 1000), gameID.ToString(),true,true);

		// The second send starts while the first is waiting, so it is stored as pending and goes
		// out when the first one's half second ends.
		StartCoroutine( SendMessageToBrowser("cyteraGamesSendMessage","startGame",encryptedString) );

		StartCoroutine( SendMessageToBrowser("startGame","dxdcontent",encryptedString) );
	}
	
	public void EndGameCall(){
		
		string encryptedString = GetEncryptedString();
		
		StartCoroutine( SendMessageToBrowser("cyteraGamesSendMessage","endGame",encryptedString) );
		
		StartCoroutine( SendMessageToBrowser("endGame","dxdcontent",encryptedString) );
		
	}
	
	public void StartLevelCall(){
		
		string encryptedString = GetEncryptedString();
		
		StartCoroutine( SendMessageToBrowser("cyteraGamesSendMessage","startLevel",encryptedString) );
		
		StartCoroutine( SendMessageToBrowser("startLevel","dxdcontent",encryptedString) );
	}
	
	public void EndLevelCall(){
		
		string encryptedString = GetEncryptedString();
		
		StartCoroutine( SendMessageToBrowser("cyteraGamesSendMessage","endLevel",encryptedString) );
		
		StartCoroutine( SendMessageToBrowser("endLevel","dxdcontent",encryptedString) );
	}
	
	public void PromoCodeCall(string code){
		
		string encryptedString = com.cytera.games.minigameapi.util.StringCrypt.encrypt(code + "|" + Mathf.Floor(Time.time * 1000), gameID.ToString(),true,true);

		StartCoroutine( SendMessageToBrowser("cyteraGamesSendMessage",code,encryptedString) );

		StartCoroutine( SendMessageToBrowser("submitGameEvent","dxdcontent",encryptedString) );
		
	}
	
	public string GetEncryptedString(){
		int trackNumber = 0;
		if(Instance.ModeID == 1){
			// In cup mode the track number counts across cups: cup 2, race 3 gives 3 + 1 * 3 = 6.
			trackNumber = ChampionshipRace + ((_championshipID-1)*3);
		}else{
			trackNumber = TrackID;
		}
		return com.cytera.games.minigameapi.util.StringCrypt.encrypt(trackNumber + "|" + sessionScore +"|" +Mathf.Floor(Time.time * 1000), gameID.ToString(),true,true);
	}

	public static bool canSendMessage = true;

	/// <summary>
	/// Calls the page function named arg1 with arg2 and arg3, then blocks other sends for half a
	/// second. A call arriving during that wait only stores its arguments, overwriting any earlier
	/// pending ones, and the running coroutine sends them after its wait.
	/// </summary>
	public static IEnumerator SendMessageToBrowser(string arg1, string arg2, string arg3)
	{
		// Stock last values sendMessage
		if( !canSendMessage )
		{
			otherArg1 = arg1;
			otherArg2 = arg2;
			otherArg3 = arg3;
		}else{
			canSendMessage = false;
			Application.ExternalCall(arg1,arg2,arg3);
			yield return new WaitForSeconds(0.5F);

			canSendMessage = true;

		}

		//Check if there is unviewed sendMessage
		if( canSendMessage && !string.IsNullOrEmpty(otherArg1))
		{
			canSendMessage = false;
			Application.ExternalCall(otherArg1,otherArg2,otherArg3);
			yield return new WaitForSeconds(0.5F);
			otherArg1 = string.Empty;
			otherArg2 = string.Empty;
			otherArg3 = string.Empty;
			canSendMessage = true;
		}
	}
	#endregion
	
	public void FadeOutWhite( float time ) {
		// Tweens the white overlay to fully transparent over the given seconds.
		iTween.FadeTo(fadeWhiteScreen.gameObject,iTween.Hash("amount",0f,"time",time,"easetype",iTween.EaseType.easeInOutQuad));
	}
	
	public void FadeInWhite( float time ) {
		// Tweens the white overlay to half opacity.
		iTween.FadeTo(fadeWhiteScreen.gameObject,iTween.Hash("amount",0.5f,"time",time,"easetype",iTween.EaseType.easeInOutQuad));
	}
	
	public void FadeOutBlack( float time ) {
		// Tweens the black overlay to half opacity.
		iTween.FadeTo(fadeBlackScreen.gameObject,iTween.Hash("amount",0.5f,"time",time,"easetype",iTween.EaseType.easeInOutQuad));
	}
	
	public void FadeInBlack( float time ) {
		// Tweens the black overlay to fully transparent.
		iTween.FadeTo(fadeBlackScreen.gameObject,iTween.Hash("amount",0f,"time",time,"easetype",iTween.EaseType.easeInOutQuad));
	}
	
	/// <summary>
	/// While racing, advances the clock label each frame and lets either pause key pause the game;
	/// resuming goes through another Pause call.
	/// </summary>
	void Update() {
		if (_raceActive) {
			if (_timerActive) {
				_currentTime = Time.time - _initialTime + _storedTime;
				raceTimeLabelUI.text = TimeValueToDisplay( _currentTime );
			}
			if( Input.GetKeyDown( pauseKey ) || Input.GetKeyDown( alternativePauseKey ) ) {
				if( !_paused && _raceActive ) this.Pause(); 
			}
		} else {
			raceTimeLabelUI.text = TimeValueToDisplay( 0f );
		}
	}


    void UpdateLapCounter() {
        // Shows "Lap 2/3" style text while laps remain and the final-lap text once _currentLap
        // reaches _nbLaps; English fallbacks cover missing translations.
        if (_currentLap<_nbLaps)
        {
            string lang = Language.Get(Language.LanguageText.txtLap);
	        if( lang == string.Empty )
		        lang = "Lap";
            
            PlayerLapLabel.text = string.Format("{0} {1}/{2}", lang, _currentLap, _nbLaps);
        }
        else
        {
            string lang = Language.Get(Language.LanguageText.txtFinalLap);
	        if( lang == string.Empty )
		        lang = "Final lap";
            
            PlayerLapLabel.text = lang;
        }
    }
    
	/// <summary>
	/// Maps 1 to 11 to fixed display names; any other value returns an empty string.
	/// </summary>
	public static string GetRacerName(int position) {
		if(position == 1)
			return "Taffyta Muttonfudge";
		else if(position == 2)
			return "Swizzle “The Swizz” Malarkey";
		else if(position == 3)
			return "Rancis Fluggerbutter";
		else if(position == 4)
			return "Gloyd Orangeboard";
		else if(position == 5)
			return "Adorabeezle Winterpop";
		else if(position == 6)
			return "Jubileena Bing-Bing";
		else if(position == 7)
			return "Minty Zaki";
		else if(position == 8)
			return "Snowanna Rainbeaux";
		else if(position == 9)
			return "Candlehead";
		else if(position == 10)
			return "Crumbelina Di Carmello";
		else if(position == 11)
			return "King Candy";
		else return string.Empty;
	}
	
	void UpdatePositionDisplay() {
		// Position 3 selects the sprite "Position_3", so the atlas needs one sprite for each
		// possible position.
		PlayerPositionSprite.spriteName = "Position_" + _playerPosition;
	}

    void UpdateRacerNameDisplay()
    {
        // Racer 4 selects "AvatarName_4"; MakePixelPerfect then resizes the sprite to its source
        // size.
        PlayerNameSprite.spriteName = "AvatarName_" + _racerID;
        PlayerNameSprite.MakePixelPerfect();
      
    }
    void UpdateRacerAvatarDisplay()
    {
    }
	
	public void HudIsVisible(bool aIsVisible) {
		// The menu is toggled only once it has been found; the HUD is always toggled.
		if(inGameMenu)
		{
			inGameMenu.SetActiveRecursively(aIsVisible);
		}
		RaceHUD.SetActiveRecursively(aIsVisible);
	}
	
	public void InGameIsVisible(bool aIsVisible) {
		inGameMenu.SetActiveRecursively(aIsVisible);
	}
	
	public void LoadChampionship() {
		
		// Race 1 means the cup is starting, so the standings are wiped to zero before the track
		// manager is made.
		if (_championshipRace == 1)  SetupNewChampionship(_championshipID);
		
		// Destroys any previous track manager so only one instance exists.
		if(_championshipInstancied) {
			Destroy(_championshipInstancied.gameObject);
		}
		
		// Picks the prefab for the current cup, so Championship needs one entry for each cup
		// number.
		_championshipInstancied = Instantiate(Championship[_championshipID-1]) as GameObject;
		_championshipInstancied.name = "__championshipTrackManagerInstancied";
		_championshipInstancied.GetComponent<ChampionshipTrackManager>().LoadCurrentRace();
		
		// Loads the scene the new manager names, then fades out the menu music.
		WaitForStreamingLevel.Instance.StartToLoad(_championshipInstancied.GetComponent<ChampionshipTrackManager>().GetNextRaceScene());
		SoundManager.Instance.FadeOutMusic( true );
	}

	public bool IsTrackReversed() {
		// Requires LoadChampionship to have created the track manager.
		return _championshipInstancied.GetComponent<ChampionshipTrackManager>().GetRaceDirection();
	}
	
	public UISprite GetReadySetGoSprite() {
		return readySetGoSprite;
	}
	
	public int getRacerPosition(int RacerID)
	{

		// Returns the one-based rank of the racer, or -1 if absent. The sorted standings are built
		// once and reused until SortedChampionship is replaced.
		int position = -1;
        if (_sortedChampionship == null)
        {
            _sortedChampionship = SortChampionship(_championshipPoints);
        }
	
		// Length counts every cell, so halving it gives the row count.
		for(int j = 0; j < _sortedChampionship.Length/2 ; j++)
		{
			if(RacerID == _sortedChampionship[j,0])
			{
				position = j+1;
			}
		}
		
		return position;
	}

	//Sort points of championship from biggest score to lowest
    private int[,] SortChampionship(int[,] champStandings)
    {

        // Works on a copy so marking picked rows does not change the caller's standings.
        int[,] _champStandingsTemp = new int[champStandings.GetLength(0), champStandings.GetLength(1)];
        
        for (int i = 0; i < champStandings.GetLength(0); i++)
        {
            _champStandingsTemp[i, 0] = champStandings[i, 0];
            _champStandingsTemp[i, 1] = champStandings[i, 1];
        }

		
		
		
		
		
		int[,] _sortedChampionship = new int[champStandings.GetLength(0), champStandings.GetLength(1)];

        // Selection sort: each pass takes the highest remaining score. Strictly greater means ties
        // keep row order: scores 3, 7, 7, 1 sort as rows 1, 2, 0, 3.
        for (int i = 0; i < GameManager.Instance.GetNumberRacerCurrentChampionship(); i++)
		{
		    int positionIndex = -1;
		    int positionRacerID = -1;
		    int positionScore = -1;

			
           for (int j = 0; j < GameManager.Instance.GetNumberRacerCurrentChampionship(); j++)
           {
               if (_champStandingsTemp[j, 1] > positionScore)
               {
                   positionIndex = j; positionRacerID = _champStandingsTemp[j, 0]; positionScore = _champStandingsTemp[j, 1];
               }
           }
           if (positionIndex != -1)
           {
               // Marks the picked row with -1 so later passes skip it.
               _champStandingsTemp[positionIndex, 1] = -1;

           _sortedChampionship[i, 0] = positionRacerID;
           _sortedChampionship[i, 1] = positionScore;
           }


        }
				
        return _sortedChampionship;

    }

	
	public bool EnterCode(string code, out string message, out bool disapearScreen)
    {
        message = string.Empty;

        // Compared ignoring case; a null code throws. The first correct entry unlocks the racer,
        // saves the flag, tells the page and returns true.
        if (code.ToLower() == KingCandyHackName.ToLower())
        {
        	disapearScreen = true;
            if (kingCandyUnlocked == false)
            {
            	string lang = Language.Get(Language.LanguageText.Promocode_KingCandy);
	        	if( lang == string.Empty )
		        	lang = "King Candy unlocked";
                message = lang;
                
                kingCandyUnlocked = true;
                PlayerPrefs.SetInt("KingCandyUnlocked", 1);
                PromoCodeCall("kingcandy");
            }
            else
            {
                string lang = Language.Get(Language.LanguageText.Promocode_AlreadyInUse);
	        	if( lang == string.Empty )
		        	lang = "Code already activated!";
                message = lang;
                // A repeat of the correct code returns false but still closes the screen, unlike a
                // wrong code.
                return false;
            }
        }
        else
        {
        	disapearScreen = false;
            string lang = Language.Get(Language.LanguageText.Promocode_Wrong);
	        if( lang == string.Empty )
		        lang = "Invalid Code!";
            message = lang;
            return false;
        }
		return true;

    }
    
    public void ActivateReturnChooseRacer()
    {
    	returnToChooseRacer = true;
    }
}
