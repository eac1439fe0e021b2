/*
 * Trigger that throttles cars inside it: a front collider gets a SpeedThrottle with this trigger's
 * limits, and a bottom collider gets a boost and has its spin cleared each physics step it stays.
 */
using UnityEngine;

public class ThrottleTrigger : MonoBehaviour {
	public float ThrottleMaxSpeed = 100f;
	
	public float ThrottleMinSpeed = 95f;

	void OnTriggerStay(Collider other)
	{
		if (other.name == "front") {
			GameObject y = other.transform.parent.parent.gameObject;
			
			if (y.GetComponent<SpeedThrottle> () == null) {
				y.AddComponent ("SpeedThrottle");

				y.GetComponent<SpeedThrottle>().ThrottleMaxSpeed = ThrottleMaxSpeed;
				y.GetComponent<SpeedThrottle>().ThrottleMinSpeed = ThrottleMinSpeed;
			}
		}

		if (other.name == "ColliderBottom")
		{
			GameObject y = other.transform.parent.parent.gameObject;
			AIDriverMotor driver = other.transform.parent.parent.GetComponent<AIDriverMotor>();
			driver.AddBoostModifier(4);

			y.rigidbody.angularVelocity = Vector3.zero;
		}
	}
}
