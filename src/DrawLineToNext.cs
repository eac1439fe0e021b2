using System;
using UnityEngine;

//Description of modifications:
//Instead of a gizmo drawing version of making the lines of the waypoints, I have added the ability to turn the lines on or off using the show variable as found below

//adding execute in edit mode will allow the app to update the waypoint traces when in editor
[ExecuteInEditMode]
public class DrawLineToNext : MonoBehaviour
{

    public bool show = false;

    private AIDriverController aiDriverController;
    private Color color = Color.cyan;

    public void OnDrawGizmos()
    {
        //this script is is used for the editor, so we're going to ignore running playmode
        if (!Application.isPlaying)
        {
            color = renderer.sharedMaterial.color; //  get the color that is actually displayed in the editor window (not the orig shared material) which changes the tint of the individual object in playmode. 
            string name = gameObject.name; //note you could also do: this.transform.name and then parse that string but gameObject.name is cleaner / safer
            // Split on the last underscore so course names may contain underscores: "test_race_3"
            // gives course "test_race" and index "3".
            int rightMostIndex = name.LastIndexOf("_"); //  Since the waypoints are named with a specific structure - the "_" can be used to easily break them apart;  first split on the right most "_"
            if (rightMostIndex < 0)
            {
                // Names without an underscore draw no line and pass nothing on.
                return;
            }
            string CourseName = name.Substring(0, rightMostIndex); // this is the first half of the split naming convention which can be the name of the course, "ex: waypoint", "ex: test_race"
            string index = name.Substring(rightMostIndex + 1); //get the waypoint index;  this is the second half of the split naming convention.
            int num;
            // A non-numeric suffix is skipped. Leading zeros break the chain: "Waypoint_07" parses
            // as 7, and the code then looks for "Waypoint_8".
            if (int.TryParse(index, out num)) //check to make sure this is one of the waypointer - if so - we can store it's number to find the next...
            {
               
                num++; //this could have problems later because the editor waypoints are named to their quantity, not manually scale to their index position in the editor, a good option would be to get the AIWaypointEditor Manager


                string nextWaypointname = CourseName + "_" + num.ToString(); //concat back up the name for the next expected waypoint

                //Find the next waypoint and compare it's name (if the indexes are off then the sequence is broken and the loop will stop once it can't find the next waypoint)
                Transform current = this.gameObject.transform.parent.FindChild(nextWaypointname);
                // Only siblings under the same parent are searched, so a missing next number ends
                // the line chain here.
                if (current != null)
                {

                    if (show)
                    {
                        //share the color - used to set an individual waypoint color for when we resync them
                        current.renderer.sharedMaterial.color = renderer.sharedMaterial.color;

                        Debug.DrawLine(transform.position, current.position, color);
                    }

                    //Set the Line Drawing Children to the same value in one statement
                    DrawLineToNext child = current.gameObject.GetComponent<DrawLineToNext>();
                    if (child != null)
                    {
                        // Show is copied forward each pass, so toggling one waypoint reaches every
                        // later waypoint in the chain, possibly over several gizmo passes.
                        child.show = show;
                    }
                }



            }
            
            
        }
      

    }

}
