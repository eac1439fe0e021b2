/*
 * Holds an AI car in place and switches its respawn and motor components off, at start or on
 * demand. UnFreezeComponent lifts all constraints, makes the body non-kinematic and turns both
 * components back on.
 */
using UnityEngine;

public class FreezeAI : MonoBehaviour 
{
	public bool FreezeOnStart = true;
	// Use this for initialization
	void Start () 
	{
		if ( FreezeOnStart )
		{
			FreezeComponent();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void FreezeComponent()
	{
		// Only horizontal position is locked, so the car can still settle vertically and rotate.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		((AIRespawnController)gameObject.GetComponent("AIRespawnController")).enabled = false;
		((AIDriverMotor)gameObject.GetComponent("AIDriverMotor")).enabled = false;
	
	
	}
	
	public void UnFreezeComponent()
	{
		rigidbody.constraints = RigidbodyConstraints.None;	
		rigidbody.isKinematic = false;
		((AIRespawnController)gameObject.GetComponent("AIRespawnController")).enabled = true;
		((AIDriverMotor)gameObject.GetComponent("AIDriverMotor")).enabled = true;
	}
}
