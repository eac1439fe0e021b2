/*
 * Gives access to per-race stats from anywhere: the first instance found in the scene is cached,
 * and raceID indexes trialRaces directly.
 */
using UnityEngine;

public class ChampionshipManager : MonoBehaviour {
	private static ChampionshipManager instance;

	public Race[] trialRaces;
	
	public static ChampionshipManager Instance{
		get{
			if(instance == null)
				instance = FindObjectOfType(typeof(ChampionshipManager)) as ChampionshipManager;
			return instance;
		}
	}

	/// <summary>
	/// raceID must lie within trialRaces, or the indexing throws.
	/// </summary>
	public RacerAIStats GetRacerAIStat(int raceID){
		return trialRaces [raceID].racerAIStats;
	}

	public PlayerStats GetPlayerStats(int raceID){
		return trialRaces [raceID].playerStats;
	}
}
