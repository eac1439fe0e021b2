/*
 * Maps a numeric power-up identifier to an attack name. For the human player it also highlights
 * the power-up on the HUD and shows the matching model above the cart through PowerUpOnPlayer.
 * GetAIPowerUp returns the same names with no HUD or model side effects. Both methods send any
 * identifier outside 0 to 5 to the bomb branch.
 */
using UnityEngine;

public static class PowerUpFactory {

	//Creates a powerup using the identifier given by PowerupSelector
	//then returns the name of the created powerup
	public static string GetPowerUp(int identifier) {
		
		// The HUD is looked up by tag on every call, and the found object must carry a HUDPowerUP
		// component.
		HUDPowerUP _hud = GameObject.FindWithTag("HUD-PowerUp").GetComponent<HUDPowerUP>();
		if(_hud == null){
			Debug.Log("Can't find power up HUD - probably because the hack reference isn't right anymore.");
		}
		
		switch (identifier) {
			case 0:
				_hud.SelectPowerUp(PowerUpNames.MissileAttack);
				PowerUpOnPlayer.Instance.Activate(PowerUpOnPlayer.PowerUpModels.MissileAttack);
				return "MissileAttack";
			// Identifier 5 reuses the missile HUD icon and missile model, so only the returned
			// name tells it apart from identifier 0.
			case 5:
				_hud.SelectPowerUp(PowerUpNames.MissileAttack);
				PowerUpOnPlayer.Instance.Activate(PowerUpOnPlayer.PowerUpModels.MissileAttack);
				return "SeekFirstMissileAttack";
			case 4:
				_hud.SelectPowerUp(PowerUpNames.Bomb);
				PowerUpOnPlayer.Instance.Activate(PowerUpOnPlayer.PowerUpModels.Bomb);
				return "BombAttack";
			case 3:
				_hud.SelectPowerUp(PowerUpNames.SlipperyBomb);
				PowerUpOnPlayer.Instance.Activate(PowerUpOnPlayer.PowerUpModels.SlipperyBomb);
				return "SlipperyAttack";
			
			case 1:
				_hud.SelectPowerUp(PowerUpNames.SpeedBoost);
				PowerUpOnPlayer.Instance.Activate(PowerUpOnPlayer.PowerUpModels.SpeedBoost);
				return "SpeedBoost";
			
			case 2:
				_hud.SelectPowerUp(PowerUpNames.StickyBomb);
				PowerUpOnPlayer.Instance.Activate(PowerUpOnPlayer.PowerUpModels.StickyBomb);
				return "StickyAttack";
			default:
				_hud.SelectPowerUp(PowerUpNames.Bomb);
				PowerUpOnPlayer.Instance.Activate(PowerUpOnPlayer.PowerUpModels.Bomb);
				return "BombAttack";
		}
		
	}


	public static string GetAIPowerUp(int identifier) {
		
		switch (identifier) {
			case 0:
				return "MissileAttack";
			case 5:
				return "SeekFirstMissileAttack";
			case 4:
				return "BombAttack";
			case 3:
				return "SlipperyAttack";
			
			case 1:
				return "SpeedBoost";
			
			case 2:
				return "StickyAttack";
			default:
				return "BombAttack";
		}
		
	}
	
}
