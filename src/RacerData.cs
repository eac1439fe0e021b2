/*
 * Per-racer progress record: gate and lap counters, plus the transforms used to measure the
 * distance to the next gate.
 */
using UnityEngine;

public class RacerData {

	public int currentGate;
	public int currentLap;
	public Transform currentPosition;
	public Transform nextGate;
	public string Identity;
	public int PollPosition = 0;
	public float distanceToNext;
	
	public void UpdateDistanceToNext(){
		distanceToNext = Vector3.Distance(currentPosition.position, nextGate.position);
	}
	
	public void UpdateNextGate(Transform next){
		nextGate = next;
	}
}
