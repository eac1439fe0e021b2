using System;
using System.Linq;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif


/// <summary>
/// 
/// Script for AICar, link to waypoint, speed is per-waypoint. Sphere is only needed for the editor, and used in the engine to check distance to AI
/// </summary>

public class AIWaypoint : MonoBehaviour
{
    //used for lapping if aiwaypoints are sphere colliders and not just spheres without box colliders
    public bool useTrigger = false;
    public int WayPointID = 0;
    /// <summary>
    /// this is our speed, all speed related functions can be manipulated by PlayMaker or script by changing the waypoints
    /// </summary>
    public int speed = 100;

   

    //moved renderer out of editors so we can have standalone waypoints not tied to AIWaypointEditor
    void Awake()
    {


        renderer.enabled = false;

        if (useTrigger)
        {
            BoxCollider col = gameObject.AddComponent<BoxCollider>();
            col.isTrigger = true;
            gameObject.layer = 2; //ignore raycast
            
            
        }


    }

    void OnTriggerEnter(Collider other)
    {


        if (useTrigger)
        {
            if (other.name == "ColliderBottom")
            {
                GameObject parent = other.transform.parent.parent.gameObject;

                AIWaypointEditor trigger = parent.GetComponent<AIWaypointEditor>();

                Debug.Log("Trigger Entered - " + trigger + " - " + other.name);
                //check to see if the triggers folder name matches the AI's directory
                if (trigger != null && trigger.folderName == gameObject.transform.parent.name)
                {
                    AIDriverController ai = parent.GetComponent<AIDriverController>();
                    Debug.Log("Found the AI Driver");
                    AIRespawnController respawn = parent.GetComponent<AIRespawnController>();
                    respawn.lastTimeToReachNextWP = 0;

                    //make sure there are waypoints ready to go!
                    if (ai != null && ai.waypoints.Count > ai.currentWaypoint) //for some reason, the ai was hitting a null, so added the count condition
                    {


                        //Go if we hit the waypoint the AI is on...
                        if (ai.waypoints[ai.currentWaypoint].gameObject.name == gameObject.name)
                        {
                            ai.NextWaypoint();

                        }
                        else
                        {
                            Debug.Log("GOING TO FIND THE CORRECT POINT");
                        }
                    }





                }
            }
        }

    }


    void FindThisTrigger(AIDriverController ai)
    {
        //find this waypoint in the ai's controller


       

        for (int i = 1; (ai.waypoints[ai.currentWaypoint].gameObject.name != gameObject.name && i < ai.waypoints.Count); i++)
        {
            Debug.Log(gameObject.name + "::" + ai.waypoints[ai.currentWaypoint].gameObject.name);
            ai.currentWaypoint = i;




        }
        ai.NextWaypoint();
        


    }
}
