/*
 * Holds the projectile prefabs set in the Inspector, and finds the power-up HUD by tag on every
 * TheHud call, returning whatever the component lookup yields.
 */
using UnityEngine;

public class PowerUpManager : MonoBehaviour {

	public GameObject BombToDrop;
	public GameObject MissileToLaunch;
	public GameObject StickyBomb;
	public GameObject SlipperyBomb;
	
	public HUDPowerUP TheHud(){
		HUDPowerUP _hud = GameObject.FindGameObjectWithTag("HUD-PowerUp").GetComponent<HUDPowerUP>();
		if(_hud == null){
			Debug.Log("Can't find power up HUD - probably because the hack reference isn't right anymore.");
		}
		return _hud;
	}
}
