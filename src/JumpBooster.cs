/*
 * Adds BoostTimer to the boost of the car whose front collider enters this trigger.
 */
using UnityEngine;

public class JumpBooster : MonoBehaviour 
{
public int BoostTimer = 45;



void OnTriggerEnter(Collider other)
{
	if(other.name == "front")
	{
		GameObject car = other.transform.parent.parent.gameObject;
		car.GetComponent<NewDriving>().AddBoostModifier(BoostTimer);
	}
}
}
