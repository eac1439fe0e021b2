/*
 * Gives a car a one-shot boost of 45 through AddBoostModifier. It is applied on NewDriving when
 * the player car fires on input, or on AIDriverMotor 7 to 14 seconds after an AI racer picks it
 * up. Either path clears the HasPowerUp flag and destroys this component.
 */
using UnityEngine;

public class SpeedBoost : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(gameObject.tag == "AI-Racer")
		{
			Invoke("UsePowerUpAI",Random.Range(7,15));	
		}
	}
	
	void Update()
	{
		if( Input.GetAxis("Fire1") > 0.1 || Input.GetKeyUp(GameManager.powerUpKey) || Input.GetMouseButtonUp(GameManager.alternativeMousePowerUpKey))
		{
			if(gameObject.tag == "PlayerCar")
			{
                PowerUpOnPlayer.Instance.Deactivate();

				GetComponent<NewDriving>().AddBoostModifier(45);
				
				GetComponent<HasPowerUp>().m_HasAPowerUp = false;
				GameObject.Find("__PowerUpManager").GetComponent <PowerUpManager>().TheHud().UsePowerUp();
				Destroy(this);
			}
		}
	}
	
	void UsePowerUpAI(){
		
		GetComponent<AIDriverMotor>().AddBoostModifier(45);
		
		GetComponent<HasPowerUp>().m_HasAPowerUp = false;
		Destroy(this);
	}
}
