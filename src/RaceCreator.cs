/*
 * Builds a race scene from a RaceCreatorData object. On enable it picks the forward or reverse
 * data object by name, spawns the camera manager, and then polls in LateUpdate until the
 * CarInstanceManager reports ready. Init then runs once and instantiates the game manager, AI
 * paths, power-up and firework managers, racers, track rig, race-track manager, minimap and jumps
 * in a fixed order, because later steps find earlier objects by name or tag. GameManager.Instance
 * supplies the mode, the reverse flags and the championship positions throughout.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceCreator : MonoBehaviour {

	private const string RACE_CREATOR_DATA = "__RaceCreatorData";
	private const string RACE_CREATOR_DATA_REVERSE = "__RaceCreatorDataReverse";
	
	/// <summary>
	/// Default used when GameManager gives no usable mode.
	/// </summary>
	private RaceCreatorData.RACE_MODE mRacerMode = 
		RaceCreatorData.RACE_MODE.CHAMPIONCHIP;
	private RaceCreatorData mRaceCreatorData;
	private GameObject mGameManager;
	
	private int mPlayerRacerId;
	/// <summary>
	/// Starts true so LateUpdate stays idle until startRaceCreator finds a data object and clears
	/// it.
	/// </summary>
	private bool mReady = true;
	private CarInstanceManager mCarInstance;
	private GameObject cameraManager;
	
	void OnEnable (){
		startRaceCreator();
	}
	
	public void startRaceCreator() {
		
		string reverseText = RACE_CREATOR_DATA;
		// && binds tighter than ||, so the reverse data is used for a time trial with ReverseTrack
		// set or for a championship whose track is reversed.
		if((GameManager.Instance.ModeID == (int)RaceCreatorData.RACE_MODE.TIME_TRIAL && GameManager.Instance.ReverseTrack ||
			GameManager.Instance.ModeID == (int)RaceCreatorData.RACE_MODE.CHAMPIONCHIP && GameManager.Instance.IsTrackReversed())) { reverseText = RACE_CREATOR_DATA_REVERSE; }
		
		// If no data object has that name, mReady stays true and Init never runs.
		if(GameObject.Find(reverseText)) {
			mReady = false;
			mRaceCreatorData = GameObject.Find(reverseText).GetComponent<RaceCreatorData>();
			if(mRaceCreatorData) {
				// The camera manager is created here, before Init, because CreateMinimap and
				// CreateCameraManager later read its PlayMakerFSM.
				cameraManager = CreateGameObject(mRaceCreatorData.m_FlyCamManager, "CameraManager");
				mCarInstance = mRaceCreatorData.m_CarInstanceManager.GetComponent<CarInstanceManager>();
				if(!mCarInstance) {
					Debug.LogError("RaceCreator::Start::CarInstanceManager script doesn't found.");
				}
			}
			else {
				Debug.LogError("RaceCreator::Start::RaceCreatorData script doesn't found.");
			}
		}
	}
	
	
	private void Init() {

		if(mRaceCreatorData) {
			// CheckLoadOnce comes first so __gameManager exists before GetInfoFromGameManager
			// reads the racer id and mode from it.
			CheckLoadOnce();
			GetInfoFromGameManager();
			
			CreateAIPath();			
			CreatePowerUpsManager();
			CreateFireWorkManager();
			// Racers are created before the camera setup, which finds the player car by tag. The
			// rig track is created before the race-track manager, which finds it by name.
			CreateRacerAndSetPosition();
			CreateRigTrack();
			
			SetPlayerCamera();
			CreateRaceTrackManager();
			
			InitializeGate();
			
			CreateMinimap();
			CreateJumps();
			CreateCameraManager();
			// Runs last, since the power-up models attach to the player car and the boost pickups
			// must already be in the scene.
			SetRaceMode();
		}
	}
	
	
	private void CreateFireWorkManager() {
		CreateGameObject(mRaceCreatorData.m_FireWorkManager, "FireworkManager");
	}
	
	
	private void CreatePowerUpsManager() {
		CreateGameObject(mRaceCreatorData.m_PowerUpsManager, "__PowerUpManager");
	}
	
	
	private void SetRaceMode() {

		switch(mRacerMode) {
				case RaceCreatorData.RACE_MODE.CHAMPIONCHIP:
					// Builds the hidden power-up models on the player's cart before the first
					// pickup.
					PowerUpOnPlayer.Instance.Create();
					break;
				case RaceCreatorData.RACE_MODE.TIME_TRIAL:
					// In a time trial, every object tagged CollectBoost is disabled together with
					// its children.
					GameObject[] _collectBoost = GameObject.FindGameObjectsWithTag("CollectBoost");
					for(int i=0; i<_collectBoost.Length; i++) {
						_collectBoost[i].SetActiveRecursively(false);
					}
					break;
		}
	}
	
	private void GetInfoFromGameManager() {
		mGameManager = GameObject.Find("__gameManager");
		if(mGameManager) {
			GameManager _script = mGameManager.GetComponent<GameManager>();
			if(_script) {
				mPlayerRacerId = _script.RacerID;
				mRacerMode = 
					(RaceCreatorData.RACE_MODE)_script.ModeID;
			}
		}
		
		// Zero or negative ids, including the default when no GameManager was found, fall back to
		// racer 10.
		if(mPlayerRacerId <= 0) {
			mPlayerRacerId = 10;
		}
		
		// A ModeID of 0 casts to no defined RACE_MODE value and is replaced here.
		if(mRacerMode <= 0) {
			mRacerMode = RaceCreatorData.RACE_MODE.CHAMPIONCHIP;
		}
	}
	
	private void InitializeGameManager(int aPlayerPosition) {
		if(mGameManager) {
			GameManager _script = mGameManager.GetComponent<GameManager>();
			if(_script) {
				// Passes the player's start place, the lap count and the full length of m_Racer,
				// not the number of cars created.
				_script.SetRace(	aPlayerPosition, 
										mRaceCreatorData.m_NumberOfLap,
										mRaceCreatorData.m_Racer.Count);
			}
		}
	}
	
	
	private void CheckLoadOnce() {
		if(!GameObject.Find("__gameManager")) {
			// The game manager is created only when none is in the scene, so an existing one is
			// reused.
			mGameManager = CreateGameObject(mRaceCreatorData.m_GameManager, "__gameManager");
		} else { 
			mGameManager = GameObject.Find("__gameManager");
		}
		
		if(mGameManager) {
			GameManager _script = mGameManager.GetComponent<GameManager>();
			// HUD labels are found by object name and handed to the game manager; a missing one is
			// passed as null.
			GameObject _raceTimeLabel = GameObject.Find("Driver_time");
			GameObject _playerPositionLabel = GameObject.Find("Driver_position");
			GameObject _playerLap = GameObject.Find("Driver_lap");
			GameObject _playerName = GameObject.Find("Driver_name");
			GameObject _player_picture = GameObject.Find("Driver_picture");
			
			if(_script) {
				_script.RaceTimeLabel = _raceTimeLabel;
				_script.PlayerPositionLabel = _playerPositionLabel;
				_script.PlayerLap = _playerLap;
				_script.PlayerName = _playerName;
				_script.PlayerAvatar = _player_picture;
				
				// 2 is RACE_MODE.TIME_TRIAL.
				if(mRaceCreatorData.m_TimeTrial) {
					_script.ModeID = 2;
				}
				_script.PrepareRaceStandAlone();
			}
		}
		
		if(!GameObject.Find("__launch")) {
			CreateGameObject(mRaceCreatorData.m_Launch, "__launch");
		} 
	}
	
	
	private void CreateAIPath() {
		GameObject _path;
		for(int i=0; i<mRaceCreatorData.m_AIPath.Length; i++) {
			// Each path is named after its prefab, so the instance lacks the "(Clone)" suffix.
			string _name = mRaceCreatorData.m_AIPath[i].gameObject.name;
				_path = CreateGameObject (mRaceCreatorData.m_AIPath[i], _name);
				
		}
		
		if(GameObject.Find("StartLine_reverse")) {
			GameObject.Find("StartLine_reverse").SetActiveRecursively(false);
		}
	}
	
	
	private void CreateRacerAndSetPosition() {
		
		AudioSource _motorSound;
		CarInstanceManager _carInstanceManager = GameObject.Find("__CarInstanceManager").GetComponent<CarInstanceManager>();
		
		CreateGameObject(mRaceCreatorData.m_StartingBloc, "Bloc");
		
		int playerPlaceInRace = 1;
		
		// ChampionshipID is 1-based. _index starts at the number of racers in this championship
		// and is lowered once per racer placed. In the first race the slots therefore fill from
		// the highest down: with 4 racers, the first one placed takes Position_4 and the last
		// takes Position_1.
		int _index = GameManager.Instance.numberRacer[GameManager.Instance.ChampionshipID-1];
		bool hasPlayer = false;
		//Create Racers based on the championship or time trial mode
		if(mRacerMode == RaceCreatorData.RACE_MODE.CHAMPIONCHIP) {
			for(int i=0; i<mRaceCreatorData.m_Racer.Count; i++) {
				GameObject _car = null;
				
				if(mRaceCreatorData.m_Racer[i] != (CarInstanceManager.RACER)mPlayerRacerId) {
					
					// Racers not in the current championship get no car and use no slot.
					// CheckRacerCurrentChampionship takes a 1-based racer number.
					if(GameManager.Instance.CheckRacerCurrentChampionship(i+1)) {
						_index--;
						_car = _carInstanceManager.GetNewInstanceCar(mRaceCreatorData.m_Racer[i], 
																						CarInstanceManager.RACER_TYPE.AI, string.Empty);
						//obstacle avoidance only where the championship track enables it
						ChampionshipTrackManager _championshipTrackManager = GameManager.Instance.ChampionshipTrackManager.GetComponent<ChampionshipTrackManager>();
						_car.GetComponent<AIDriverController>().useObstacleAvoidance = _championshipTrackManager.IsOAEnabled();
					}
				} else {
					// The player always gets a car and a slot, without the championship check.
					_index--;
					hasPlayer = true;
					_car = _carInstanceManager.GetNewInstanceCar(
						mRaceCreatorData.m_Racer[i], CarInstanceManager.RACER_TYPE.PLAYER, string.Empty);
					//get the player position when the race begins: the start slot it is placed on below
					playerPlaceInRace = GameManager.Instance.ChampionshipRace == 1 ? _index + 1 : GameManager.Instance.getRacerPosition(i + 1);
				}
				
				if(_car) {
					GameObject _position = null;
					
					// From the second race on, start slots come from getRacerPosition, keyed by
					// the 1-based racer number.
					if(GameManager.Instance.ChampionshipRace==1) {
						_position = GameObject.Find(RaceCreatorData.SCENE_NAME_START_POISTION 
						                            + (_index+1));
					} else {
						_position = GameObject.Find(RaceCreatorData.SCENE_NAME_START_POISTION 
						            + GameManager.Instance.getRacerPosition(i+1));
					}

					// Without a matching Position_ object, the car keeps its spawn transform.
					if(_position) {
						_car.transform.position = _position.transform.position;
						_car.transform.rotation = _position.transform.rotation;
					}
				
				    // Each car gets its own looping motor sound at the current SFX volume, handed
				    // to MotorSoundManager.
				    _motorSound = _car.AddComponent<AudioSource>();
					_motorSound.clip = SoundManager.Instance.SoundMotor;
					_motorSound.volume = SoundManager.Instance.GetSFXVolume();
					_motorSound.loop = true;
					_motorSound.Play();
					_car.AddComponent<MotorSoundManager>().motorSound = _motorSound;
				}
			}
		}
		//Create Default racer if we don't have the championship mode
		else {
			GameObject _car = null;
			// Outside championship mode only the player races, starting from Position_1, and
			// playerPlaceInRace stays 1.
			_car = _carInstanceManager.GetNewInstanceCar(mPlayerRacerId, CarInstanceManager.RACER_TYPE.PLAYER, string.Empty);
			if(_car) {
				GameObject _position = null;
				_position = GameObject.Find(RaceCreatorData.SCENE_NAME_START_POISTION 
				            + 1);
				if(_position) {
					_car.transform.position = _position.transform.position;
					_car.transform.rotation = _position.transform.rotation;
				}
						_motorSound = _car.AddComponent<AudioSource>();
				_motorSound.clip = SoundManager.Instance.SoundMotor;
				_motorSound.volume = SoundManager.Instance.GetSFXVolume();
				_motorSound.loop = true;
				_motorSound.Play();
				_car.AddComponent<MotorSoundManager>().motorSound = _motorSound;
			}
		}
		
		
		InitializeGameManager(playerPlaceInRace);
	}
	
	
	private void SetPlayerCamera() {
		
		GameObject _camera = GameObject.Find(RaceCreatorData.SCENE_NAME_CAMERA_PLAYER);
		if(_camera) {
			GameObject _playerCar = GameObject.FindGameObjectWithTag(RaceCreatorData.TAG_PLAYER);			
			if(_playerCar) {
				SmoothFollowC _cameraScript = _camera.GetComponent<SmoothFollowC>();
				if(_cameraScript) {
					_cameraScript.target = _playerCar.transform;	
				
				}
			
				CameraFoV _cameraControllerSpeedScript = _camera.GetComponent<CameraFoV>();
				if(_cameraControllerSpeedScript) {
					_cameraControllerSpeedScript.TargetCar = _playerCar;
					_cameraControllerSpeedScript.Init();
				}

				// The stuck-car recovery gets the gates in WP_1, WP_2, ... order; every gate must
				// be named that way for GetWaypoint to find it.
				StuckCar _playerStuckCarScript = _playerCar.GetComponent<StuckCar>();
				if(_playerStuckCarScript) {
					List<GameObject> _orderList = new List<GameObject>();
					GameObject[] _pos = GameObject.FindGameObjectsWithTag("Gate");
					for (int j = 0; j < _pos.Length; j++)
					{
						_orderList.Add(_pos[GetWaypoint(_pos, j)]);
					}
					_playerStuckCarScript.points = new List<Transform>(_pos.Length);
					foreach (GameObject _go in _orderList)
					{
						_playerStuckCarScript.points.Add(_go.transform);
					}
				}
			}
		}
	}
	
	
	
	private void CreateRigTrack() {
		CreateGameObject(mRaceCreatorData.m_RigTrack, "Rig-Track");
	}
	
	
	private void CreateRaceTrackManager() {
		GameObject raceTrackManager = null;
		raceTrackManager = CreateGameObject(mRaceCreatorData.m_RaceTrackManager, "__RaceTrackManager");
		if(raceTrackManager) {
		        RacetrackManager raceTrackManagerScript = raceTrackManager.GetComponent<RacetrackManager>();	
				GameObject rigTrack = GameObject.Find("Rig-Track");
				if(raceTrackManagerScript && rigTrack) {
					// The race-track manager monitors the Rig-Track transform created just before
					// it in Init.
					raceTrackManagerScript.MonitorPoints = rigTrack.transform;
					raceTrackManagerScript.NumLaps = mRaceCreatorData.m_NumberOfLap;
					raceTrackManagerScript.Init (false);
				}
		}
	}
	
	
	private void InitializeGate() {
		GameObject[] _gates = GameObject.FindGameObjectsWithTag("Gate");
		foreach(GameObject _gate in _gates) {
			GateTrigger _gateScript = _gate.GetComponent<GateTrigger>();
			if(_gateScript)	{
				// Gates are initialised after the race-track manager exists.
				_gateScript.Init();
			}
		}
	}
	
	
	private void CreateMinimap() {
		
		GameObject _minimap = CreateGameObject(mRaceCreatorData.m_Minimap, "Minimap");
		HutongGames.PlayMaker.FsmGameObject[] gameObjects = cameraManager.GetComponent<PlayMakerFSM>().FsmVariables.GameObjectVariables;
		for(int i = 0; i< gameObjects.Length; i++){
			// Only the FSM variable named "Minimap" receives the new instance.
			if(gameObjects[i].Name == "Minimap"){
				gameObjects[i].Value = _minimap; 
			}
		}
	}
	
	private void CreateCameraManager(){
		GameObject _manager = null;
		_manager = GameObject.Find("CameraManager");
		if(_manager){
			HutongGames.PlayMaker.FsmBool[] cont = _manager.GetComponent<PlayMakerFSM>().FsmVariables.BoolVariables;
			string boolKey = "NoReverse";
			// Uses the same reverse test as startRaceCreator and sets just one of the two FSM
			// bools to true; the other is left as it was.
			if(GameManager.Instance.ModeID == (int)RaceCreatorData.RACE_MODE.TIME_TRIAL && GameManager.Instance.ReverseTrack ||
				GameManager.Instance.ModeID == (int)RaceCreatorData.RACE_MODE.CHAMPIONCHIP && GameManager.Instance.IsTrackReversed()) { boolKey = "IsReverse";}
			foreach (HutongGames.PlayMaker.FsmBool bol in cont){
				if(bol.Name == boolKey){
					bol.Value = true;
				}
			}
		}
	}
	
	private void ReverseWayPoint(GameObject pathParent){
		List<GameObject> _orderList = new List<GameObject>();
		// Collects the path's direct children, then orders them by their WP_ names before
		// mirroring.
		GameObject[] _way = new GameObject[pathParent.transform.childCount];
		int wayIndex = 0;
		
		foreach(Transform child in pathParent.transform){
				_way[wayIndex] = child.gameObject;
				wayIndex++;
		}
		
		for (int j = 0; j < _way.Length; j++)
		{
		    _orderList.Add(_way[GetWaypoint(_way, j)]);
		}
		
		// This swaps positions and rotations of pairs mirrored around the middle. For an odd count
		// the middle waypoint stays put; for 5 waypoints, 0↔4 and 1↔3 are swapped and index 2 is
		// left out.
		int count = _orderList.Count / 2;
		
		for(int i = 0; i < count; ++i){
			Vector3 tempPos = new Vector3(_orderList[i].transform.position.x,_orderList[i].transform.position.y,_orderList[i].transform.position.z);
			Quaternion tempRot = new Quaternion(_orderList[i].transform.rotation.x,_orderList[i].transform.rotation.y,_orderList[i].transform.rotation.z,_orderList[i].transform.rotation.w);
			
			int swapTargetIndex = _orderList.Count - 1 - i;
			
			_orderList[i].transform.position = _orderList[swapTargetIndex].transform.position;
			_orderList[i].transform.rotation = _orderList[swapTargetIndex].transform.rotation;
			
			_orderList[swapTargetIndex].transform.position = tempPos;
			_orderList[swapTargetIndex].transform.rotation = tempRot;
		}
		
	}
	
	
	private void ReverseGate(){
		List<GameObject> _orderList = new List<GameObject>();
		GameObject[] _pos = GameObject.FindGameObjectsWithTag("Gate");
		for (int j = 0; j < _pos.Length; j++)
		{
		    _orderList.Add(_pos[GetWaypoint(_pos, j)]);
		}
		
		int count = _orderList.Count;
		
		// Gate numbers are reversed in WP order: with 4 gates, WP_1 gets 3 and WP_4 gets 0.
		for(int i = 0; i < count; ++i){
			GateTrigger _gateScript = _orderList[i].GetComponent<GateTrigger>();
			_gateScript.GateNum = count - 1 - i;
		}
	}
	
		/// <summary>
		/// Linear search by name: cptR 0 looks for "WP_1". Returns -1 when no object has that name.
		/// </summary>
		private int GetWaypoint(GameObject[] goWay, int cptR)
	{
		for (int i = 0; i < goWay.Length; i++)
		{	
			if (goWay[i].name == "WP_" + (cptR + 1))
			{
				return i;
			}
		}
		return -1;
		}
	
	
	/// <summary>
	/// Returns null for a null prefab. With no name given, the clone's name minus "(Clone)" is
	/// used, so instances keep their prefab name.
	/// </summary>
	private GameObject CreateGameObject(GameObject aGameObject, string aName = "") {
		GameObject _newInstancedGameObject = null;
		
		if(aGameObject) {
			_newInstancedGameObject = Instantiate(aGameObject) as GameObject;
			if(aName == string.Empty) {
				aName = _newInstancedGameObject.name.Replace("(Clone)", string.Empty);
			}
			_newInstancedGameObject.name = aName;
		}
		
		return _newInstancedGameObject;
	}
	
	
	/// <summary>
	/// Destroys a non-null object and only logs a warning otherwise.
	/// </summary>
	private void DestroyGameObject(GameObject aGameObject) {
		if(aGameObject) {
			Destroy(aGameObject);
		} else {
			Debug.LogWarning("This GameObject is null");
		}
	}
	
	void LateUpdate() { 
		// Polls each frame until the car instance manager is ready. mReady is set before Init so
		// that Init runs once.
		if(mReady==false) {
			if(mCarInstance && mCarInstance.GetReady()) {
				mReady = true;
				Init();
			} else {
				// While not ready, the manager is looked up again by name, in case it was created
				// after startRaceCreator.
				if(GameObject.Find("__CarInstanceManager")) {
					mCarInstance = GameObject.Find("__CarInstanceManager").GetComponent<CarInstanceManager>();
				}
			}
		}
	}
	
	private void CreateJumps(){
		for(int i = 0; i < mRaceCreatorData.m_Jumps.Length;i++){
			// Jumps keep their default clone names.
			Instantiate(	mRaceCreatorData.m_Jumps[i]);
		}
	}
	
	
	void OnDestroy() {
		mGameManager = null;
	}
	
}
