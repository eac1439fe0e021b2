/*
 * Places a visible wheel on the ground under its WheelCollider each frame by raycasting down the
 * collider's up axis over suspension length plus radius, then shifting the result by the anchor's
 * offset from the collider.
 */
using UnityEngine;

public class ModifiedWheelPosition : MonoBehaviour 
{
	
	public WheelCollider WheelCol;
	public Transform Anchor;//where the wheel hits

	Vector3 newPos;

	Transform wheelPos;
	
		public Vector3 offset = new Vector3(0,0,0);

    void Start()
    {
        wheelPos = transform;
        offset = Anchor.position - WheelCol.transform.position;
    }

    void Update()
    {
        offset = Anchor.position - WheelCol.transform.position;
        RaycastHit hit;

        if (Physics.Raycast(WheelCol.transform.position, -(WheelCol.transform.up), out hit, WheelCol.suspensionDistance + WheelCol.radius))
        {
            // Trigger hits are ignored by leaving the wheel where it is.
            if (hit.collider.isTrigger == true)
            {
                newPos = transform.position;
            }
            else
            {
                // On a solid hit the wheel centre sits one radius above the contact point.
                newPos = offset + hit.point + (WheelCol.transform.up * WheelCol.radius);
            }
            
        }
        else
        {
            // With no ground in reach the wheel hangs at full suspension travel.
            newPos = WheelCol.transform.position + offset - WheelCol.transform.up * WheelCol.suspensionDistance;
        }

        wheelPos.position = newPos;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(WheelCol.transform.position, wheelPos.position);
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(WheelCol.transform.position, WheelCol.transform.position + offset);
    }
}
