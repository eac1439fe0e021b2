using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brain of an AI kart: follows the waypoints under the path object named by the kart's
/// AIWaypointEditor.folderName and works out where to steer and how fast to go; AIDriverMotor
/// moves the kart.
/// </summary>
public class AIDriverController : MonoBehaviour
{
	public enum SPEED_STATE { SLOW, NORMAL, FAST }

	public List<Transform> waypoints = new List<Transform>();
	public int currentWaypoint = 0;
	// A waypoint this close (on the ground plane) counts as reached.
	public float waypointRadius = 5f;

	public bool useObstacleAvoidance = true;
	// Obstacles are looked for this far ahead, to each side of the heading.
	public float obstacleDistance = 10f;

	public float m_maxSpeed = 100f;
	// Set by AIDriverMotor each fixed step.
	public float m_currentSpeed = 0f;
	public float slowSpeedRatio = 0.85f;
	public float fastSpeedRatio = 1.15f;

	private SPEED_STATE speedState = SPEED_STATE.NORMAL;

	void Start()
	{
		// Waypoints set beforehand are kept.
		if(waypoints.Count == 0)
		{
			CollectWaypoints();
		}
	}

	void Update()
	{
		// The path may be built after the kart.
		if(waypoints.Count == 0)
		{
			CollectWaypoints();
			return;
		}

		Vector3 toWaypoint = GetCurrentWaypoint().position - transform.position;
		toWaypoint.y = 0;
		if(toWaypoint.magnitude < waypointRadius)
		{
			NextWaypoint();
		}
	}

	/// <summary>
	/// Children of the path object ordered by the number after the last '_' in their names;
	/// children without one are not waypoints.
	/// </summary>
	private void CollectWaypoints()
	{
		AIWaypointEditor editor = GetComponent<AIWaypointEditor>();
		GameObject folder = editor ? GameObject.Find(editor.folderName) : null;
		if(!folder)
		{
			return;
		}

		List<int> numbers = new List<int>();
		for(int i = 0; i < folder.transform.childCount; i++)
		{
			Transform child = folder.transform.GetChild(i);
			int num;
			if(int.TryParse(child.name.Substring(child.name.LastIndexOf('_') + 1), out num))
			{
				int at = 0;
				while(at < numbers.Count && numbers[at] <= num)
				{
					at++;
				}
				numbers.Insert(at, num);
				waypoints.Insert(at, child);
			}
		}
	}

	/// <summary>
	/// Moves on to the following waypoint, back to the first after the last.
	/// </summary>
	public void NextWaypoint()
	{
		if(waypoints.Count == 0)
		{
			return;
		}
		currentWaypoint = (currentWaypoint + 1) % waypoints.Count;

		AIRespawnController respawn = GetComponent<AIRespawnController>();
		if(respawn)
		{
			respawn.lastTimeToReachNextWP = 0;
		}
	}

	/// <summary>
	/// The waypoint being driven to; an index pushed past the end (FallingTrigger skips two)
	/// wraps round. Null while there are no waypoints.
	/// </summary>
	public Transform GetCurrentWaypoint()
	{
		if(waypoints.Count == 0)
		{
			return null;
		}
		currentWaypoint = currentWaypoint % waypoints.Count;
		return waypoints[currentWaypoint];
	}

	/// <summary>
	/// Degrees to turn about the vertical axis to face the current waypoint (positive turns
	/// right), pushed away from obstacles when avoidance is on.
	/// </summary>
	public float GetSteerAngle()
	{
		Transform target = GetCurrentWaypoint();
		if(target == null)
		{
			return 0;
		}

		Vector3 forward = transform.forward;
		Vector3 toTarget = target.position - transform.position;
		float angle = Mathf.Atan2(forward.z * toTarget.x - forward.x * toTarget.z, forward.x * toTarget.x + forward.z * toTarget.z) * Mathf.Rad2Deg;

		if(useObstacleAvoidance)
		{
			// A blocked side pushes the kart 30 degrees toward the other side.
			if(IsBlocked(Quaternion.Euler(0, -20, 0) * forward))
			{
				angle += 30;
			}
			if(IsBlocked(Quaternion.Euler(0, 20, 0) * forward))
			{
				angle -= 30;
			}
		}
		return angle;
	}

	private bool IsBlocked(Vector3 direction)
	{
		RaycastHit hit;
		// Layer 3 (the karts) is not hit, and triggers are not obstacles.
		return Physics.Raycast(transform.position + Vector3.up * 0.5f, direction, out hit, obstacleDistance, -9) && !hit.collider.isTrigger;
	}

	/// <summary>
	/// m_maxSpeed scaled by the current waypoint's speed (percent) and the speed state.
	/// </summary>
	public float GetTargetSpeed()
	{
		float speed = m_maxSpeed;
		Transform target = GetCurrentWaypoint();
		AIWaypoint waypoint = target ? target.GetComponent<AIWaypoint>() : null;
		if(waypoint)
		{
			speed *= waypoint.speed / 100f;
		}

		if(speedState == SPEED_STATE.SLOW)
		{
			speed *= slowSpeedRatio;
		}
		else if(speedState == SPEED_STATE.FAST)
		{
			speed *= fastSpeedRatio;
		}
		return speed;
	}

	public void SwitchOaMode(bool useOa)
	{
		useObstacleAvoidance = useOa;
	}

	public SPEED_STATE GetSpeedState()
	{
		return speedState;
	}

	public void SetSpeedState(SPEED_STATE state)
	{
		speedState = state;
	}

	public float GetCurrentSpeed()
	{
		return m_currentSpeed;
	}
}
