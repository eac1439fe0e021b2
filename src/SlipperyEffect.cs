/*
 * Turns a dropped slippery bomb into a patch that makes cars crossing it slide out. On Start it
 * snaps to the ground below, aligns to the surface and grows to twice its size. A collider named
 * "front" triggers NewDriving.StartSlideOut on its grandparent, and one named "ColliderBottom"
 * triggers AIDriverMotor.StartSlideOut. Either hit fades the patch over 0.5 s, after which Remove
 * stops its tweens and destroys it.
 */
using UnityEngine;

public class SlipperyEffect : MonoBehaviour {
    private Transform selfTransform;
	// Use this for initialization
	void Awake () {
        // Cached in Awake so it is already set when Start calls FindTheGround.
        selfTransform = transform; //this is for Optimisation
	}
	
	void Start () {
		FindTheGround();
	}
	
	void OnTriggerEnter(Collider other)
	{
        Debug.Log("SLIP HIT" + other.tag + "::" + other.name);

		if(other.name == "front")
        {
			NewDriving tempDriver = other.transform.parent.parent.GetComponent<NewDriving>();
			tempDriver.StartSlideOut();

            iTween.FadeTo(gameObject, 0,0.5f);
            SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_SLUSHEEDRIP_HIT, selfTransform.position);
            Invoke("Remove", 0.5f);
		}
		if(other.name == "ColliderBottom")
        {
			AIDriverMotor tempDriver = other.transform.parent.parent.GetComponent<AIDriverMotor>();
			tempDriver.StartSlideOut();
			other.transform.parent.parent.GetComponent<AIRespawnController>().lastTimeToReachNextWP = -3;

            
            iTween.FadeTo(gameObject, 0, 0.5f);
            SoundManager.Instance.PlaySound(SoundManager.SoundList.POWER_SLUSHEEDRIP_HIT, selfTransform.position);
            Invoke("Remove", 0.5f);
		}
	}	
	
	public void FindTheGround()
    {
		RaycastHit hit;
		Ray ray = new Ray(selfTransform.position, Vector3.up * -2);
		
		if(Physics.Raycast(ray, out hit,5, -9))
		{
			selfTransform.position = hit.point;
			selfTransform.up = hit.normal;
			
			iTween.ScaleTo(gameObject,new Vector3(2,2,2),0.5f);
		}	
		else
		{}
	}
	
	public void Remove()
    {
        iTween.Stop(gameObject);
        Destroy(gameObject);
    }
}
