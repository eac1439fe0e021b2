/*
 * Scene component holding the prefabs, racer list and race settings that RaceCreator instantiates,
 * plus the shared object names and tags it looks up.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceCreatorData : MonoBehaviour {
	
	// Constant variables
	public const string INSTANCE_NAME_STARTING_BLOC = "Bloc";
	public const string INSTANCE_NAME_AI_NORMAL_PATH = "Path-Adora";
	public const string INSTANCE_NAME_AI_FAST_PATH = "Proto-Fast";
	public const string INSTANCE_NAME_RACE_TRACK_MANAGER = "__RaceTrackManager";
	public const string INSTANCE_NAME_RIG_TRACK = "Rig-Track";
	public const string INSTANCE_NAME_POWERUP_MANAGER = "__PowerUpManager";
	public const string INSTANCE_NAME_FIREWORK_MANAGER = "FireworkManager";
	
	/// <summary>
	/// Followed by a 1-based slot number, as in "Position_1".
	/// </summary>
	public const string SCENE_NAME_START_POISTION = "Position_";
	public const string SCENE_NAME_CAMERA_PLAYER = "Cam Racer";
	
	public const string REVERSE = "_reverse";
	

	/// <summary>
	/// Values start at 1, so a mode of 0 read from GameManager is treated as unset and becomes
	/// CHAMPIONCHIP.
	/// </summary>
	public enum RACE_MODE {
		CHAMPIONCHIP = 1,
		TIME_TRIAL = 2,
	}
	
	
	public const string TAG_PLAYER 			= "PlayerCar";
	
	/// <summary>
	/// List order decides which racer takes each start slot in the first championship race.
	/// </summary>
	public List<CarInstanceManager.RACER> m_Racer;
	public GameObject m_StartingBloc;
	public GameObject m_RaceTrackManager;
	public GameObject m_RigTrack;
	public GameObject[] m_AIPath;
	public GameObject m_FlyCamManager;
	public GameObject m_Minimap;	
	public GameObject m_PowerUpsManager;
	public GameObject m_PowerUps;
	public GameObject m_FireWorkManager;
	public int m_NumberOfLap = 3;
	public bool m_TimeTrial;
	public GameObject[] m_Jumps;
	public bool m_StandAlone;
	public GameObject m_GameManager;
	public GameObject m_Launch;
	public GameObject m_CarInstanceManager;
}
