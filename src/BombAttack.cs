/*
 * Gives a car a one-shot bomb drop. Start fetches the bomb prefab from the PowerUpManager on the
 * "__PowerUpManager" object. A car tagged "AI-Racer" fires on a timer, while a "PlayerCar" fires
 * on Fire1, the power-up key or the alternative mouse button. Firing spawns the bomb behind the
 * car, clears the HasPowerUp flag and destroys this component.
 */
using UnityEngine;

public class BombAttack : MonoBehaviour {
    public GameObject BombToDrop;
    private Transform selfTransform;
	// Use this for initialization
	void Start () {
        selfTransform = transform; //this is for Optimisation
        BombToDrop = GameObject.Find("__PowerUpManager").GetComponent<PowerUpManager>().BombToDrop;
        
		if(gameObject.tag == "AI-Racer")
		{
			// Integer Random.Range excludes the maximum, so the AI drops its bomb 25 to 49 seconds
			// after pickup.
			Invoke("UsePowerUpAI",Random.Range(25,50));	
		}
	}

	void Update()
	{
		if( Input.GetAxis("Fire1") > 0.1 || Input.GetKeyUp(GameManager.powerUpKey) || Input.GetMouseButtonUp(GameManager.alternativeMousePowerUpKey))
		{
			if(gameObject.tag == "PlayerCar")
			{
                PowerUpOnPlayer.Instance.Deactivate();

                UsePowerUpPlayer();
				Destroy(this);
			}
		}
	}
	
	void UsePowerUpPlayer()
	{
        SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_BOMB_LAUNCH, selfTransform.position);
        Instantiate(BombToDrop, selfTransform.position + selfTransform.forward * -1.5f + Vector3.up * 0.5f, selfTransform.localRotation);

		GetComponent<HasPowerUp>().m_HasAPowerUp = false;
		GameObject.Find("__PowerUpManager").GetComponent <PowerUpManager>().TheHud().UsePowerUp();
	}
	
	void UsePowerUpAI()
    {
        SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_BOMB_LAUNCH, selfTransform.position);
        Instantiate(BombToDrop, selfTransform.position + selfTransform.forward * -2.5f + Vector3.up * 0.5f, Quaternion.identity);

		GetComponent<HasPowerUp>().m_HasAPowerUp = false;
		Destroy(this);
	}
}
