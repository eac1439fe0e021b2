/// <summary>
/// The power-ups a pickup can give, in the factory's id order; HUDPowerUP uses the value as an index into its names.
/// </summary>
public enum PowerUpNames {
	MissileAttack,
	SpeedBoost,
	StickyBomb,
	SlipperyBomb,
	Bomb
}
