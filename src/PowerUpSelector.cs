using UnityEngine;

//Returns a random integer (converted to PowerUpName in the PlayerPowerUp class) based on the equivalency of probabilities
public static class PowerUpSelector {
	
	/// Selection Types
	public static int GetPowerUpAny() {
		// The range is 0 to the count of PowerUpNames exclusive, so adding names widens the draw;
		// ids beyond 5 become bombs in the factory.
		int totalPowerUps = System.Enum.GetValues(typeof(PowerUpNames)).Length;
		int powerUpIndex = Random.Range(0, totalPowerUps);
		return powerUpIndex;
	}
	
	public static int GetPowerUpByDriver() {
		// The result is always 4, which the factory maps to the bomb.
		return 4; // Bomb Attack
	}

}
