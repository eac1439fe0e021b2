using UnityEngine;

/// <summary>
/// 
/// Used for event callback passes, providing useful vehicle and waypoint info, feel free to extend this style as required
/// </summary>

public class AIEventArgs
{
    public string name;

    public Vector3 position;

    /// <summary>
    /// Vector3 and Quaternion are structs, so edits here never move anything.
    /// </summary>
    public Quaternion rotation;

    public string currentWaypointName;

    public int currentWaypointIndex;

    public string tag;
}
