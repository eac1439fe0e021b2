/*
 * Steers a missile toward the target given to SetTarget, or flies it straight when none is set.
 * OnEnable records the spawn time, initial direction and a side bias, and Start attaches a looping
 * sound that follows the missile. Each frame Update turns the direction toward the target, moves,
 * and checks an overlap sphere. Touching a non-trigger collider on the target itself applies the
 * blast through ApplyExplosionForce and destroys the missile, as does outliving lifeTime.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour {

	Transform tr;
	public LayerMask ignoreLayers;
    public float speed = 6;
	public float lifeTime = 4;
	public float damageAmount = 5;
	public float forceAmount = 5;
	public float radius = 1;
	public float seekPrecision = 1.3f;
    public float noise;
	Vector3 dir;
	float spawnTime;
	GameObject targetObject;

    public GameObject explosionPrefab;
	public GameObject burnedRoadPrefab;
	float sideBias;

    GameObject missileLoopSound;

	// Use this for initialization
	void Start () {
		tr = transform;
        missileLoopSound = Instantiate(SoundManager.Instance.missileLoopSoundPrefab) as GameObject;
        missileLoopSound.transform.parent = tr;
        SoundManager.Instance.PlaySound(missileLoopSound, tr.position);
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time > spawnTime + lifeTime)
		{
            missileLoopSound.audio.Stop();
			Destroy(gameObject);
		}
		
		 if(targetObject)
		 {
			Vector3 velocity = targetObject.transform.position;
             // The aim point sways sideways: PingPong(time, 1) - 0.5 runs between -0.5 and 0.5, so
             // with noise 2 the point shifts up to 1 unit either way.
             velocity += tr.right * (Mathf.PingPong(Time.time, 1) - 0.5f) * noise;
			Vector3 heading = velocity - tr.position;
			float distance = heading.magnitude;
			heading /= distance;
			
			// For the first 20% of the flight (0.8 s with the default lifeTime of 4) and while
			// farther than 3 units, the heading is pushed sideways by up to 0.5. Missiles spawned
			// at different moments therefore curve off to different sides.
			if(Time.time - spawnTime < lifeTime * 0.2f && distance > 3)
			{
				heading += tr.right * 0.5f * sideBias;
			}
			
			dir = Vector3.Slerp(dir, heading, Time.deltaTime * seekPrecision);
			// seekPrecision grows by one per frame up to 100, so turning tightens over the flight.
			// At 60 fps, 100 × 0.0167 exceeds 1, and Slerp, which clamps its factor, then snaps
			// straight to the heading.
			seekPrecision = seekPrecision+1;
			seekPrecision = Mathf.Clamp(seekPrecision, 1.0f, 100.0f);
			
			tr.rotation = Quaternion.LookRotation(dir);
			tr.position += dir * speed * Time.deltaTime;
		 }

         else
         {
             tr.position += dir * speed * Time.deltaTime;
         }
		
		// Collision detection
		
		Collider[] hits = Physics.OverlapSphere(tr.position, radius, ~ignoreLayers.value);
		bool destroyMe = false;
		foreach(Collider h in hits)
		{
			Debug.Log("Missile hits : "+h);
			
			// Don't hit triggers
			if(h.isTrigger)
			{
				continue;
			}
			else if(targetObject && h.gameObject.GetInstanceID() == targetObject.GetInstanceID())
			{
				destroyMe = true;
				ApplyExplosionForce(h);
			}
		}
		if(destroyMe)
		{
            SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_EXPLODE, tr.position);
            GameObject tempExplosion = Instantiate(explosionPrefab) as GameObject;
            tempExplosion.transform.position = tr.position;
            missileLoopSound.audio.Stop();
			Destroy(gameObject);
		}
	}

	void OnDrawGizmos()
	{
	}

	void OnEnable()
	{
		tr = transform;
		dir = tr.forward;
		spawnTime = Time.time;
		// sideBias lies between -1 and 1 and depends on the moment the missile is enabled.
		sideBias = Mathf.Sin(Time.time * 5);
	}

	public void SetTarget(GameObject targ)
	{
		targetObject = targ;
	}
	
	void ApplyExplosionForce(Collider other)
	{
			if(other.name == "ColliderBottom")
			{
				AfterExplosion();
				other.transform.parent.parent.rigidbody.velocity = Vector3.zero;
				other.transform.parent.parent.rigidbody.AddExplosionForce(forceAmount,other.ClosestPointOnBounds(other.transform.position),radius*10);
				other.transform.parent.parent.GetComponent<AIRespawnController>().lastTimeToReachNextWP = -2;
			}
			if(other.name == "front")
			{
				AfterExplosion();
				other.transform.parent.parent.rigidbody.velocity = Vector3.zero;
				other.transform.parent.parent.rigidbody.AddExplosionForce(forceAmount,other.ClosestPointOnBounds(other.transform.position),50);
				
				missileLoopSound.audio.Stop();
				Destroy(gameObject);
			}
	}

	public void AfterExplosion()
	{
		RaycastHit hit;
        Ray ray = new Ray(tr.position, Vector3.up * -2);
		
		// Only layer 8 is hit here, and the scorch mark is aligned to the ground normal rather
		// than to the missile.
		int layerMask  = 1 << 8;
		
		if(Physics.Raycast(ray, out hit,5, layerMask))
		{
            GameObject tempBurned = Instantiate(burnedRoadPrefab) as GameObject;
			tempBurned.transform.position = hit.point + Vector3.up * 0.1f;
			
			tempBurned.transform.up = hit.normal;
		}	
		else
		{

		}
	}
}
