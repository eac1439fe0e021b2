/*
 * Drives HUDPowerUP from the keyboard: while the icon is empty, keys 1 to 5 select one of five
 * power-ups, and while it is flashing or on, E uses it.
 */
using UnityEngine;

public class TestHUD : MonoBehaviour 
{
	private HUDPowerUP mHud;
	
	// Use this for initialization
	void Start () 
	{
		// Needs an object tagged "HUD-PowerUp"; if there is none, FindGameObjectWithTag returns
		// null and this line throws.
		mHud = GameObject.FindGameObjectWithTag("HUD-PowerUp").GetComponent<HUDPowerUP>();
		Debug.LogWarning("This class TestHUD is an class test, remove it on "+ name +" after the test.");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(mHud)
		{
			switch(mHud.GetStatePowerUp())
			{
			case HUDPowerUP.STATE_POWER_UP.EMPTY:
				if(Input.GetKeyDown(KeyCode.Alpha1))
			   	{
					mHud.SelectPowerUp(PowerUpNames.MissileAttack);
				}
			   	else if(Input.GetKeyDown(KeyCode.Alpha2))
			   	{
					mHud.SelectPowerUp(PowerUpNames.SpeedBoost);
				}
			   	else if(Input.GetKeyDown(KeyCode.Alpha3))
			   	{
					mHud.SelectPowerUp(PowerUpNames.SlipperyBomb);
				}
			   	else if(Input.GetKeyDown(KeyCode.Alpha4))
			   	{
					mHud.SelectPowerUp(PowerUpNames.StickyBomb);
				}
			   	else if(Input.GetKeyDown(KeyCode.Alpha5))
			   	{
					mHud.SelectPowerUp(PowerUpNames.Bomb);
				}
				break;
			// Input is ignored during SEARCH and USE, so a power-up cannot be used while the icon
			// is still searching.
			case HUDPowerUP.STATE_POWER_UP.FLASHING:
			case HUDPowerUP.STATE_POWER_UP.ON:
				if(Input.GetKeyDown(KeyCode.E))
				{
					mHud.UsePowerUp();
				}
				break;
				
			}
		}
	}
}
