/*
 * Gives a car a one-shot homing missile aimed at a racer ahead of it. AI racers fire 9 to 19
 * seconds after pickup, and the player car fires on input. UsePowerUpAI serves both. It spawns the
 * missile, sets its target from RacetrackManager.FindTargetAhead using the car's PollPosition,
 * clears the HasPowerUp flag and destroys this component.
 */
using UnityEngine;

public class MissileAttack : MonoBehaviour {
    public GameObject MissileToLaunch;
	// Use this for initialization
	void Start () {
        MissileToLaunch = GameObject.Find("__PowerUpManager").GetComponent<PowerUpManager>().MissileToLaunch;
		
		if(gameObject.tag == "AI-Racer")
		{
			Invoke("UsePowerUpAI",Random.Range(9,20));	
		}
	}
	
	void Update()
	{
		if( Input.GetAxis("Fire1") > 0.1 || Input.GetKeyUp(GameManager.powerUpKey) || Input.GetMouseButtonUp(GameManager.alternativeMousePowerUpKey))
		{
			if(gameObject.tag == "PlayerCar")
			{
                PowerUpOnPlayer.Instance.Deactivate();
				UsePowerUpAI();
				// This line still runs after UsePowerUpAI calls Destroy(this), because Unity
				// removes the component only at the end of the frame.
				GameObject.Find("__PowerUpManager").GetComponent <PowerUpManager>().TheHud().UsePowerUp();
			}
		}
	}
	
	void UsePowerUpAI(){

        Vector3 startPos = transform.position + transform.forward * 1.5f + Vector3.up * 1;

        GameObject spawnedMissile = Instantiate(MissileToLaunch, startPos, Quaternion.LookRotation(startPos - transform.position, transform.up)) as GameObject;

		Racer tempRacer = GetComponent<Racer>();
		RacerData tempData = tempRacer.RacerInfo;
		int from = tempData.PollPosition;
		
		RacetrackManager tempRaceTrack = GameObject.Find("__RaceTrackManager").GetComponent<RacetrackManager>();
		
		spawnedMissile.GetComponent<HomingMissile>().SetTarget(tempRaceTrack.FindTargetAhead(from));
		
		GetComponent<HasPowerUp>().m_HasAPowerUp = false;
        SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_MISSILE_LAUNCH, transform.position);

		Destroy(this);
	}
}
