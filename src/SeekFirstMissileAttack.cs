/*
 * Gives a car a one-shot homing missile whose target comes from
 * RacetrackManager.FindFirstPlaceTarget, using the car's PollPosition. AI racers fire 9 to 19
 * seconds after pickup. The player path reuses UsePowerUpAI and then updates the HUD. Either way
 * the HasPowerUp flag is cleared and this component destroyed.
 */
using UnityEngine;

public class SeekFirstMissileAttack : MonoBehaviour {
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
				GameObject.Find("__PowerUpManager").GetComponent <PowerUpManager>().TheHud().UsePowerUp();
			}
		}
	}
	
	void UsePowerUpAI(){
        Racer tempRacer = GetComponent<Racer>();
        RacerData tempData = tempRacer.RacerInfo;
        int from = tempData.PollPosition;

        Vector3 startPos;

        // When PollPosition is 1, the missile spawns 1.5 units behind the car. Because its
        // rotation looks from the car to the spawn point, it starts facing backward and slightly
        // up; otherwise it starts ahead, facing forward.
        if (from == 1)
        {
            startPos = transform.position + transform.forward * -1.5f + Vector3.up * 1;
        }
        else
        {
            startPos = transform.position + transform.forward * 1.5f + Vector3.up * 1;
        }

        GameObject spawnedMissile = Instantiate(MissileToLaunch, startPos, Quaternion.LookRotation(startPos - transform.position, transform.up)) as GameObject;

        RacetrackManager tempRaceTrack = GameObject.Find("__RaceTrackManager").GetComponent<RacetrackManager>();
		
		spawnedMissile.GetComponent<HomingMissile>().SetTarget(tempRaceTrack.FindFirstPlaceTarget(from));
		
		GetComponent<HasPowerUp>().m_HasAPowerUp = false;

        Destroy(this);
	}
}
