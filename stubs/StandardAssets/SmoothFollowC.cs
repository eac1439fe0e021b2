// Stand-in for the Standard Assets camera script SmoothFollow, C# version (headless; see README):
// keeps its object behind and above the target, looking at it.
using UnityEngine;

public class SmoothFollowC : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float height = 5f;

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		Quaternion heading = Quaternion.Euler(0f, target.eulerAngles.y, 0f);
		transform.position = target.position - heading * Vector3.forward * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}
