/*
 * Keeps one hidden instance of each power-up model parented above the player's cart, and shows or
 * hides the one for the current power-up. The models are built lazily by the first Activate or
 * Create call. Both of those need Start to have sized the powerUps array first.
 */
using UnityEngine;

public class PowerUpOnPlayer : MonoBehaviour {
	
	private static PowerUpOnPlayer instance;
	/// <summary>
	/// Found once in the scene on first access and then cached; stays null if no PowerUpOnPlayer
	/// exists.
	/// </summary>
	public static PowerUpOnPlayer Instance{
		get { 
			if (instance == null) {
				instance = (PowerUpOnPlayer) FindObjectOfType(typeof(PowerUpOnPlayer));
			}
			return instance;
		}
	}
	
	public enum PowerUpModels {
		MissileAttack,
		SpeedBoost,
		StickyBomb,
		SlipperyBomb,
		Bomb,
		SeekFirstMissileAttack
	}
	
	private GameObject[] powerUps;
	
	public GameObject[] powerUpModels;
	private PowerUpModels powerUp;
	private Transform player;
	private Transform selfTransform;
	public float yOffset = 1.2f;
	
	void Start () {
		selfTransform = this.transform;
		powerUps = new GameObject[powerUpModels.Length];
	}
	
	public void Activate(PowerUpModels _powerUp){
		if(!player){
			player = GameObject.FindGameObjectWithTag("PlayerCar").transform.FindChild("Cart");
			for (int i = 0; i < powerUpModels.Length; i++) {
				powerUps[i] = (GameObject)Instantiate(powerUpModels[i]);
				powerUps[i].transform.parent = player;
				// A local position along the cart's own up axis, so yOffset 1.2 lands straight
				// above the cart however it is tilted.
				powerUps[i].transform.localPosition = Vector3.up * yOffset;
				powerUps[i].SetActiveRecursively(false);
			}
		}
		powerUp = _powerUp;
		// The enum value is used as an array index, so powerUpModels must be ordered like
		// PowerUpModels. Activate only shows the model; hiding it is left to Deactivate.
		powerUps[(int)powerUp].SetActiveRecursively(true);
	}
	
	public void Create(){
		if(!player){
			player = GameObject.FindGameObjectWithTag("PlayerCar").transform.FindChild("Cart");
			for (int i = 0; i < powerUpModels.Length; i++) {
				powerUps[i] = (GameObject)Instantiate(powerUpModels[i]);
				powerUps[i].transform.parent = player;
				powerUps[i].transform.localPosition = Vector3.up * yOffset;
				powerUps[i].SetActiveRecursively(false);
			}
		}
	}
	
	public void Deactivate(){
		powerUps[(int)powerUp].SetActiveRecursively(false);
	}

}
