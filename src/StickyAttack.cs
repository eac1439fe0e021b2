/*
 * Gives a car a one-shot drop of the sticky bomb prefab fetched from the PowerUpManager, placed
 * 2.5 units behind and 1.25 up. AI racers drop it 25 to 49 seconds after pickup with no rotation.
 * The player car drops it on input using the car's local rotation and also updates the HUD. Both
 * clear the HasPowerUp flag and destroy this component.
 */
using UnityEngine;

public class StickyAttack : MonoBehaviour {

    public GameObject StickyBomb;
    private Transform selfTransform;
	// Use this for initialization
	void Start () {
        selfTransform = transform; //this is for Optimisation
        
        StickyBomb = GameObject.Find("__PowerUpManager").GetComponent<PowerUpManager>().StickyBomb;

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
                Instantiate(StickyBomb, selfTransform.position + selfTransform.forward * -2.5f + Vector3.up * 1.25f, selfTransform.localRotation);
				
				GetComponent<HasPowerUp>().m_HasAPowerUp = false;
				GameObject.Find("__PowerUpManager").GetComponent <PowerUpManager>().TheHud().UsePowerUp();
				Destroy(this);
			}
		}
	}
	
	void UsePowerUpAI()
    {
        Instantiate(StickyBomb, selfTransform.position + selfTransform.forward * -2.5f + Vector3.up * 1.25f, Quaternion.identity);
		
		GetComponent<HasPowerUp>().m_HasAPowerUp = false;
		Destroy(this);
	}
}
