using UnityEngine;

public class SelfRotate : MonoBehaviour 
{	
	private Transform selfTransform;

	public float rotateY;

	// Using Awake as I need something to be run before calling a new instance
	void Awake()
	{
		selfTransform = transform;
	}

	// Update is called once per frame
	void Update () 
	{
		// RotateAroundLocal takes radians, so rotateY is radians per second; 6.28 is about one
		// turn.
		selfTransform.RotateAroundLocal(Vector3.up, rotateY * Time.deltaTime);
	}
}
