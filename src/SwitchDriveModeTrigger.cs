/*
 * When a car's bottom collider enters this trigger, sets that car's obstacle-avoidance mode to
 * UseObstacleAvoidance; the car root is taken as two levels above the collider.
 */
using UnityEngine;

public class SwitchDriveModeTrigger : MonoBehaviour 
{
	public bool UseObstacleAvoidance=true;
	// Use this for initialization
	void Start () {
	
	}


void OnTriggerEnter(Collider other)
{

        if ( ( other.name == "ColliderBottom" ) )
	{
		GameObject car = other.transform.parent.parent.gameObject ;
		car.GetComponent<AIDriverController>().SwitchOaMode(UseObstacleAvoidance);
	}
}
	 
}
