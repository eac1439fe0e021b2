// Stand-in for the Standard Assets script TimedObjectDestructor (headless; see README): destroys its
// object timeOut seconds after Start.
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour
{
	public float timeOut = 1f;

	void Start()
	{
		Invoke("DestroyNow", timeOut);
	}

	void DestroyNow()
	{
		Destroy(gameObject);
	}
}
