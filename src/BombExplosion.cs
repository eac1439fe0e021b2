/*
 * Makes a dropped bomb blow up when a car collider named "front" or "ColliderBottom" enters its
 * trigger. The car is that collider's grandparent. Its velocity is zeroed and an explosion force
 * pushes it. A scorch mark goes on the ground below, an explosion effect and sound play, and the
 * bomb destroys itself.
 */
using UnityEngine;

public class BombExplosion : MonoBehaviour {
	public float forceAmount = 475000;
	public GameObject explosionPrefab;
	public GameObject burnedRoadPrefab;
    private Transform selfTransform;
	// Use this for initialization
	void Start () {
        selfTransform = transform; //this is for Optimisation
	}
	
	void OnTriggerEnter(Collider other)
	{
		Debug.Log(other.tag + "::" +other.name);
		
		if(other.name == "front")
		{
			other.transform.parent.parent.rigidbody.velocity = Vector3.zero;
			// The blast origin is the point on this bomb's collider bounds nearest the car
			// collider's position.
			other.transform.parent.parent.rigidbody.AddExplosionForce(forceAmount,collider.ClosestPointOnBounds(other.transform.position),50);
			
			AfterExplosion();
			GameObject tempExplosion = Instantiate(explosionPrefab) as GameObject;
			tempExplosion.transform.position = selfTransform.position;
            SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_EXPLODE, selfTransform.position);
			Destroy(gameObject);
		}
		if(other.name == "ColliderBottom")
		{
			other.transform.parent.parent.rigidbody.velocity = Vector3.zero;
			// This branch uses a blast radius of 1 instead of 50.
			other.transform.parent.parent.rigidbody.AddExplosionForce(forceAmount,collider.ClosestPointOnBounds(other.transform.position),1);
			other.transform.parent.parent.GetComponent<AIRespawnController>().lastTimeToReachNextWP = -2;
			AfterExplosion();
			
			GameObject tempExplosion = Instantiate(explosionPrefab) as GameObject;
			tempExplosion.transform.position = selfTransform.position;
            SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_EXPLODE, selfTransform.position);
			Destroy(gameObject);
		}
	}
	
	public void FindTheGround()
    {
		RaycastHit hit;
		Ray ray = new Ray(selfTransform.position, Vector3.up * -2);
		
		// -9 has every bit set except bit 3, so this downward 5-unit ray ignores only layer 3; on
		// a miss the bomb stays where it is.
		if(Physics.Raycast(ray, out hit,5, -9))
		{
			selfTransform.position = hit.point + Vector3.up * 0.5f;
		}	
		else
		{
		}
	}
	
	public void AfterExplosion()
    {
		RaycastHit hit;
        Ray ray = new Ray(transform.position, Vector3.up * -2);
		
		if(Physics.Raycast(ray, out hit,5, -9))
		{
            GameObject tempBurned = Instantiate(burnedRoadPrefab) as GameObject;
			tempBurned.transform.position = hit.point + Vector3.up * 0.1f;
			tempBurned.transform.localRotation = transform.localRotation;
		}	
		else
		{
		}
	}
}
