/*
 * Gives a car a one-shot drop of the slippery bomb prefab fetched from the PowerUpManager. AI
 * racers drop it 25 to 49 seconds after pickup, and the player car drops it on input, which also
 * updates the HUD. Both paths place it 2.5 units behind and 1.25 up with no rotation, play the
 * launch sound, clear the HasPowerUp flag and destroy this component.
 */
using UnityEngine;

public class SlipperyAttack : MonoBehaviour {
    public GameObject SlipperyBomb;
    private Transform selfTransform;
	// Use this for initialization
	void Start () {
        selfTransform = transform; //this is for Optimisation

        SlipperyBomb = GameObject.Find("__PowerUpManager").GetComponent<PowerUpManager>().SlipperyBomb;

		if(gameObject.tag == "AI-Racer")
		{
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
                Instantiate(SlipperyBomb, selfTransform.position + selfTransform.forward * -2.5f + Vector3.up * 1.25f, Quaternion.identity);
				
				GetComponent<HasPowerUp>().m_HasAPowerUp = false;
				GameObject.Find("__PowerUpManager").GetComponent <PowerUpManager>().TheHud().UsePowerUp();
                SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_SLUSHEEDRIP_LAUNCH, selfTransform.position);
				Destroy(this);
			}
		}
	}
	
	void UsePowerUpAI()
    {
        Instantiate(SlipperyBomb, selfTransform.position + selfTransform.forward * -2.5f + Vector3.up * 1.25f, Quaternion.identity);
		
		GetComponent<HasPowerUp>().m_HasAPowerUp = false;
        SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_SLUSHEEDRIP_LAUNCH, selfTransform.position);
		Destroy(this);
	}
}
