using UnityEngine;



// Simple rotator for X, Y and Z axis
public class RotateAxis : MonoBehaviour 
{

	public float rotationX = 0;
	public float rotationY = 0;
	public float rotationZ = 0;

	private Transform selfTransform;

	// Using Awake so the game object can be tuned off
	void Awake()
	{
		//cache transform
		selfTransform = transform;
	}

	
	// Update is called once per frame
	void Update () 
	{
		// Values are degrees per second about the local axes; rotationY 90 gives a quarter turn
		// each second.
		selfTransform.Rotate(rotationX * Time.deltaTime, rotationY * Time.deltaTime, rotationZ * Time.deltaTime);
	}


}
