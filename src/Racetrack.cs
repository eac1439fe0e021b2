using UnityEngine;
using System.Collections.Generic;

public class Racetrack {

	public List<RacerData> SugarRacers;			// the racers on the track we're watching
	public List<Transform> Gates;				// a collection of gate objects
	private int NumGates;						// number of gates on track
	private int NumLaps;						// number of laps on track
	private bool mReverse = false;				// used to control racing in reverse order
	
	// Use this for initialization
	public void Initialize (int Laps, Transform parentGates, bool aReverse = false) {
		mReverse = aReverse;
		NumLaps = Laps;
		Gates = new List<Transform>();
		for(int g=0; g < parentGates.childCount; g++){
			Transform Gate = parentGates.GetChild(g);
			//setting the racetrack gates
			Gate.GetComponent<GateTrigger>().GateNum = g;
			Gates.Add(Gate);
		}
		NumGates = Gates.Count;
		SugarRacers = new List<RacerData>(GameManager.Instance.GetNumberRacerCurrentChampionship());
	}

	public RacerData AddRacer(GameObject racer){
			RacerData oneRacer = new RacerData();
			// -1 means no gate passed yet, so the first gate 0 crossing counts as a new gate.
			oneRacer.currentGate = -1;
			oneRacer.currentLap = 0;
			oneRacer.currentPosition = racer.transform;
			oneRacer.distanceToNext = 0;
			oneRacer.Identity = racer.name;
			oneRacer.UpdateNextGate(GetNextGate(0));
			oneRacer.UpdateDistanceToNext();
			
			// add racer and return object to allow racer to reference their racerdata object
			SugarRacers.Add(oneRacer);
			return (oneRacer);
		}
		
	// update the position of racers
	public void CheckPositions(){		
		// sort the list by certain criteria
		SugarRacers.Sort(ComparePositions);
		// Index 0 after sorting is first place, so positions run from 1.
		for(int x = 0; x < SugarRacers.Count; x++){
			SugarRacers[x].PollPosition = x + 1;
		}
	}

	// racers are sorted so that position's can be determined competitively
	public int[] FinalPositions(){
		// create an array of int for the racer numbers - they need to be in competitve order 
		int[] nums = new int[GameManager.Instance.GetNumberRacerCurrentChampionship()];
		// The array is sized to the championship count; any slot past SugarRacers.Count stays 0.
		for(int n=0; n < SugarRacers.Count;n++){
			nums[n] = CarInstanceManager.GetRacerIDByName(SugarRacers[n].Identity);
		}
		return(nums);
	}
	
	// glue logic for racer sort
	private static int ComparePositions(RacerData x, RacerData y){		
		// Ranking order: more laps first, then a higher gate, then the shorter distance to the
		// next gate.
		if (x.currentLap > y.currentLap)
			return (-1);
		else if (x.currentLap < y.currentLap)
			return (1);
		else if (x.currentGate > y.currentGate)
			return (-1);
		else if (x.currentGate < y.currentGate)
			return (1);
		else 
		{
			// They're on the same lap, and they're at the same checkpoint, so check distance to next checkpoint
			x.UpdateDistanceToNext();
			y.UpdateDistanceToNext();
			if (x.distanceToNext < y.distanceToNext)
				return(-1);
			else if (x.distanceToNext > y.distanceToNext)
				return(1);
			else
				return(0);
		}
	}
	
	//get_next_gate
	public Transform GetNextGate(int gateNum)
	{
		// return next gate in list to find
		if (gateNum >= NumGates){
			gateNum = 0;
		}
		else if(mReverse){
			// Reverse mirrors the index: with 10 gates, 2 maps to 7. Out-of-range input becomes
			// gate 0 and is not mirrored.
			gateNum = (NumGates-1) - gateNum;
		}
		return(Gates[gateNum]);
	}
	// This is the updated method for the next gate
	public int GetNextGateNumber(int gateNum)
	{
		// Negative and too-large numbers both fall back to gate 0.
		if(gateNum >= NumGates || gateNum < 0){
			gateNum = 0;
		}
		return (gateNum);
	}
	
	public int GetNumberGate()
	{
		return NumGates;
	}
	
}
