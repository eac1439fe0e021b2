/*
 * Caps a car's speed while attached. Start saves the NewDriving limits and puts the throttle ones
 * in their place, Update keeps speed between the min and max, and StopThrottling restores the
 * saved limits and removes the component.
 */
using UnityEngine;

public class SpeedThrottle : MonoBehaviour {
	public float ThrottleMaxSpeed = 100f;

	public float ThrottleMinSpeed = 95f;

	private float MaxSpeed = 0f;
	private float MaxExtrem = 0f;
	private NewDriving playerControl;

	// Use this for initialization
	void Start () {
		playerControl = gameObject.GetComponent<NewDriving> ();
		MaxSpeed = playerControl.maxSpeed;
		MaxExtrem = playerControl.MaxExtrem;
		
		playerControl.maxSpeed = ThrottleMaxSpeed;
		// MaxExtrem scales with the cap, so a cap of 100 gives 150.
		playerControl.MaxExtrem = ThrottleMaxSpeed*1.5f;	
	}

	// Update is called once per frame
	void Update () {
		if (playerControl.currentSpeed > ThrottleMaxSpeed) {
			playerControl.IsSticking = true;
		}
		else{
			playerControl.IsSticking = false;
		}

		if (playerControl.currentSpeed < ThrottleMinSpeed && playerControl.slideTime < 25) {
			playerControl.AddBoostModifier(5);
		}
	}

	public void StopThrottling(){
		playerControl.maxSpeed = MaxSpeed;
		playerControl.MaxExtrem = MaxExtrem;

		playerControl.IsSticking = false;

		Destroy (this);
	}
}
