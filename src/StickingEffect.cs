using UnityEngine;

public class StickingEffect : MonoBehaviour {
	
	//cache a reference to the transform
	private Transform selfTransform;
	
	void Awake() {
		//cache a reference to our transform
		selfTransform = transform;
	}
	
	void Start() {
		//snap onto the ground
		FindTheGround();
	}
	
	/// <summary>
	/// Player karts are recognised by a collider named "front" and AI karts by one named
	/// "ColliderBottom", both two levels below the kart root that holds the driving script.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		Debug.Log("STICK HIT" + other.tag + "::" + other.name);
		if(other.name == "front"){
			NewDriving otherTransform = other.transform.parent.parent.GetComponent<NewDriving>();
			otherTransform.StartWheelStick();
			iTween.FadeTo(gameObject, 0, 0.5f);
			SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_STICKY, selfTransform.position);
			// The trap fades over 0.5 seconds and is destroyed after the same delay, so it can
			// still be hit again during that time.
			Invoke("Remove", 0.5f);
		}else if(other.name == "ColliderBottom"){
			AIDriverMotor otherTransform = other.transform.parent.parent.GetComponent<AIDriverMotor>();
			otherTransform.StartWheelStick();
			// Setting this to -2 changes the AI respawn timer's value for reaching the next
			// waypoint while the kart is stuck.
			other.transform.parent.parent.GetComponent<AIRespawnController>().lastTimeToReachNextWP = -2;
			iTween.FadeTo(gameObject, 0, 0.5f);
			SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_STICKY, selfTransform.position);
			Invoke("Remove", 0.5f);
		}
	}
	
	public void FindTheGround() {
		RaycastHit hitInfo;
		//create a new ray going down
		Ray ray = new Ray(selfTransform.position, Vector3.up * -2);
		//shoot the raycast and test
		bool hitGround = Physics.Raycast(ray, out hitInfo, 5, -9);
		if (hitGround) {
			//got something!
			//reset our position to be right on the ground
			selfTransform.position = new Vector3(hitInfo.point.x, hitInfo.point.y+0.1f, hitInfo.point.z);
			//reset our rotation to match the ground
			selfTransform.up = hitInfo.normal;
			// The trap only grows to full size when it finds ground within range; otherwise it
			// stays where it was spawned.
			iTween.ScaleTo(gameObject, new Vector3(2,2,2), 0.5f);
		}
	}
	
	public void Remove() {
		// Stopping iTween first keeps the running fade or scale from touching a destroyed object.
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}
}
