/*
 * Shows the player car's speed and boost on the HUD, finding its NewDriving each time the panel is
 * enabled.
 */
using UnityEngine;

public class PanelSpeed : MonoBehaviour 
{
	public UILabel speedLabel;
	public UIFilledSprite boostLabel;
	private NewDriving playerCar;

	void OnEnable () 
	{
		if(GameObject.FindGameObjectWithTag("PlayerCar"))
		{
			playerCar = GameObject.FindGameObjectWithTag("PlayerCar").GetComponent<NewDriving>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(playerCar)
		{
			speedLabel.text = "Speed: " + Mathf.Clamp(playerCar.currentSpeed, 0, playerCar.maxSpeed+200);
				// A slideTime of 30 with a MaxBoost of 60 fills half the bar; the value is clamped
				// to 0..1.
				boostLabel.fillAmount = Mathf.Clamp((float)playerCar.slideTime/(float)playerCar.MaxBoost, 0, 1);
		}
	}
}
