/*
 * Acts as a respawning power-up pickup. A car collider entering the trigger gives that car a
 * random power-up component, but only while its HasPowerUp flag is false. The pickup then hides
 * itself and reappears after respawnCooldown seconds through Respawn. Colliders named "front" get
 * PowerUpFactory.GetPowerUp with a matching pickup sound, and those named "ColliderBottom" get
 * GetAIPowerUp with a generic sound. Pressing T also grants the player car a power-up and gives
 * every AI racer one.
 */
using UnityEngine;
using System.Collections;

public class CollectionBase : MonoBehaviour {
    private Transform selfTransform;
    public float angle = 1.0f;
    public float respawnCooldown = 10f;
	// Use this for initialization
	void Start () {
        selfTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.T))
		{
			GameObject tempPlayerCar = GameObject.FindGameObjectWithTag("PlayerCar");
			
			if(tempPlayerCar.GetComponent<HasPowerUp>().m_HasAPowerUp == false)
			{
                int powerUp = PowerUpSelector.GetPowerUpAny();
                // The flag is set right after adding the component, so touching another pickup
                // before this power-up is used grants nothing.
                tempPlayerCar.AddComponent(PowerUpFactory.GetPowerUp(powerUp));
                tempPlayerCar.GetComponent<HasPowerUp>().m_HasAPowerUp = true;
				
				RewardAllAi();
			}
		}
	}

    void OnTriggerEnter(Collider other)
    {
		if(other.name == "front")
		{
			GameObject tempCar = other.transform.parent.parent.gameObject;
			
			if(tempCar.GetComponent<HasPowerUp>().m_HasAPowerUp == false)
			{
                int powerUp = PowerUpSelector.GetPowerUpAny();
                tempCar.AddComponent(PowerUpFactory.GetPowerUp(powerUp));
                tempCar.GetComponent<HasPowerUp>().m_HasAPowerUp = true;

                switch (powerUp)
                {
                    case 0: SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_PICKUP_MISSILE, selfTransform.position); break;
                    case 1: SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_PICKUP_BOOST, selfTransform.position); break;
                    case 2: SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_PICKUP_STICKY, selfTransform.position); break;
                    case 3: SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_PICKUP_SLIPPERY, selfTransform.position); break;
                    case 4: SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_PICKUP_BOMB, selfTransform.position); break;
                    case 5: SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_PICKUP_MISSILE, selfTransform.position); break;
                }


                // Deactivating the whole object stops its trigger and rendering until Respawn
                // reactivates it.
                gameObject.SetActiveRecursively(false);
                Invoke("Respawn", respawnCooldown);

            }
        }
        if (other.name == "ColliderBottom")
        {
			GameObject tempCar = other.transform.parent.parent.gameObject;
			
			if(tempCar.GetComponent<HasPowerUp>().m_HasAPowerUp == false)
			{
                int powerUp = PowerUpSelector.GetPowerUpAny();
                tempCar.AddComponent(PowerUpFactory.GetAIPowerUp(powerUp));
                tempCar.GetComponent<HasPowerUp>().m_HasAPowerUp = true;
                SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_PICKUP, selfTransform.position);

                gameObject.SetActiveRecursively(false);
                Invoke("Respawn", respawnCooldown);
            }
        }
    }

    void RewardAllAi()
    {
        GameObject[] allAi = GameObject.FindGameObjectsWithTag("AI-Racer");

        foreach (GameObject eachAi in allAi)
        {
            // Every AI racer gets power-up 0 without its flag being checked, so one already
            // holding a power-up gets a second component.
            eachAi.AddComponent(PowerUpFactory.GetPowerUp(0));
            eachAi.GetComponent<HasPowerUp>().m_HasAPowerUp = true;
        }
    }

	void Respawn(){
		gameObject.SetActiveRecursively(true);
	}
}
