using UnityEngine;

/// <summary>
/// Puts an AI kart back on its path when it has not reached a waypoint for a while: at its current
/// waypoint, facing the next one. Waypoints reset the count to 0; hits set it below 0 for extra time.
/// </summary>
[RequireComponent(typeof(AIDriverController))]
public class AIRespawnController : MonoBehaviour
{
	public float lastTimeToReachNextWP = 0f;
	public float respawnTime = 5f;

	void Update()
	{
		lastTimeToReachNextWP += Time.deltaTime;
		if(lastTimeToReachNextWP > respawnTime)
		{
			Respawn();
		}
	}

	private void Respawn()
	{
		AIDriverController controller = GetComponent<AIDriverController>();
		Transform waypoint = controller.GetCurrentWaypoint();
		if(waypoint == null)
		{
			return;
		}
		Transform next = controller.waypoints[(controller.currentWaypoint + 1) % controller.waypoints.Count];

		Vector3 heading = next.position - waypoint.position;
		heading.y = 0;
		transform.position = waypoint.position;
		if(heading != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(heading);
		}
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		lastTimeToReachNextWP = 0;
	}
}
