using UnityEngine;

public class CarsRotator : MonoBehaviour
{
	private Transform carsTransform;
	
	public float speed = 1f;

	// Use this for initialization
	void Start () 
	{
		carsTransform = this.gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With speed 1 the object turns 20 degrees per second around its up axis, independent of
		// frame rate.
		carsTransform.Rotate(Vector3.up * Time.deltaTime * 20 * speed);
	}
}
