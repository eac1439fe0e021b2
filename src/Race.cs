/*
 * Plain serializable data with no logic: Race groups two stats objects, and PlayerStats holds
 * seven float fields and one integer field.
 */
using UnityEngine;
using System;

[Serializable]
public class Race{
    public PlayerStats playerStats;
    public RacerAIStats racerAIStats;
}

[Serializable]
public class PlayerStats{
    public float addMaxSpeed;
    public float addMaxSpeedSteerAngle;
    public float addMaxTorque;
    public float addMaxBoostTorque;
    public float addMaxBrakeTorque;
    public float addMaxSteerAngle;
    public float addMaxBackwardSpeed;
    public int addMaxBoost;
}
