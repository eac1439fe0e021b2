/*
 * Serializable additive tuning values for AI racers, each zero by default.
 */
using UnityEngine;

[System.Serializable]
public class RacerAIStats {
	public float addMaxSpeed = 0f;
	
	public float addMaxSteerAngle = 0f;
	public float addTorque = 0f;
	public float addBrakeTorque = 0f;
	
	public int addGears = 0;
}
