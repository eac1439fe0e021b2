using UnityEngine;

public class AnimatorLoop : MonoBehaviour {

	public string AnimationName;
	private Transform playerCar;
	private Quaternion rotation;
	private float rotationSpeed = 8.0f;
	
	private Transform selfTransform;
	private Vector3 position;
	
	private Animation anim;

	// Use this for initialization
	void Start () {
		GameObject go = GameObject.FindGameObjectWithTag("PlayerCar");
		if(go)
		{
			playerCar = go.transform;
		}
		anim = gameObject.animation;
		selfTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		anim.Play(AnimationName);
		if (playerCar){
			position = playerCar.position;
			// Matching heights keeps the turn to yaw only, with no tilt up or down.
			position.y = selfTransform.position.y;

 			// Turns a share of the remaining angle each frame: at 60 fps, 8 × 1/60 is about 13%.
 			selfTransform.rotation = Quaternion.Slerp(selfTransform.rotation,
	            	                                  Quaternion.LookRotation(position - selfTransform.position, Vector3.up),
	                                          			rotationSpeed*Time.deltaTime);
		}
		else{
			// the player car was not found yet, so look for it again
			GameObject go = GameObject.FindGameObjectWithTag("PlayerCar");
			if(go)
			{
				playerCar = go.transform;
			}
		}
	}
}
