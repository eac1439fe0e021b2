/*
 * Keeps the player's progress in PlayerPrefs. PlayerData holds flags, selections and twelve
 * best-lap and best-race times. SaveInfo writes them under fixed keys, and LoadInfo rebuilds a
 * PlayerData from those keys, keeping the constructor defaults where nothing was loaded.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class PlayerData
{
	public bool firstPlay;

	public ArrayList BestLap;
	public ArrayList BestRace;
	public int racerID;
	public int championshipID;
	public int championshipRace;

	public PlayerData()
	{
		firstPlay = true;

		// Twelve slots for indexes 0 to 11, each seeded with a boxed float of 599.999, so every
		// index is valid before any load.
		BestLap = new ArrayList(12);
		BestRace = new ArrayList(12);
		for (int i = 0; i < 12; ++i)
		{
			BestLap.Add(599.999f);
			BestRace.Add(599.999f);
		}

		racerID = 0;
		championshipID = 0;
		championshipRace = 0;
	}
}

public class DataPersistance
{
	public PlayerData gameConfig;

	/// <summary>
	/// FirstPlay is stored inverted, 0 meaning first play, so a missing key, which reads back as 0,
	/// also means first play. The racer is keyed per championship, for example RacerVehicule2.
	/// Slots are unboxed with (float), so every entry must be a boxed float.
	/// </summary>
	public void SaveInfo(PlayerData conf)
	{
		// Set the flags for the first time play the game
		PlayerPrefs.SetInt("FirstPlay", (conf.firstPlay) ? 0 : 1);
		PlayerPrefs.SetInt("ChampionshipID", conf.championshipID);
		PlayerPrefs.SetInt("RacerVehicule" + conf.championshipID.ToString(), conf.racerID);
		PlayerPrefs.SetInt("ChampionshipRace", conf.championshipRace);

		for (int i = 0; i < 12; i++)
		{
		    PlayerPrefs.SetFloat("Race" + (i + 1).ToString() + "BestLap", (float)conf.BestLap[i]);
		    PlayerPrefs.SetFloat("Race" + (i + 1).ToString() + "BestTime", (float)conf.BestRace[i]);
		}
	}
	
	public PlayerData LoadInfo( )
	{	
		Debug.LogWarning( "DataPersistance.LoadInfo()" );

		PlayerData loadPlayerData = new PlayerData();

		// If the flag is not there because is the first time then load by default values
		loadPlayerData.firstPlay = (PlayerPrefs.GetInt("FirstPlay") == 0) ? true : false;
		loadPlayerData.championshipID = PlayerPrefs.GetInt("ChampionshipID");
		loadPlayerData.racerID = PlayerPrefs.GetInt("RacerVehicule" + loadPlayerData.championshipID.ToString());
		// A missing or zero ChampionshipRace is read as 1.
		loadPlayerData.championshipRace = (PlayerPrefs.GetInt("ChampionshipRace") == 0) ? 1 : PlayerPrefs.GetInt("ChampionshipRace");

		
		
		// On a first play the stored times are skipped and the 599.999 defaults are kept.
		if(loadPlayerData.firstPlay == false)
		{
			for (int i = 0; i < 12; i++)
			{
			    loadPlayerData.BestLap[i] = PlayerPrefs.GetFloat("Race" + (i + 1).ToString() + "BestLap");
			    loadPlayerData.BestRace[i] = PlayerPrefs.GetFloat("Race" + (i + 1).ToString() + "BestTime");
			}
		}

		return loadPlayerData;
	}

}
