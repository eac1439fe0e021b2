using UnityEngine;
using System.Collections;
using System;
using HutongGames.PlayMaker;

public class PostRaceManager : MonoBehaviour{
	/// <summary>
	/// Finishing positions at or under this value count as a win. A win earns points, unlocks the
	/// next race and advances the cup. A worse position only allows a replay.
	/// </summary>
	private const int MINIMAL_POSITION = 3;
	
	//Components
	private GameManager _gm;
	#region Variables

	//Get the different informations
	private int _position;
	/// <summary>
	/// Racer IDs in finishing order, where index 0 is the winner. Only set in championship mode.
	/// </summary>
	private int[] _positions;
	/// <summary>
	/// One-based rank of the player in the sorted cup table. SortChampionship writes it as a side
	/// effect, so it is only valid after a sort has run.
	/// </summary>
	private int _positionChampionship;

	/// <summary>
	/// Boxed lap times. Every element is unboxed with (float), so each entry must be a boxed float
	/// or the cast throws.
	/// </summary>
	private System.Collections.ArrayList _lapTimes;
	
	private int _racerID;
	private int _modeID;
	private int _championshipID;
	private int _championshipRace;
	private int _trackID;
	private string _fsmEventToCall;

	//points for each position
	private int[] _points = new int[] {15,12,10,7,3,0,0,0,0,0};

	//Ramdomized values
	int[] _cheerLevels = new int[] {3, 5};//here we identify the places that go to a certain level of 
	//cheer: quenter race if pos = or lower than 3, super quenter race if pos = or lower than 5.

	//number of races in a championship
	private int _racesPerChampionship = 3;

	//last Championship number
	private int championshipNumber = 4;

	//Score in old championship
	private int[,] _oldScore;

	//Show current Cyop Racer in menu
	public UILabel[] lblTopScoreList;
	/// <summary>
	/// Each label array is indexed by place, so each needs at least as many entries as the largest
	/// cup's racer count.
	/// </summary>
	public UILabel[] lblTopRacersList;
	public UILabel[] lblTopPositionList;
	public UISprite[] lblTopPositionMarkerList;

	//Championship
	public UISprite sptChampionshipBackground;
	public UISprite sptChampionshipPlayerMarker;
	public GameObject btnChampionshipNext;
	public GameObject lblChampionshipCurrentRace;
	public GameObject lblChampionshipResult;
	public GameObject lblChampionshipScore;
	public GameObject lblChampionshipSubtitle1;
	public GameObject lblChampionshipTitle;

	//SuperQuenter Race
	public UILabel[] lblFinalTopScoreList;
	public UILabel[] lblFinalTopRacersList;
	public UILabel[] lblFinalTopPositionList;
	public UISprite[] lblFinalTopPositionMarkerList;
	public UISprite sptFinalBackground;
	public UISprite sptFinalPlayerMarker;
	public GameObject btnFinalMainMenu;
	public GameObject btnFinalNext;
	public GameObject lblFinalTrophy;
	public GameObject lblFinalResult;
	public GameObject lblFinalScore;
	public GameObject lblFinalSubtitle;
	public GameObject lblFinalTitle;
	public GameObject lblFinalTitle2;

	//Race
	public UILabel[] lblRaceTopScoreList;
	public UILabel[] lblRaceTopScoreAddList;
	public UILabel[] lblRaceTopTimeList;
	public UILabel[] lblRaceTopRacersList;
	public UILabel[] lblRaceTopPositionList;
	public UISprite[] lblRaceTopPositionMarkerList;
	public UISprite sptRaceBackground;
	public UISprite sptRacePlayerMarker;
	public GameObject btnRaceNext;
	public GameObject btnRaceMainMenu;
	public GameObject lblRaceResult;
	public GameObject lblRaceTime;
	public GameObject lblRaceScore;
	public GameObject lblRaceSubtitle;
	public GameObject lblRaceTitle;

	//Time Trial
	public UILabel lblTTLapRecordTime;
	public UILabel lblTTRaceRecordTime;
	public UILabel[] lblTimeTrialLapTimes;


	//Shared
	public UISprite background;
	#endregion

	// Trophy Variables 
	public GameObject lblEndGameTrophy;

	// This is a reference to the specific FSM that controls your game
	public PlayMakerFSM MenuController;

	// Game Manager 
	void Awake() {
		// The scene must contain an object named "__gameManager" with a GameManager before this
		// component wakes, or Start fails on a null reference.
		_gm = GameObject.Find("__gameManager").GetComponent<GameManager>();
	}
	
	// Get the various informations from the gameManager
	void Start () {
		// Everything is copied once here. Later changes in GameManager are not seen, except where
		// GameManager.Instance is read directly.
		_position = _gm.PlayerPosition;
		_lapTimes = _gm.LapTimes;
		_racerID = _gm.RacerID;
		_modeID = _gm.ModeID;
		_championshipID = _gm.ChampionshipID;
		_championshipRace = _gm.ChampionshipRace;
		_trackID = _gm.TrackID;

		// Set the button text to above
		if(_position > MINIMAL_POSITION)
		{
			// The player has lost the current race and we can only replay
			btnRaceNext.GetComponentInChildren<NGuiButtonLabelLocalize>().LocalizationKey = Language.LanguageText.buttonRestart;
			// Every localized lookup in this class treats an empty string as "no translation" and
			// falls back to a hard-coded English text.
			string text = Language.Get(Language.LanguageText.buttonRestart);
			if(text == string.Empty)
				text = "PLAY AGAIN";
			
			btnRaceNext.GetComponentInChildren<UILabel>().text = text;
			
			// NextRace is not called on this path, so the cup and race counters stay as they are
			// when the button fires this event.
			btnRaceNext.GetComponent<ButtonBehavior>().Event = "NextChampionshipRaceClick";
		}

		// Check if the championship is ending
		else if(_modeID == 1 && GameManager.Instance.ChampionshipRace == 3
			&& GameManager.Instance.ChampionshipID == championshipNumber)
		{
			// The player is on the last race of the superquenter championship
			// directly going to victory screen
			GameManager.Instance.EndGameCall();
		}
		
		// Because this is an else-if, a lost final race of the last cup never reaches EndGameCall.
		Debug.Log("PostRaceManager : Position :: " + _position + " | RacerID :: " + _racerID + " | ModeID :: " + _modeID + 
			" | ChampionshipID :: " + _championshipID + " | ChampionshipRace :: " + _championshipRace + " | TrackID :: " + _trackID);
		//if championship
		if(_modeID == 1) // it's a championship race
		{

			// Cup 1 keeps whatever background sprite the scene already has.
			if(GameManager.Instance.ChampionshipID == 2)
			{
				background.spriteName = "Background_Cakeway";
			}
			else if (GameManager.Instance.ChampionshipID == 3)
			{
				background.spriteName = "Background_FrostyRally";
			}
			else if (GameManager.Instance.ChampionshipID == 4)
			{
				background.spriteName = "Background_SugarRush";
			}

			// The names "RaceID" and "ChampionID" must match the FSM variables exactly. A name
			// that does not match is skipped silently.
			FsmInt[] _fsmVariablesInt = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>().FsmVariables.IntVariables;
			foreach (FsmInt _variable in _fsmVariablesInt)
			{
				if(_variable.Name == "RaceID")
				{
					_variable.Value = _championshipRace;
				}
				
				if(_variable.Name == "ChampionID")
				{
					_variable.Value = _championshipID;
				}
			}

			// Get the placement of the other racers (the have been generated by now)
			_positions = _gm.RacePositions;

			//Store old score for correct display
			_oldScore = SortChampionship(_gm.ChampionshipPoints);

			//Set the points in the championship table
			UpdateChampionshipStandings(_positions);

			// Get the race screen depending in the really I mean really the position 
			// for a little bit of drama
			DisplayRaceResultScreen();
			// Must run after DisplayRaceResultScreen and after UpdateChampionshipStandings. It
			// re-sorts the updated table, which sets _positionChampionship and SortedChampionship.
			// The layout and name code that follows reads both.
			DisplayChampionshipResultScreen();

			// Check if the race was the last of the championship and if the player won
			if(_championshipRace == _racesPerChampionship
				&& _position <= MINIMAL_POSITION)
			{	
				// The cup is reset and advanced only after the standings, unlock index and
				// displays above have used the current race and cup values. Moving this block
				// earlier would unlock and show the wrong race.
				btnChampionshipNext.GetComponent<ButtonBehavior>().Event = "ChampionshipConclusionClick";
				// GameManager and PlayerInfo are kept in step so the saved data matches the live
				// state.
				GameManager.Instance.ChampionshipRace = 1;
				GameManager.Instance.PlayerInfo.championshipRace = 1;

				// Check if it was the last championship
				if(GameManager.Instance.ChampionshipID == championshipNumber)
				{
					// Winning the last cup wraps back to cup 1.
					GameManager.Instance.ChampionshipID = 1;
					GameManager.Instance.PlayerInfo.championshipID = 1;
				}
				else
				{
					GameManager.Instance.PlayerInfo.championshipID++;
					GameManager.Instance.ChampionshipID++;
				}
				
				// Progress is saved only when a cup is finished with a win. Other wins save
				// nothing here.
				GameManager.Instance.DataManager.SaveInfo(GameManager.Instance.PlayerInfo);
				
			}
			else if(_position <= MINIMAL_POSITION)
			{
				//We class the player in the right position, and load the next race
				btnChampionshipNext.GetComponent<ButtonBehavior>().Event = "NextChampionshipRaceClick";
								
				// Advances to the next race immediately, so the button event only has to load it.
				GameManager.Instance.NextRace();
			}
		}
		else // it's a time trial
		{
			// Call the time trial menu
			DisplayTimeTrialResultScreen();
		}
	}

	#region Placement functions
	// Rearrange the championship table
	void UpdateChampionshipStandings(int[] racerPositions)
	{	
		// Add the points to the right racers (don't count the unqualified ones)
		for(int i = 0 ; i < GameManager.Instance.GetNumberRacerCurrentChampionship() ; i++)
		{
			// get the position of the ith placed racer
			int racerPosition = racerPositions[i];
			
			// Give points according to his place (list above)
			int pointsToAdd = _points[i];
			
			// Get his place in the championship list
			int index = FindRacerIDIndexInChampionship(_gm.ChampionshipPoints, racerPosition);

			// Add the points to the player only if the player won the race
			if(_position <= MINIMAL_POSITION)
			{
				// Update his points
				_gm.ChampionshipPoints[index, 1] += pointsToAdd;
			}
			
		}
		
		// The unlock index is zero-based over all races. For example, cup 2 race 3 gives (2-1)*3 +
		// 3 - 1 = 5. It reads GameManager.Instance.ChampionshipRace, which is still the race just
		// run because the reset in Start happens later.
		_gm.DebugChampionship(_gm.ChampionshipPoints);
		
		// Unlock next race if player won the race
		if(_position <= MINIMAL_POSITION)
			GameManager.Instance.SetRaceUnlocked((_championshipID - 1)*_racesPerChampionship
				+ GameManager.Instance.ChampionshipRace - 1, true);
	}
	
	// FindCarIndexInChampionship() takes the raceID and looks in the _championshipPoints table and returns the index of raceID. 
	int FindRacerIDIndexInChampionship(int[,] championshipStandings, int racerID)
	{	
		// Let's loop through _championshipPoints
		// Find the element with raceID in it
		// Return the index, [0,i] in [0, x]
		int index = -1;
		// Returns the first matching row, or -1 if the racer is not in the table.
		for(int i = 0 ; i < championshipStandings.GetLength(0) && index == -1 ; i++)
		{
			if(championshipStandings[i,0] == racerID)
			{
				// The caller uses this index directly in the points table, so a racer ID missing
				// from the standings makes the write go out of range.
				index = i;
			}
		}
		return index;
	}
	
	// Generate random positions for the little cars opponents so they seem to have been racing in their stand
	private int[] GenerateRandomRacerPositions(int nbPositions, int playerPosition, int playerRacerID)
	{
		// idea : everyone race. we know the player's id and position so we complete the remaining place
		// with a randomly generated list without the player's id
		int[] tempRacerPositions = new int[10];	// made according to the nb of racers
		// Slot 0 means free, since racer IDs are one-based. playerPosition must be between 1 and
		// nbPositions, and nbPositions must be at most 10.
		tempRacerPositions[playerPosition-1] = playerRacerID;

		System.Random rn = new System.Random();

		for(int i = 0 ; i < nbPositions ; i++)
		{
			// Each other racer ID from 1 to nbPositions gets a random free slot below nbPositions.
			// With the player's slot already taken, the IDs fill the remaining nbPositions-1 slots
			// exactly. If playerRacerID is outside 1..nbPositions, one more racer than there are
			// free slots is placed, and the retry loop never ends.
			if(i+1 != playerRacerID)
			{
				int randomIndex = rn.Next(0, nbPositions);
				// Retries until it hits a free slot. The last racers may need many draws.
				while(tempRacerPositions[randomIndex] != 0)
				{
					randomIndex = rn.Next(0, nbPositions);
				}
				tempRacerPositions[randomIndex] = i+1;
			}	
		}

		string result = string.Empty;
		for(int i = 0 ; i < tempRacerPositions.Length ; i++)
		{
			if(i > 0)
			{
				result += ", ";
			}
			result += tempRacerPositions[i];
		}



		// Slots from nbPositions up to 9 stay 0.
		return tempRacerPositions;
	}
	#endregion

	/// <summary>
	/// _fsmEventToCall must have been set by one of the Display methods before this runs.
	/// </summary>
	void DisplayProperResultsScreen()
	{
		// Or the position of the player so I'm wondering if the 
		// only thing we want is the player's position

		// I say depending of the position of the player the game display 
		// the corresponding results screen. Because imagine if the player 
		// loses the game at the end we display the result screen, te sound, 
		// the data and everything 3 times. Plus that's a bit of drama we need
		
		MenuController.SendEvent(_fsmEventToCall);
	}

	// Depending on the race position of the player call the corresponding menu
	void DisplayRaceResultScreen()
	{

		// Get the Suffix of the position
		string position_Suffix;
		
		// Get the Suffix of the Position
		string text = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtSuffixPosition" + (_position > 3 ? "Others" :_position.ToString())));
		
		// The suffix key is "txtSuffixPosition1", "2", "3" or "Others". Enum.Parse throws if the
		// enum has no member by that name, so the fallback below only covers an empty translation.
		if(text == string.Empty)
		{
			// First place falls back to no suffix at all, so it shows as "1".
			if(_position == 1)
				text = string.Empty;
			else if (_position == 2)
				text = "nd";
			else if (_position == 3)
				text = "rd";
			else if (_position > 3)
				text = "th";
		}
		
		// To store the race result calls depending on the option selected and the position
		_fsmEventToCall = "RaceResultsShow";

		// One-based race number across all cups. For example, cup 2 race 3 gives (2-1)*3 + 3 = 6.
		int currentChampRace = ((_championshipID-1)*_racesPerChampionship)
			 + _championshipRace;
		
		// Update the score for player top 3
		GetTopRacersScoreAdd(_gm.numberRacer[GameManager.Instance.ChampionshipID - 1]);
		
		if(_position <= 3)
		{
			position_Suffix = Language.Get(Language.LanguageText.txtRaceSubtitleWin);
			if(position_Suffix == string.Empty)
				position_Suffix = "YOU ARE %POSITION%!";
			
			lblRaceSubtitle.GetComponent<UILabel>().text = position_Suffix.Replace("%POSITION%",  _position.ToString() + text);
		}
		else
		{
			position_Suffix = Language.Get(Language.LanguageText.txtRaceSubtitleLose);
			if(position_Suffix == string.Empty)
				position_Suffix = "TRY AGAIN! YOU ARE %POSITION%!";
			
			lblRaceSubtitle.GetComponent<UILabel>().text = position_Suffix.Replace("%POSITION%",  _position.ToString() + text);
		}
		
		// GetTopLapTime clears each RaceTime entry after showing it. A second call in the same
		// race would show zeros.
		GetTopLapTime(_gm.numberRacer[GameManager.Instance.ChampionshipID - 1]);
		AdaptDisplayRace();
		// In championship mode, the overall race number above is used as the track ID for best
		// times.
		ManageBestTimes(_lapTimes, ((_championshipID-1)*_racesPerChampionship)
		                + _championshipRace);
		
	}

	// Fill and place in good category the different element in the ChampionshipResult (Same Side as Quenter Race)
	void DisplayChampionshipResultScreen()
	{
		///// SHARED DISPLAY /////
		string localizedString = Language.Get(Language.LanguageText.txtCurrentRace);
		if(localizedString == string.Empty)
			localizedString = "RACE %CURRENTRACE% OF %MAXRACE%";

		// This sort must come before GetTopRacersNames, which reads the SortedChampionship stored
		// here. It also sets _positionChampionship, which the layout methods below read.
		GetTopRacersScoreTotal(_gm.numberRacer[GameManager.Instance.ChampionshipID - 1]);
		GetTopRacersNames(_gm.numberRacer[GameManager.Instance.ChampionshipID - 1]);

		lblChampionshipCurrentRace.GetComponent<UILabel>().text = localizedString.Replace("%CURRENTRACE%", _championshipRace.ToString()).Replace("%MAXRACE%", _racesPerChampionship.ToString());

		// The last race of a cup uses the final layout, and every other race uses the standings
		// layout.
		if(_championshipRace == _racesPerChampionship)
			AdaptDisplayFinal();
		else
			AdaptDisplayChampionship();

		string position_Suffix;
		
		// Get the Suffix of the Position
		string text = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtSuffixPosition" + (_positionChampionship > 3 ? "Others" :_positionChampionship.ToString())));
		
		if(text == string.Empty)
		{
			if(_positionChampionship == 1)
				text = string.Empty;
			else if (_positionChampionship == 2)
				text = "nd";
			else if (_positionChampionship == 3)
				text = "rd";
			else if (_positionChampionship > 3)
				text = "th";
		}
		localizedString = Language.Get(Language.LanguageText.txtChampionshipSubtitle2);
		if(localizedString == string.Empty)
			localizedString = "%POSITION% PLACE";
		
		UILabel lblChampionshipSubtitle1_UILabel = lblChampionshipSubtitle1.GetComponent<UILabel>();
		// Appends to the label's existing text, so calling this twice duplicates the place text.
		lblChampionshipSubtitle1_UILabel.text += " " + localizedString.Replace("%POSITION%", _positionChampionship.ToString() + text);
		
		localizedString = Language.Get(Language.LanguageText.txtRaceSubtitleWin);
		if(localizedString == string.Empty)
			localizedString = "YOU ARE %POSITION%!";
		
		lblFinalSubtitle.GetComponent<UILabel>().text = localizedString.Replace("%POSITION%", _positionChampionship.ToString() + text);
	}

	// Fill and place in good category the different element in the TimeTrialResult
	void DisplayTimeTrialResultScreen()
	{
		// Definition of the the button click
		_fsmEventToCall = "TimeTrialResultsShow";

		// Check if the player sets a new time
		ManageBestTimes(_lapTimes, _trackID);

		// The best lap and the overall best time are displayed in the score

		GetBestTimes(_trackID, lblTTLapRecordTime, lblTTRaceRecordTime);
		GetLapTimes(_lapTimes);

	}

	#region Text Display From position Functions
	// Get 1 for 1st, 3 for 3rd, 4 for 4th...
	string GetPlayerTextPosition(int playerPosition)
	{
		// Get the Suffix of the Position
		string text = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtSuffixPosition" + (playerPosition > 3 ? "Others" :playerPosition.ToString())));

		if(text == string.Empty)
		{
			if(playerPosition == 1)
				text = string.Empty;
			else if (playerPosition == 2)
				text = "nd";
			else if (playerPosition == 3)
				text = "rd";
			else if (playerPosition > 3)
				text = "th";
		}

		// return it
		return playerPosition.ToString()+text;
	}
	
	// Might not be usefull
	/*  return the cheer marker*/
	string GetCheerMessage(int playerPosition, int[] aCheerLevels)
	{
		// Cheer levels {3, 5} give: position 2 → index 1, position 4 → index 2, position 6 → stays
		// 3. The text key is "txtCheer" plus the index.
		int index = 3;
		bool found = false;
		// Count from 1 to 4 (to be able to display the right localized text)
		// we have: 1-3; 4-5; 6-8
		for(int i = 0 ; i < aCheerLevels.Length && !found ; i++)
		{
			if(playerPosition <= aCheerLevels[i])
			{
				found = true;
				index = i+1; //+1 as
			}
		}
		
		string result = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtCheer" + index));
		
		if(result == string.Empty)
		{
			if(index == 1)
				result = "Awesome!";
			else if (index == 2)
				result = "So close!";
			else if (index == 3)
				result = "Better luck next time";
		}
		
		return result;
	}
	
	// Generate a string with all the suffix 
	string GetOrdinalNames(int nbItems)
	{
		string result = string.Empty;

		// Builds lines such as "1\n2nd\n3rd\n4th", separated by newlines with no trailing one.
		for(int i = 1 ; i <= nbItems ; i++)
		{
			if(i > 1)
			{
				result += "\n";
			}
			
			string position_suffix = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtSuffixPosition" + (i > 3 ? "Others" :i.ToString())));
			
			if(position_suffix == string.Empty)
			{
				if(i == 1)
					position_suffix = string.Empty;
				else if (i == 2)
					position_suffix = "nd";
				else if (i == 3)
					position_suffix = "rd";
				else if (i > 3)
					position_suffix = "th";
			}
			
			result = result + i.ToString() + position_suffix;
		}
		return result;
	}
	#endregion

	#region Time and score to text
	// Scan all the laptimes and display each of its values in its corresponding labels
	void GetLapTimes(System.Collections.ArrayList lapTimes)
	{
		// The label array must have at least as many entries as there are laps.
		for(int i = 0 ; i < lapTimes.Count ; i++)
		{
			lblTimeTrialLapTimes[i].text 
				= GameManager.TimeValueToDisplay((float)lapTimes[i]);
		}
	}
	
	void ManageBestTimes(System.Collections.ArrayList lapTimes, int trackID)
	{
		// Declare values to hold best lap and overall race time
		bool result_lap = false;
		bool result_race = false;
		
		// Needs at least one lap. Index 0 throws on an empty list. Example laps 30.5, 29.2 and
		// 31.0 give a race total of 90.7 and a best lap of 29.2.
		float race_result = (float)lapTimes[0];
		float lap_result = (float)lapTimes[0];
		
		// Loop through the time values and add them up to build an overall time and calculate best lap
		for(int i = 1 ; i < lapTimes.Count ; i++)
		{
			race_result += (float)lapTimes[i];
			
			if((float)lapTimes[i] < lap_result)
				lap_result = (float)lapTimes[i];
		}
		
		// Compare and save if there is a new best time
		result_lap = _gm.CompareBestLapTime(trackID, lap_result);

		// Comparison and saving are left to GameManager. The two results are not used here.
		result_race = _gm.CompareBestRaceTime(trackID, race_result);
	}
	
	// Fill out the current track's record lap and record time labels
	void GetBestTimes(int trackID, UILabel recordLapLabel, UILabel recordRaceLabel)
	{
		// trackID is one-based, so track 1 reads index 0.
		recordLapLabel.text = GameManager.TimeValueToDisplay((float)_gm.PlayerInfo.BestLap[trackID - 1]);
		recordRaceLabel.text = GameManager.TimeValueToDisplay((float)_gm.PlayerInfo.BestRace[trackID - 1]);
	}

	void GetBestTimeTrial(UILabel recordLapLabel, UILabel recordRaceLabel)
	{
		// Laps are summed whole: 30.5, 29.2 and 31.0 give a 90.7 total.
		float tempBestRace = 0;
		// 9999 is a start value any real lap beats. With no laps it is what gets displayed.
		float tempBestLap = 9999;

		for(int i = 0 ; i < _lapTimes.Count ; i++)
		{
			tempBestRace += (float)_lapTimes[i];

			if(tempBestLap > (float)_lapTimes[i])
			{
				// Check for the best time of the race
				tempBestLap = (float)_lapTimes[i];
			}
		}

		// Display the result to the timers
		recordRaceLabel.text = GameManager.TimeValueToDisplay(tempBestRace);
		recordLapLabel.text = GameManager.TimeValueToDisplay(tempBestLap);
	}
	#endregion

	// Build one string with the top racers
	string GetTopRacersPositions(int nbItems, int playerPosition)
	{
		string result = string.Empty; // Initialize the empty string

		for(int i = 1 ; i <= nbItems ; i++)
		{
			// Get the Suffix of the Position
			string text = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtSuffixPosition" + (i > 3 ? "Others" :i.ToString())));
			
			if(text == string.Empty)
			{
				if(i == 1)
					text = string.Empty;
				else if (i == 2)
					text = "nd";
				else if (i == 3)
					text = "rd";
				else if (i > 3)
					text = "th";
			}
			
			// Then concatenate to the string 
			result = result + i.ToString() + text + "\n";
		}
		// If the player finished outside the listed places, their line is added below. "..." is
		// inserted only when there is a gap. With 5 places shown, 6th follows directly and 7th
		// gets "..." first.
		if(playerPosition > nbItems)
		{
			// Get the Suffix of the Position
			string text = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtSuffixPosition" + (playerPosition > 3 ? "Others" :playerPosition.ToString())));
			
			if(text == string.Empty)
			{
				if(playerPosition == 1)
					text = string.Empty;
				else if (playerPosition == 2)
					text = "nd";
				else if (playerPosition == 3)
					text = "rd";
				else if (playerPosition > 3)
					text = "th";
			}
			
			if(playerPosition != nbItems + 1)
			{
				result += "...\n";
			}
			result = result + playerPosition.ToString() + text;
		}
		
		return result;
	}

	// get the score of the top racers into objects
	void GetTopRacersScoreTotal(int nbItems)
	{
		// First sort the championship
		int[,] newChampionshipStandings = SortChampionship(_gm.ChampionshipPoints);

		// Store the racers sorted to be able to display their names
		GameManager.Instance.SortedChampionship = newChampionshipStandings;


		// Stops at the smaller of the label count and the cup's racer count. Score labels also
		// need that many entries.
		for(int i = 0 ; i < nbItems && i < GameManager.Instance.GetNumberRacerCurrentChampionship() ; i++)
		{
			// number
			lblFinalTopScoreList[i].text = newChampionshipStandings[i, 1].ToString();
			// number
			lblRaceTopScoreList[i].text =  ReturnOldScore(_positions[i]).ToString();

			//New: syncho again new championship and race
			lblTopScoreList[i].text = newChampionshipStandings[i, 1].ToString();


		}
	}

	/// <summary>
	/// Returns 0 for a racer not in the snapshot. If a racer appears twice, the last row wins.
	/// </summary>
	int ReturnOldScore(int racerID)
	{
		int tmpScore = 0;		

		for(int i = 0 ; i < _oldScore.GetLength(0) ; i++)
		{
			// number
			if(_oldScore[i,0] == racerID)
			{
				tmpScore = _oldScore[i,1];
			}
		}

		return tmpScore;
	}

	/// <summary>
	/// Returns the zero-based finishing index, or -1 if the racer did not finish.
	/// </summary>
	int GetPositionCurrentChampionship(int racerID)
	{
		int tmpScore = -1;

		for(int i = 0 ; i < _positions.Length; i++)
		{
			// number
			if(_positions[i] == racerID)
			{
				tmpScore = i;
			}
		}

		return tmpScore;
	}

	void GetTopRacersScoreAdd(int nbItems)
	{
		// We display the points given in the championship, not in the ranking
		// For this we only use the _points table and not the championshipStandings
		for(int i = 0 ; i < nbItems && i < GameManager.Instance.GetNumberRacerCurrentChampionship() ; i++)
		{
			// Shows the points each finishing slot is worth, such as "+15" for first, whether or
			// not they were added to the table.
			lblRaceTopScoreAddList[i].text = "+" +  _points[i].ToString();
		}
	}

	// get the lap time value into objects
	void GetTopLapTime(int nbItems)
	{
		// nbItems must not exceed the length of RaceTime or of the time labels.
		for(int i = 0 ; i < nbItems ; i++)
		{
			lblRaceTopTimeList[i].text = GameManager.TimeValueToDisplay(GameManager.Instance.RaceTime[i]);

			// Clears the stored time so the next race starts from 0. This makes the method safe to
			// run only once per race.
			GameManager.Instance.RaceTime[i] = 0;

		}
	}

	// Generate the names of the racers of the top racers into their corresponding objects
	void GetTopRacersNames(int nbItems)
	{
		// Must be filled by GetTopRacersScoreTotal before this runs. Otherwise it holds the
		// previous race's order.
		int[,] sortedChampionship = GameManager.Instance.SortedChampionship;

		for(int i = 0 ; i < nbItems && i < GameManager.Instance.GetNumberRacerCurrentChampionship() ; i++)
		{
			// First get the name of the racer
			// The racer's name are stored as txtRacer#{0,1,2}Name
			string name1 = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtRacer" + sortedChampionship[i,0].ToString() + "Name"));
			
			// if it fails we use our little static container
			if(name1 == string.Empty)
			{
				name1 = GameManager.GetRacerName(sortedChampionship[i,0]);
			}
			
			// name1 follows the cup ranking and name2 follows this race's finishing order.
			string name2 = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtRacer" + _positions[i].ToString() + "Name"));
			
			// if it fails we use our little static container
			if(name2 == string.Empty)
			{
				name2 = GameManager.GetRacerName(_positions[i]);
			}
			
			lblTopRacersList[i].text = name1;
			lblFinalTopRacersList[i].text = name1;
			lblRaceTopRacersList[i].text = name2;
		}
	}

	// Get all the racers and their associated points into a string
	string GetTopRacers(int[] racerIDs, int itemsToDisplay)
	{
		string result = string.Empty;
		
		string localizedString = Language.Get(Language.LanguageText.pointAbreviation);
		if(localizedString == string.Empty)
			localizedString = "pts";
		
		string youString = Language.Get(Language.LanguageText.txtYou);
		if(youString == string.Empty)
			youString = "YOU";

		// TOP X RACERS
		string name;
		for(int i = 0 ; i < itemsToDisplay ; i++)
		{
			// Get the racer's names with their localization
			name = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtRacer" + _positions[i].ToString() + "Name"));

			// if it fails we use our little static container
			if(name == string.Empty)
			{
				name = GameManager.GetRacerName(_positions[i]);
			}

			// User ... points for winning ... placement
			int pointsToAdd = 0;
			// Slots beyond the cup's racer count show 0 points.
			if(i < GameManager.Instance.GetNumberRacerCurrentChampionship())
			{
				pointsToAdd = _points[i];
			}

			result = result + name + " (" + pointsToAdd.ToString() + " " + localizedString + ")";

			// Check if this is the player
			if(i+1 == _position)
			{
				result += " <= YOU";
			}

			// Add line feed
			result += "\n";
		}

		if(_position > itemsToDisplay)
		{
			// Player not present in above racers, display him
			name = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtRacer" + _racerID.ToString() + "Name"));
			
			// if it fails we use our little static container
			if(name == string.Empty)
			{
				name = GameManager.GetRacerName(_racerID);
			}
			// The position is explicitely stored.
			int tmpPointsToDisplay = 0;
			if(_position >= 1 && _position <= GameManager.Instance.GetNumberRacerCurrentChampionship())
			{
				tmpPointsToDisplay = _points[_position - 1];
			}
			// "..." goes in only when places are skipped between the list and the player.
			if(_position != itemsToDisplay + 1)
			{
				result += "...\n";
			}
			result = result + name + " (" + tmpPointsToDisplay.ToString() + " " + localizedString + ") <= " + youString;
		}

		return result;
	}

	string GetChampionshipStandings(int[,] championshipStandings, int[] racerPositions)
	{
		// initialize the empty string
		string result = string.Empty;
		string name;

		string localizedString = Language.Get(Language.LanguageText.pointAbreviation);
		if(localizedString == string.Empty)
			localizedString = "pts";

		_gm.DebugChampionship(championshipStandings);
		int[,] sortedChampionship = SortChampionship(championshipStandings);
		_gm.DebugChampionship(sortedChampionship);
		
		for(int i = 0 ; i < sortedChampionship.GetLength(0) ; i++)
		{
			// Get points in cyop championship for the current racer(index + 1 because)
			int tmpTotalPoints = sortedChampionship[i, 1];

			// Get racer ID for the current ranking in cyop championship
			int tmpRacerIDTotal = sortedChampionship[i, 0];

			// Get position in the race for the current racer
			int tmpRacePosition = GetRacerPosition(racerPositions, tmpRacerIDTotal);

			// Get points for position in current race
			int tmpRacePoints = 0;
			if(tmpRacePosition <= GameManager.Instance.GetNumberRacerCurrentChampionship())
			{
				tmpRacePoints = _points[tmpRacePosition - 1];
			}

			// Get the racer's names with their localization
			name = Language.Get((Language.LanguageText) System.Enum.Parse(typeof(Language.LanguageText), "txtRacer" + sortedChampionship[i,0].ToString() + "Name"));
			
			// if it fails we use our little static container
			if(name == string.Empty)
			{
				name = GameManager.GetRacerName(sortedChampionship[i,0]);
			}

			// Concatenate it to the result string
			result = result + name + " (" + (tmpTotalPoints-tmpRacePoints).ToString() + " " + localizedString + " + " + tmpRacePoints.ToString() + " " + localizedString + ")";
			
			// Check if this is the player
			if(i+1 == GetPlayerChampionshipPosition(sortedChampionship, _racerID))
			{
				result += " <= YOU";
			}
			
			// Add line feed
			result += "\n";
		}

		return result;
	}

	// Sort object
	int[,] SortChampionship(int[,] champStandings)
	{
		// We should not make a copy of the _championshipPoints table but
		// make a local reference to it.
		// But we can't sort the static table that is inconstant, here's the copy
		int[,] local_champStandings = new int[champStandings.GetLength(0), champStandings.GetLength(1)];
		
		// fill it with the table
		for(int i = 0 ; i < champStandings.GetLength(0) ; i++)
		{
			local_champStandings[i,0] = champStandings[i,0];
			local_champStandings[i,1] = champStandings[i,1];
		}
		
		// Prepare the output table
		int[,] aSortedChampionship = new int[champStandings.GetLength(0), champStandings.GetLength(1)];
		
		// we go through all the elements of the table, select the first with the highest value
		// and put it in the output table. We give it -1 so it won't get selected another time
		// we stop once we have scanner all the rc available
		for(int aCurrentRanking = 0 ; aCurrentRanking < GameManager.Instance.GetNumberRacerCurrentChampionship() ; aCurrentRanking++)
		{
			// for this we'll store the elements we find here.
			// The index of the selected racer in the original table
			int index = -1;
			// Its racerID
			int racerID = -1;
			// the maximum we can find
			int maxValue = -1;
			
			// Loop through all the elements in the original table
			for(int i = 0 ; i < GameManager.Instance.GetNumberRacerCurrentChampionship() ; i++)
			{
				// Check if we found  superior element in the table
				if(local_champStandings[i,1] > maxValue)
				{
					// hold, the index will be needed to reset the original table
					index = i;
					// then we store the other two
					racerID = local_champStandings[i,0];
					maxValue = local_champStandings[i,1];
				}
			}
			if(index != -1) // find index, otherwise != index
			{
				// We put -1 in the original element
				local_champStandings[index, 1] = -1;
				// so we are sure it will never get selected once again
				
				// we write in the output table
				aSortedChampionship[aCurrentRanking, 0] = racerID;
				
				// Store the player's ranking in the championship
				if(racerID == _racerID)
				{
					// Side effect: callers rely on this to know the player's cup rank.
					_positionChampionship = aCurrentRanking+1;
				}
				
				// we write the points
				aSortedChampionship[aCurrentRanking, 1] = maxValue;
			}
		}
		
		return aSortedChampionship;
	}

	// GetPlayerChampionshipPosition() takes a table and infos on a racer and returns its placement in the integer variable playerChampionshipRanking.
	int GetPlayerChampionshipPosition(int[,] aRacerStandings, int racerID)
	{	
		// Simple sort. OK
		int result = 0;
		bool found = false;
		// Returns a one-based rank, or 0 if the racer is not found.
		for(int i = 0 ; i < aRacerStandings.GetLength(0) && !found ; i++)
		{
			if(aRacerStandings[i,0] == racerID)
			{
				result = i+1;
				found = true;
			}
		}
		
		return result;
	}

	// From their racer IDs get the position they got on the last race
	int GetRacerPosition(int[] racePositions, int racerID)
	{
		int result = 0;
		
		// Returns a one-based finishing place, or 0 if the racer did not finish.
		for(int i = 0 ; i < racePositions.Length && result == 0 ; i++)
		{
			// Got it
			if(racePositions[i] == racerID)
			{
				result = i+1;
			}
		}
		return result;
	}

	#region Ngui object alignement
	// Place elements in their right position		
	// Championship mode
	void AdaptDisplayChampionship()	
	{
		// Get the parent of the objects to hide
		Transform parent_lblTopPosition = lblTopPositionList[0].gameObject.transform.parent;
		// Every element in each list is assumed to share one parent, which is moved as a block.
		Transform parent_lblTopScore = lblTopScoreList[0].gameObject.transform.parent;
		Transform parent_lblTopRacers = lblTopRacersList[0].gameObject.transform.parent;
		Transform parent_lblTopPositionMarkerList = lblTopPositionMarkerList[0].gameObject.transform.parent;
		
		// Hide the unprecised objects
		for(int i = _gm.numberRacer[GameManager.Instance.ChampionshipID-1] ; i < _gm.numberRacer[championshipNumber-1] ; i++)
		{
			// Hides the rows between this cup's racer count and the last cup's count. For example,
			// with 6 and 8 racers, rows 6 and 7 are hidden.
			lblTopScoreList[i].enabled = false;
			lblTopRacersList[i].enabled = false;
			lblTopPositionList[i].enabled = false;
			lblTopPositionMarkerList[i].enabled = false;
		}

		// Position according to the cup 
		if(GameManager.Instance.ChampionshipID == 1)
		{				
			btnChampionshipNext.transform.localPosition = new Vector3(btnChampionshipNext.transform.localPosition.x, -120, btnChampionshipNext.transform.localPosition.z);
			lblChampionshipCurrentRace.transform.localPosition = new Vector3(lblChampionshipCurrentRace.transform.localPosition.x, -80, lblChampionshipCurrentRace.transform.localPosition.z);
			lblChampionshipResult.transform.localPosition = new Vector3(lblChampionshipResult.transform.localPosition.x, 62, lblChampionshipResult.transform.localPosition.z);
			lblChampionshipScore.transform.localPosition = new Vector3(lblChampionshipScore.transform.localPosition.x, 62, lblChampionshipScore.transform.localPosition.z);
			lblChampionshipSubtitle1.transform.localPosition = new Vector3(lblChampionshipSubtitle1.transform.localPosition.x, 101, lblChampionshipSubtitle1.transform.localPosition.z);

			parent_lblTopPosition.localPosition = new Vector3(parent_lblTopPosition.localPosition.x, 39, parent_lblTopPosition.localPosition.z);
			parent_lblTopPositionMarkerList.localPosition = new Vector3(parent_lblTopPositionMarkerList.localPosition.x, 39, parent_lblTopPositionMarkerList.localPosition.z);
			parent_lblTopRacers.localPosition = new Vector3(parent_lblTopRacers.localPosition.x, 39, parent_lblTopRacers.localPosition.z);
			parent_lblTopScore.localPosition = new Vector3(parent_lblTopScore.localPosition.x, 39, parent_lblTopScore.localPosition.z);
						
			lblChampionshipTitle.transform.localPosition = new Vector3(lblChampionshipTitle.transform.localPosition.x, 149.5f, lblChampionshipTitle.transform.localPosition.z);
			
			sptChampionshipBackground.transform.localScale = new Vector3(sptChampionshipBackground.transform.localScale.x, 352, 1);
		}
		else if(GameManager.Instance.ChampionshipID == 2)
		{
			btnChampionshipNext.transform.localPosition = new Vector3(btnChampionshipNext.transform.localPosition.x, -140, btnChampionshipNext.transform.localPosition.z);
			lblChampionshipCurrentRace.transform.localPosition = new Vector3(lblChampionshipCurrentRace.transform.localPosition.x, -96, lblChampionshipCurrentRace.transform.localPosition.z);
			lblChampionshipResult.transform.localPosition = new Vector3(lblChampionshipResult.transform.localPosition.x, 88, lblChampionshipResult.transform.localPosition.z);
			lblChampionshipScore.transform.localPosition = new Vector3(lblChampionshipScore.transform.localPosition.x, 88, lblChampionshipScore.transform.localPosition.z);
			lblChampionshipSubtitle1.transform.localPosition = new Vector3(lblChampionshipSubtitle1.transform.localPosition.x, 121, lblChampionshipSubtitle1.transform.localPosition.z);

			parent_lblTopPosition.localPosition = new Vector3(parent_lblTopPosition.localPosition.x, 65, parent_lblTopPosition.localPosition.z);
			parent_lblTopPositionMarkerList.localPosition = new Vector3(parent_lblTopPositionMarkerList.localPosition.x, 65, parent_lblTopPositionMarkerList.localPosition.z);
			parent_lblTopRacers.localPosition = new Vector3(parent_lblTopRacers.localPosition.x, 65, parent_lblTopRacers.localPosition.z);
			parent_lblTopScore.localPosition = new Vector3(parent_lblTopScore.localPosition.x, 65, parent_lblTopScore.localPosition.z);

			lblChampionshipTitle.transform.localPosition = new Vector3(lblChampionshipTitle.transform.localPosition.x, 168.5f, lblChampionshipTitle.transform.localPosition.z);
			
			sptChampionshipBackground.transform.localScale = new Vector3(sptChampionshipBackground.transform.localScale.x, 374, 1);
		}

		// The player row loses its normal marker and gets the pink highlight. The marker moves 25
		// units per place, so 4th place sits at -75. _positionChampionship must be at least 1.
		lblTopPositionMarkerList[_positionChampionship-1].enabled = false;
		sptChampionshipPlayerMarker.transform.localPosition = new Vector3(sptChampionshipPlayerMarker.transform.localPosition.x, -25 * (_positionChampionship-1), sptChampionshipPlayerMarker.transform.localPosition.z);
		lblTopScoreList[_positionChampionship-1].color = new Color(238/255f, 79/255f, 148/255f);
		lblTopRacersList[_positionChampionship-1].color = new Color(238/255f, 79/255f, 148/255f);
		lblTopPositionList[_positionChampionship-1].color = new Color(238/255f, 79/255f, 148/255f);	
		
	}

	// Quenter Race
	void AdaptDisplayFinal()
	{		
		// Get the parent of the objects to hide
		Transform parent_lblFinalTopPosition = lblFinalTopPositionList[0].gameObject.transform.parent;
		Transform parent_lblFinalTopScore = lblFinalTopScoreList[0].gameObject.transform.parent;
		Transform parent_lblFinalTopRacers = lblFinalTopRacersList[0].gameObject.transform.parent;
		Transform parent_lblFinalTopPositionMarkerList = lblFinalTopPositionMarkerList[0].gameObject.transform.parent;
		
		// Hide the unprecised objects
		for(int i = _gm.numberRacer[GameManager.Instance.ChampionshipID-1] ; i < _gm.numberRacer[championshipNumber-1] ; i++)
		{
			lblFinalTopScoreList[i].enabled = false;
			lblFinalTopRacersList[i].enabled = false;
			lblFinalTopPositionList[i].enabled = false;
			lblFinalTopPositionMarkerList[i].enabled = false;
		}

		// Position according to the cup
		if(GameManager.Instance.ChampionshipID == 1)
		{
			btnFinalMainMenu.transform.localPosition = new Vector3(btnFinalMainMenu.transform.localPosition.x, -100, btnFinalMainMenu.transform.localPosition.z);
			btnFinalNext.transform.localPosition= new Vector3(btnFinalNext.transform.localPosition.x, -100, btnFinalNext.transform.localPosition.z);			
			lblFinalResult.transform.localPosition = new Vector3(lblFinalResult.transform.localPosition.x, 51, lblFinalResult.transform.localPosition.z);
			lblFinalScore.transform.localPosition = new Vector3(lblFinalScore.transform.localPosition.x, 51, lblFinalScore.transform.localPosition.z);
			lblFinalSubtitle.transform.localPosition = new Vector3(lblFinalSubtitle.transform.localPosition.x, 93, lblFinalSubtitle.transform.localPosition.z);

			parent_lblFinalTopPosition.localPosition = new Vector3(parent_lblFinalTopPosition.localPosition.x, 28, parent_lblFinalTopPosition.localPosition.z);
			parent_lblFinalTopPositionMarkerList.localPosition = new Vector3(parent_lblFinalTopPositionMarkerList.localPosition.x, 28, parent_lblFinalTopPositionMarkerList.localPosition.z);
			parent_lblFinalTopRacers.localPosition = new Vector3(parent_lblFinalTopRacers.localPosition.x, 28, parent_lblFinalTopRacers.localPosition.z);
			parent_lblFinalTopScore.localPosition = new Vector3(parent_lblFinalTopScore.localPosition.x, 28, parent_lblFinalTopScore.localPosition.z);
			
			lblFinalTitle.transform.localPosition = new Vector3(lblFinalTitle.transform.localPosition.x, 167, lblFinalTitle.transform.localPosition.z);
			lblFinalTitle.GetComponent<UISprite>().spriteName = "SR_TITLE_SweetRideGrandPrix";
			lblFinalTitle.GetComponent<UISprite>().MakePixelPerfect();
			lblFinalTitle2.transform.localPosition = new Vector3(lblFinalTitle2.transform.localPosition.x, 127, lblFinalTitle2.transform.localPosition.z);
			
			sptFinalBackground.transform.localScale = new Vector3(sptFinalBackground.transform.localScale.x, 296, 1);
		}
		else if(GameManager.Instance.ChampionshipID == 2)
		{
			btnFinalMainMenu.transform.localPosition = new Vector3(btnFinalMainMenu.transform.localPosition.x, -135, btnFinalMainMenu.transform.localPosition.z);
			btnFinalNext.transform.localPosition= new Vector3(btnFinalNext.transform.localPosition.x, -135, btnFinalNext.transform.localPosition.z);	
			lblFinalResult.transform.localPosition = new Vector3(lblFinalResult.transform.localPosition.x, 65, lblFinalResult.transform.localPosition.z);
			lblFinalScore.transform.localPosition = new Vector3(lblFinalScore.transform.localPosition.x, 65, lblFinalScore.transform.localPosition.z);
			lblFinalSubtitle.transform.localPosition = new Vector3(lblFinalSubtitle.transform.localPosition.x, 118, lblFinalSubtitle.transform.localPosition.z);
	
			parent_lblFinalTopPosition.localPosition = new Vector3(parent_lblFinalTopPosition.localPosition.x, 42, parent_lblFinalTopPosition.localPosition.z);
			parent_lblFinalTopPositionMarkerList.localPosition = new Vector3(parent_lblFinalTopPositionMarkerList.localPosition.x, 42, parent_lblFinalTopPositionMarkerList.localPosition.z);
			parent_lblFinalTopRacers.localPosition = new Vector3(parent_lblFinalTopRacers.localPosition.x, 42, parent_lblFinalTopRacers.localPosition.z);
			parent_lblFinalTopScore.localPosition = new Vector3(parent_lblFinalTopScore.localPosition.x, 42, parent_lblFinalTopScore.localPosition.z);

			lblFinalTitle.transform.localPosition = new Vector3(lblFinalTitle.transform.localPosition.x, 194, lblFinalTitle.transform.localPosition.z);
			lblFinalTitle.GetComponent<UISprite>().spriteName = "SR_TITLE_TwistedLicoriceGrandPrix";
			lblFinalTitle.GetComponent<UISprite>().MakePixelPerfect();
			lblFinalTitle2.transform.localPosition = new Vector3(lblFinalTitle2.transform.localPosition.x, 153, lblFinalTitle2.transform.localPosition.z);
			
			sptFinalBackground.transform.localScale = new Vector3(sptFinalBackground.transform.localScale.x, 392, 1);
		}
		else if(GameManager.Instance.ChampionshipID == 3)
		{
			lblFinalTitle.GetComponent<UISprite>().spriteName = "SR_TITLE_IceCreamGrandPrix";
			lblFinalTitle.GetComponent<UISprite>().MakePixelPerfect();
		}
		else if(GameManager.Instance.ChampionshipID == 4)
		{
			// It's the last race so we hide the main menu button
			// Can't use hideInHierarchy
			btnFinalMainMenu.SetActiveRecursively(false);
			btnFinalNext.GetComponent<ButtonBehavior>().Event = "EndGameClick";
			btnFinalNext.GetComponentInChildren<UILabel>().text = Language.Get(Language.LanguageText.Menu_Next);
			btnFinalNext.GetComponentInChildren<NGuiButtonLabelLocalize>().LocalizationKey = Language.LanguageText.Menu_Next;
			// We need to center the button
			btnFinalNext.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(170, 44, 1f);
		}
		
		lblFinalTitle2.GetComponent<UISprite>().MakePixelPerfect();
		// Same player highlight as the standings layout, using the cup rank.
		lblFinalTopPositionMarkerList[_positionChampionship-1].enabled = false;
		sptFinalPlayerMarker.transform.localPosition = new Vector3(sptFinalPlayerMarker.transform.localPosition.x, -25 * (_positionChampionship-1), sptFinalPlayerMarker.transform.localPosition.z);
		lblFinalTopScoreList[_positionChampionship-1].color = new Color(238/255f, 79/255f, 148/255f);
		lblFinalTopRacersList[_positionChampionship-1].color = new Color(238/255f, 79/255f, 148/255f);
		lblFinalTopPositionList[_positionChampionship-1].color = new Color(238/255f, 79/255f, 148/255f);	
				
		// Sorted again to find the cup leader. As a side effect, this sets _positionChampionship
		// again.
		int[,] finalChampionshipArrangement = SortChampionship(_gm.ChampionshipPoints);		
		CarInstanceManager.RACER racerid = (CarInstanceManager.RACER)finalChampionshipArrangement[0,0];
		// The sprite name uses the enum member's name. An ID with no member turns into its number.
		lblFinalTrophy.GetComponent<UISprite>().spriteName = "SR_ART_Perso_"+racerid;
		lblFinalTrophy.GetComponent<UISprite>().MakePixelPerfect();
		
		lblEndGameTrophy.GetComponent<UISprite>().spriteName = "SR_ART_Perso_"+racerid;
		
	}

	// Normal Race
	void AdaptDisplayRace()
	{	
		// Get the parent of the objects to hide
		Transform parent_lblRaceTopPosition = lblRaceTopPositionList[0].gameObject.transform.parent;
		Transform parent_lblRaceTopScore = lblRaceTopScoreList[0].gameObject.transform.parent;
		Transform parent_lblRaceScore = lblRaceTopScoreAddList[0].gameObject.transform.parent;
		Transform parent_lblRaceTime = lblRaceTopTimeList[0].gameObject.transform.parent;
		Transform parent_lblRaceTopRacers = lblRaceTopRacersList[0].gameObject.transform.parent;
		Transform parent_lblRaceTopPositionMarkerList = lblRaceTopPositionMarkerList[0].gameObject.transform.parent;

		for(int i = _gm.numberRacer[GameManager.Instance.ChampionshipID-1] ; i < _gm.numberRacer[championshipNumber-1] ; i++)
		{
			lblRaceTopScoreList[i].enabled = false;
			lblRaceTopRacersList[i].enabled = false;
			lblRaceTopPositionList[i].enabled = false;
			lblRaceTopPositionMarkerList[i].enabled = false;
			lblRaceTopScoreAddList[i].enabled = false;
			lblRaceTopTimeList[i].enabled = false;
		}

		// Position according to the cup chosen
		if(GameManager.Instance.ChampionshipID == 1)
		{			
			btnRaceMainMenu.transform.localPosition = new Vector3(btnRaceMainMenu.transform.localPosition.x, -95, btnRaceMainMenu.transform.localPosition.z);
			btnRaceNext.transform.localPosition= new Vector3(btnRaceNext.transform.localPosition.x, -95, btnRaceNext.transform.localPosition.z);
			lblRaceSubtitle.transform.localPosition = new Vector3(lblRaceSubtitle.transform.localPosition.x, 117, lblRaceSubtitle.transform.localPosition.z);
			lblRaceResult.transform.localPosition = new Vector3(lblRaceResult.transform.localPosition.x, 68, lblRaceResult.transform.localPosition.z);
			lblRaceScore.transform.localPosition = new Vector3(lblRaceScore.transform.localPosition.x, 68, lblRaceScore.transform.localPosition.z);
			lblRaceTime.transform.localPosition = new Vector3(lblRaceTime.transform.localPosition.x, 68, lblRaceTime.transform.localPosition.z);

			parent_lblRaceTopPosition.localPosition = new Vector3(parent_lblRaceTopPosition.localPosition.x, 45, parent_lblRaceTopPosition.localPosition.z);
			parent_lblRaceTopPositionMarkerList.localPosition = new Vector3(parent_lblRaceTopPositionMarkerList.localPosition.x, 45, parent_lblRaceTopPositionMarkerList.localPosition.z);
			parent_lblRaceTopRacers.localPosition = new Vector3(parent_lblRaceTopRacers.localPosition.x, 45, parent_lblRaceTopRacers.localPosition.z);
			parent_lblRaceTopScore.localPosition = new Vector3(parent_lblRaceTopScore.localPosition.x, 45, parent_lblRaceTopScore.localPosition.z);
			parent_lblRaceScore.localPosition = new Vector3(parent_lblRaceScore.localPosition.x, 45, parent_lblRaceScore.localPosition.z);
			parent_lblRaceTime.localPosition = new Vector3(parent_lblRaceTime.localPosition.x, 45, parent_lblRaceTime.localPosition.z);
						
			lblRaceTitle.transform.localPosition = new Vector3(lblRaceTitle.transform.localPosition.x, 150, lblRaceTitle.transform.localPosition.z);
			lblRaceTitle.GetComponent<UISprite>().spriteName = "SR_TITLE_SweetRideGrandPrix";
			lblRaceTitle.GetComponent<UISprite>().MakePixelPerfect();
			
			sptRaceBackground.transform.localScale = new Vector3(sptRaceBackground.transform.localScale.x, 296, 1);
		}
		else if(GameManager.Instance.ChampionshipID == 2)
		{
			btnRaceMainMenu.transform.localPosition = new Vector3(btnRaceMainMenu.transform.localPosition.x, -116, btnRaceMainMenu.transform.localPosition.z);
			btnRaceNext.transform.localPosition= new Vector3(btnRaceNext.transform.localPosition.x, -116, btnRaceNext.transform.localPosition.z);
			lblRaceSubtitle.transform.localPosition = new Vector3(lblRaceSubtitle.transform.localPosition.x, 133, lblRaceSubtitle.transform.localPosition.z);
			lblRaceResult.transform.localPosition = new Vector3(lblRaceResult.transform.localPosition.x, 81, lblRaceResult.transform.localPosition.z);
			lblRaceScore.transform.localPosition = new Vector3(lblRaceScore.transform.localPosition.x, 81, lblRaceScore.transform.localPosition.z);
			lblRaceTime.transform.localPosition = new Vector3(lblRaceTime.transform.localPosition.x, 81, lblRaceTime.transform.localPosition.z);

			parent_lblRaceTopPosition.localPosition = new Vector3(parent_lblRaceTopPosition.localPosition.x, 58, parent_lblRaceTopPosition.localPosition.z);
			parent_lblRaceTopPositionMarkerList.localPosition = new Vector3(parent_lblRaceTopPositionMarkerList.localPosition.x, 58, parent_lblRaceTopPositionMarkerList.localPosition.z);
			parent_lblRaceTopRacers.localPosition = new Vector3(parent_lblRaceTopRacers.localPosition.x, 58, parent_lblRaceTopRacers.localPosition.z);
			parent_lblRaceTopScore.localPosition = new Vector3(parent_lblRaceTopScore.localPosition.x, 58, parent_lblRaceTopScore.localPosition.z);
			parent_lblRaceScore.localPosition = new Vector3(parent_lblRaceScore.localPosition.x, 58, parent_lblRaceScore.localPosition.z);
			parent_lblRaceTime.localPosition = new Vector3(parent_lblRaceTime.localPosition.x, 58, parent_lblRaceTime.localPosition.z);

			lblRaceTitle.transform.localPosition = new Vector3(lblRaceTitle.transform.localPosition.x, 165, lblRaceTitle.transform.localPosition.z);
			lblRaceTitle.GetComponent<UISprite>().spriteName = "SR_TITLE_TwistedLicoriceGrandPrix";
			lblRaceTitle.GetComponent<UISprite>().MakePixelPerfect();
			
			sptRaceBackground.transform.localScale = new Vector3(sptRaceBackground.transform.localScale.x, 340, 1);
		}
		else if(GameManager.Instance.ChampionshipID == 3)
		{
			lblRaceTitle.GetComponent<UISprite>().spriteName = "SR_TITLE_IceCreamGrandPrix";
			lblRaceTitle.GetComponent<UISprite>().MakePixelPerfect();
		}

		// Indexed by finishing place, so _position must be from 1 to the label count.
		lblRaceTopPositionMarkerList[_position-1].enabled = false;
		sptRacePlayerMarker.transform.localPosition = new Vector3(sptRacePlayerMarker.transform.localPosition.x, -25 * (_position-1), sptRacePlayerMarker.transform.localPosition.z);
		lblRaceTopScoreList[_position-1].color = new Color(238/255f, 79/255f, 148/255f);
		lblRaceTopScoreAddList[_position-1].color = new Color(238/255f, 79/255f, 148/255f);
		lblRaceTopRacersList[_position-1].color = new Color(238/255f, 79/255f, 148/255f);
		lblRaceTopPositionList[_position-1].color = new Color(238/255f, 79/255f, 148/255f);
		lblRaceTopTimeList[_position-1].color = new Color(238/255f, 79/255f, 148/255f);
	}
	#endregion

	#region Continue functions

	// load function for the melting screen
	public void LoadNextChampionship()
	{
		// Sets up and loads the cup that Start already advanced to when the cup was won.
		GameManager.Instance.SetupNewChampionship(GameManager.Instance.ChampionshipID);
		GameManager.Instance.LoadChampionship();
	}
	
	public void LoadTimeTrial()
	{
		SoundManager.Instance.FadeOutMusic(true);

		// Load the time trial with the proper command
		switch(GameManager.Instance.TrackID)
		{
		// The scene name is the track number padded to two digits. Tracks 2, 5, 8 and 11 are
		// driven in reverse. A TrackID outside 1 to 12 loads nothing, although the music has
		// already faded.
		case 1:
			GameManager.Instance.ReverseTrack = false;
			WaitForStreamingLevel.Instance.StartToLoad("01");
			break;
		case 2:
			GameManager.Instance.ReverseTrack = true;
			WaitForStreamingLevel.Instance.StartToLoad("02");
			break;
		case 3:
			GameManager.Instance.ReverseTrack = false;
			WaitForStreamingLevel.Instance.StartToLoad("03");
			break;
		case 4:
			GameManager.Instance.ReverseTrack = false;
			WaitForStreamingLevel.Instance.StartToLoad("04");
			break;
		case 5:
			GameManager.Instance.ReverseTrack = true;
			WaitForStreamingLevel.Instance.StartToLoad("05");
			break;
		case 6:
			GameManager.Instance.ReverseTrack = false;
			WaitForStreamingLevel.Instance.StartToLoad("06");
			break;
		case 7:
			GameManager.Instance.ReverseTrack = false;
			WaitForStreamingLevel.Instance.StartToLoad("07");
			break;
		case 8:
			GameManager.Instance.ReverseTrack = true;
			WaitForStreamingLevel.Instance.StartToLoad("08");
			break;
		case 9:
			GameManager.Instance.ReverseTrack = false;
			WaitForStreamingLevel.Instance.StartToLoad("09");
			break;
		case 10:
			GameManager.Instance.ReverseTrack = false;
			WaitForStreamingLevel.Instance.StartToLoad("10");
			break;		
		case 11:
			GameManager.Instance.ReverseTrack = true;
			WaitForStreamingLevel.Instance.StartToLoad("11");
			break;
		case 12:
			GameManager.Instance.ReverseTrack = false;
			WaitForStreamingLevel.Instance.StartToLoad("12");
			break;
		}
	}
	#endregion
}
