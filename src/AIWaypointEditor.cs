using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// 
/// AIWaypointManager: parent object for the list of waypoints, make sure you name this to the same value as the AI controller script.
/// </summary>
public class AIWaypointEditor : MonoBehaviour
{
    //Material for the waypoints
    public Material waypointMaterial;

    /// <summary>
    /// this is used with the Ai waypoint manager for editing waypoints as sepatate racecourses / routes
    /// </summary>
    public bool batchCreating = false;
    public string folderName = "Waypoints";
    public string preName = "Waypoint";

    public int speed = 100;
}
