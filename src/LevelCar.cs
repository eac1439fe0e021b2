using UnityEngine;

public class LevelCar : MonoBehaviour 
{
	private Transform targetGlide;

	void Start () 
	{
	}
	
	void Update () 
	{
		if(targetGlide != null)
		{
			//rotate slowly the car to the rotation of the new plane
			transform.rotation = Quaternion.Slerp(transform.rotation, targetGlide.rotation, Time.deltaTime);
			
			//reset the angular velocity everytime to avoid letting the car gain angular velocity while it's flat in the air
			rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Removes the component after the given time; call SetTargetGlide first or nothing levels in
	/// the meantime.
	/// </summary>
	public void TimeToSail(float timeInSeconds)
	{
		//this triggers the cancelation after X seconds
		Invoke("StopSailing", timeInSeconds);
	}
	
	public void SetTargetGlide(Transform target)
	{
		targetGlide = target;
	}
	
	private void StopSailing()
	{
		//reset the angular velocity before shutting down, so that the car won't be weird
		rigidbody.angularVelocity = Vector3.zero;

		//stops the invoke if the object gets destroyed, or time ran out and this gets called
		CancelInvoke("StopSailing");
		
		//make this control useless now
		//this control prevents the car to roll to much
		Destroy(this);
	}
}
