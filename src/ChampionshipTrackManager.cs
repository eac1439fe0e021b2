using UnityEngine;

/// <summary>
/// Scenes, ReverseFlag and UseOA are parallel arrays indexed by CurrentRace and must share a
/// length.
/// </summary>
public class ChampionshipTrackManager : MonoBehaviour 
{
	public string[] Scenes;
	public bool[] ReverseFlag;
	public bool[] UseOA;

	int CurrentRace;
	
	public string PlayerPrefsName;

	// Use this for initialization
	public void LoadCurrentRace () 
	{
		//the -1 is because the game manager stores index 1-based index, but we need the 0-based index
		CurrentRace = GameManager.Instance.ChampionshipRace - 1;
	}
	
	public string GetNextRaceScene()
	{
		return Scenes[CurrentRace];
	}

	public bool GetRaceDirection()
	{
		return ReverseFlag[CurrentRace];
	}
	
	/// <summary>
	/// Wraps to the first race after the last one, while TrackID keeps counting up.
	/// </summary>
	public void StepToNextRace() 
	{
		CurrentRace++;
		
		GameManager.Instance.TrackID++;
		
		if(CurrentRace >= Scenes.Length)
		{
			CurrentRace = 0;
		}
		
		PlayerPrefs.SetInt(PlayerPrefsName, CurrentRace);
	}
	
	public void ResetChampionship()
	{
		CurrentRace = 0;
		PlayerPrefs.SetInt(PlayerPrefsName, CurrentRace);
	}

	public bool IsOAEnabled()
	{
		return UseOA[CurrentRace];
	}
}
