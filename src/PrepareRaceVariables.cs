/*
 * Builds a multi-line race summary for the UILabel on the same object from integer variables held
 * by the PlayMaker FSM on the MenuController object; each public string names one such variable.
 * Start clears the label, and DescribeRace then writes the mode, the championship or track, and
 * the racer, preferring localized text from Language and falling back to fixed names.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;

public class PrepareRaceVariables : MonoBehaviour {

    /// <summary>
    /// Looked up in Start: the engine allows no scene lookup while the component is constructed.
    /// </summary>
    private	GameManager _gm;

    public string ModeIDGlobalName = string.Empty;
	public string ChampionshipIDGlobalName = string.Empty;
	public string TrackIDGlobalName = string.Empty;
	public string RacerIDGlobalName = string.Empty;

	// Use this for initialization
	void Start () {
		_gm = GameObject.Find("__gameManager").GetComponent<GameManager>();
		GetComponent<UILabel>().text = string.Empty;
	}

	public void DescribeRace()
    {
		string raceDescription = string.Empty;
		
		raceDescription += "Starting a new race in mode " +  GetFSMIntValue(ModeIDGlobalName).ToString() + "\n";
		
		string modeDescription;
		// Mode 1 adds a championship line and mode 2 a track line; any other mode, including -1
		// for a missing variable, adds neither.
		if (GetFSMIntValue(ModeIDGlobalName) == 1) {
			// Enum.Parse throws if no "txtChampionshipName<id>" member exists, so an ID past the four
			// cups fails here before the fallback names are reached.
			modeDescription = Language.Get((Language.LanguageText)Enum.Parse (typeof(Language.LanguageText), "txtChampionshipName" + GetFSMIntValue(ChampionshipIDGlobalName).ToString()));

			// An ID outside 1 to 4 with empty localized text gets no fallback, so the line ends
			// right after "in ".
			if(modeDescription == string.Empty){
				if(GetFSMIntValue(ChampionshipIDGlobalName) == 1){
					modeDescription = "Sweet Ride Grand Prix";
				}else if(GetFSMIntValue(ChampionshipIDGlobalName) == 2){
					modeDescription = "Cakeway Grand Prix";
				}else if(GetFSMIntValue(ChampionshipIDGlobalName) == 3){
					modeDescription = "Frosty Rally Grand Prix";
				}else if(GetFSMIntValue(ChampionshipIDGlobalName) == 4){
					modeDescription = "Sugar Rush Grand Prix";
				}
			}


			
			raceDescription +=  "in " + modeDescription + "\n";
		
		}
		else if (GetFSMIntValue(ModeIDGlobalName) == 2)
		{
			modeDescription = Language.Get((Language.LanguageText)Enum.Parse (typeof(Language.LanguageText), "txtTrack" + GetFSMIntValue(TrackIDGlobalName).ToString()));

			if(modeDescription == string.Empty){
				modeDescription = "Track " + GetFSMIntValue(TrackIDGlobalName);
			}

			raceDescription += "on " + modeDescription + "\n";
		}


		string racerName = Language.Get((Language.LanguageText)Enum.Parse (typeof(Language.LanguageText), "txtRacer" + GetFSMIntValue(RacerIDGlobalName).ToString() + "Name"));

		if(racerName == string.Empty){
			racerName = GameManager.GetRacerName(GetFSMIntValue(RacerIDGlobalName));
		}


		raceDescription += "as " +  racerName;
		

		GetComponent<UILabel>().text = raceDescription;

	}



    /// <summary>
    /// Finds MenuController again and scans its int variables by name on every call; a missing name
    /// yields -1 and a repeated name yields its last match.
    /// </summary>
    private int GetFSMIntValue(string variableName)
    {
    	int value = -1;
    	
    	FsmInt[] intVariables = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>().FsmVariables.IntVariables;
    	foreach (FsmInt var in intVariables)
    	{
    		if (var.Name == variableName)
    		{
    			value = var.Value;
    		}
    	}

    	return value;
    }
}
