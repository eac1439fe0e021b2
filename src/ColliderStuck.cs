using UnityEngine;

public class ColliderStuck : MonoBehaviour {

	//when we hit a car, play the hit sound.
	void OnCollisionEnter(Collision collisionInfo)
	{
	    // Only collisions with AI-tagged racers play the hit sound.
	    if(collisionInfo.transform.tag == "AI-Racer")
	    {
	        SoundManager.Instance.PlaySound(SoundManager.SoundList.HIT_CAR, collisionInfo.transform.position);
	    }
	}

}
