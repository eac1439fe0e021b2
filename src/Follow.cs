using UnityEngine;

public class Follow : MonoBehaviour 
{

	public Transform toFollow;
	
	Transform mTrans;
	// Use this for initialization
	void Start () 
	{
			mTrans = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( toFollow!=null )
		{
			// Sits 5 units above the target and turned 180 degrees in yaw, keeping its own pitch
			// and roll.
			mTrans.position = new Vector3(toFollow.position.x,toFollow.position.y+5,toFollow.position.z);
			mTrans.rotation = Quaternion.Euler(mTrans.rotation.eulerAngles.x,toFollow.rotation.eulerAngles.y+180,mTrans.rotation.eulerAngles.z);		
		}
	}
}
