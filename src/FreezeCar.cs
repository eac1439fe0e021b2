/*
 * Locks a car's horizontal position and yaw and disables its StuckCar check, so flip and wrong-way
 * handling stays off while frozen; unfreezing clears every constraint and re-enables it.
 */
using UnityEngine;

public class FreezeCar : MonoBehaviour 
{
	public bool FreezeOnStart = true;
    // Use this for initialization
    void Start()
    {
        if (FreezeOnStart)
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
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;

        ((StuckCar)gameObject.GetComponent("StuckCar")).enabled = false;
			

	}
	
	public void UnFreezeComponent()
	{
		rigidbody.constraints = RigidbodyConstraints.None;
        ((StuckCar)gameObject.GetComponent("StuckCar")).enabled = true;
	}
}
