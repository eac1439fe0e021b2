using UnityEngine;

public class SwitchCar : MonoBehaviour {

	
	public GameObject ToSwitchTo;
	
	
	public void ActivateOther()
	{
		//Instantiate our new car
		
		GameObject newCar = Instantiate(ToSwitchTo,gameObject.transform.position,gameObject.transform.rotation) as GameObject;
		//Unfreeze it
		newCar.GetComponent<FreezeAI>().FreezeOnStart = false;
		// Unfreezing at once lets the new car use the wreck velocity set below.
		newCar.GetComponent<FreezeAI>().UnFreezeComponent();
		
		//Set their velocity to 50% cause the wreck blows them back
		newCar.rigidbody.velocity = gameObject.rigidbody.velocity/2;
		
		//Set the radar to follow the new car
		MiniMapDot.Instance.RaceCompleted(newCar.transform);
		
		// The replacement takes over this car's radar dot before this object is destroyed.
		Destroy(gameObject);

	}
}
