/*
 * Returns a car falling into this trigger to pointToUse with no motion; AI cars also reset their
 * respawn timer and skip two waypoints.
 */
using UnityEngine;

public class FallingTrigger : MonoBehaviour 
{
public Transform pointToUse;

void OnTriggerEnter(Collider other)
{
	if(other.name == "front" || other.name == "ColliderBottom")
	{
		// The hit collider sits two levels below the car root.
		GameObject car = other.transform.parent.parent.gameObject;
		car.transform.position = this.pointToUse.position;
		car.transform.rotation = this.pointToUse.rotation;
		car.rigidbody.velocity = Vector3.zero;
		car.rigidbody.angularVelocity = Vector3.zero;
		
		if (car.tag != "PlayerCar")
		{
			car.GetComponent<AIRespawnController>().lastTimeToReachNextWP = 0;
			car.GetComponent<AIDriverController>().currentWaypoint += 2; 
		}
	}
}
}
