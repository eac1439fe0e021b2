using UnityEngine;

 
public class GateTrigger : MonoBehaviour {
	
	// variables
	public int 					GateNum;				// unique gate number of this gate
	private RacetrackManager 	TrackManager = null;	// Reference to the Racetrack Manager - this is needed for constant checking
	private GameManager			GameMan = null;
		
	// class constructor
	void Start () {

	}
	
	//This is where I hook everything up from Different classes. This class makes a reference to the Racetrack Manager;
	public void Init()
	{
		TrackManager = GameObject.Find("__RaceTrackManager").GetComponent<RacetrackManager>();
		GameMan      = GameObject.Find("__gameManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// Trigger collider detection
	void OnTriggerEnter(Collider other){
		if (!enabled)
			return;
		if (TrackManager)		// if there is a track manager..
		{
			// check to see what type of car hit trigger				
			GameObject carGO = null;
			// Only the "front" and "ColliderBottom" colliders count; the car root is two levels up
			// (collider, then Colliders, then car), the same layout FindSubCollider walks down.
			if(other.name == "front" || other.name == "ColliderBottom"){		
				carGO = other.transform.parent.parent.gameObject;
			}
			else
				return;
	
			if(carGO == null){
				Debug.LogError("Car collider is not in proper hierarchy!");
				return;
			}
			
			Racer CarRacer = carGO.GetComponent<Racer>();
			if (CarRacer == null){
				return;
			}
			RacerData CurRacerData = carGO.GetComponent<Racer>().RacerInfo;
			if(CurRacerData != null){
				// hit a new gate

				if(CurRacerData.currentGate != GateNum) {
					if (other.name == "front"){				
						Debug.Log (" ------- " + TrackManager.TrackData.Gates.Count + ":G#:" + GateNum + ":L#:" +CurRacerData.currentLap);	
					}
					//Is this going the wrong way? then we will detect if we looped around the track backwards
					if(CurRacerData.currentGate == 1 && GateNum == 0)
					{
						// going the wrong way back in time!
						CurRacerData.currentLap--;
						// Going from gate 1 back to gate 0 means the car reversed over the start
						// line, so the lap it gained there is taken back and the car counts as
						// behind the line, at the last gate: going on backwards takes no second lap.
						CurRacerData.currentGate = TrackManager.TrackData.Gates.Count - 1;
						CurRacerData.UpdateNextGate(TrackManager.TrackData.GetNextGate(CurRacerData.currentGate + 1));
						return;
					}
					// Any car reaching gate 1 is raised to at least the player's lap count.
					if(GateNum == 1 && CurRacerData.currentLap < GameMan.PlayerCurrentLap)
					{
						CurRacerData.currentLap = GameMan.PlayerCurrentLap;
					}
					
					// Going from gate 0 to the last gate is the other backwards crossing of the
					// start line.
					if(CurRacerData.currentGate == 0 && GateNum == TrackManager.TrackData.Gates.Count - 1)
					{
						// going the wrong way back in time!
						CurRacerData.currentLap--;
						CurRacerData.currentGate = GateNum;
						CurRacerData.UpdateNextGate(TrackManager.TrackData.GetNextGate(GateNum + 1));
						return;
					}
					
					//If we made it past all of the checks then we can carry on!
					CurRacerData.currentGate = GateNum;
					CurRacerData.UpdateNextGate(TrackManager.TrackData.GetNextGate(GateNum + 1));
										
										
					// Gate 0 is the start/finish line. Racers begin at gate -1, so the first
					// forward crossing makes lap 1 and completes nothing.
					if (GateNum == 0){
						CurRacerData.currentLap++;
						// check to see if we're done with the race!
						if(carGO.tag == "PlayerCar" && CurRacerData.currentLap > 1){				
							GameMan.EndLap(CurRacerData.currentLap - 1);
						}
						// AI cars get no power-up on that first crossing, and only if they hold
						// none.
						if(carGO.tag == "AI-Racer" && CurRacerData.currentLap != 1)
						{
							if(!carGO.GetComponent<HasPowerUp>().m_HasAPowerUp)
							{
								int PowerUpNum = PowerUpSelector.GetPowerUpAny();
								carGO.AddComponent(PowerUpFactory.GetAIPowerUp(PowerUpNum));
								carGO.GetComponent<HasPowerUp>().m_HasAPowerUp = true;
							}						
						}
						if (CurRacerData.currentLap > GameMan.NbLaps && TrackManager.RaceInProgress){
							// RaceTime is indexed by 1-based pole position, hence the minus one.
							GameMan.RaceTime[CurRacerData.PollPosition - 1] = GameMan.CurrentTime;
						}
						//End of lap logic go here
						if (carGO.tag == "PlayerCar" && TrackManager.NumLaps < CurRacerData.currentLap){
							GameObject[] Opponents = GameObject.FindGameObjectsWithTag("AI-Racer");
							foreach (GameObject Opp in Opponents)
							{
								RacerData Opponent = Opp.GetComponent<Racer>().RacerInfo;
								// A zero time means this opponent has not finished yet.
								if(GameMan.RaceTime[Opponent.PollPosition - 1] == 0)
								{
									// The estimate adds one unit per gate left in this lap plus a
									// full gate count per remaining lap. With 10 gates, an
									// opponent at gate 4 on lap 2 of 3 gets CurrentTime + 6 + 10.
									GameMan.RaceTime[Opponent.PollPosition - 1] = GameMan.CurrentTime + (TrackManager.TrackData.GetNumberGate() - Opponent.currentGate) * 1.0f +
										((GameMan.NbLaps - Opponent.currentLap) * TrackManager.TrackData.GetNumberGate());
								}
							}
							// race is complete!								
							TrackManager.RaceInProgress = false;
							// disable the other camera
							carGO.GetComponent<SwitchCar>().ActivateOther();
							GameMan.RacePositions = TrackManager.TrackData.FinalPositions();
							// tell everyone that the game is over
							FinishGame Game = GameObject.Find("CameraManager").GetComponent<FinishGame>();
							Game.ShowFinishGame();
						}
					}
				}
			}
		}
		else
		{
			// we can't find the track manager, so look it up again
			TrackManager = GameObject.Find("__RaceTrackManager").GetComponent<RacetrackManager>();
		}					
	}
}
