using UnityEngine;

// Script to make an object move up and down


public class MovePingPongObject : MonoBehaviour 
{
	//movement speed  
	public float speed = 10.0f;

	//how high the object will move
	public float distance = 3.0f;

	//waiting time before script start
	public float minMoveCooldown = 1.0f;
	/// <summary>
	/// The start delay is picked at random in this range, so copies placed together fall out of
	/// step.
	/// </summary>
	public float maxMoveCooldown = 3.0f;

	private float minPosition;
	private float maxPosition;


	private bool goingUp = false;

	private Transform selfTransform;
	private Vector3 pos;
	private bool activated;

	void Start () 
	{
		//get self position
		selfTransform = transform;
		//calculate min and max positions
		minPosition = selfTransform.localPosition.y;
		// The lowest point is the local y at Start. With distance 3 and speed 10, each leg takes
		// 0.3 seconds.
		maxPosition = minPosition + distance;

		//Invoke to wait
		Invoke("ActivateMove", Random.Range(minMoveCooldown, maxMoveCooldown));
	}

	// Update is called once per frame
	void Update () 
	{



		if(activated)
		{
			pos = selfTransform.localPosition;


			// goingUp starts false, so the first frame clamps at minPosition and turns upward.
			if(goingUp)
			{
				pos.y += Time.deltaTime * speed;
				pos.y = Mathf.Clamp(pos.y, minPosition, maxPosition);

				// Exact comparison works because Clamp returns the bound itself.
				if(pos.y == maxPosition)
				{
					goingUp = false;
				}
			}
			else
			{
				pos.y -= Time.deltaTime * speed;
				pos.y = Mathf.Clamp(pos.y, minPosition, maxPosition);

				if(pos.y == minPosition)
				{
					goingUp = true;
				}
			}

			selfTransform.localPosition = pos;

		}



	}


	void ActivateMove()
	{
		activated = true;
	}
}
