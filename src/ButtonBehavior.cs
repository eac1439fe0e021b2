using UnityEngine;

public class ButtonBehavior : MonoBehaviour
{

	private PlayMakerFSM camFSM;
	
	// Name of the PlayMaker event sent to the menu controller on click.
	public string Event;
	
	// Use this for initialization
	void Start () {
		// The lookup runs once in Start, so every click reuses the same FSM; a scene without an
		// object named MenuController fails here.
		camFSM = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>();
	}
	
	void OnClick () 
	{

		camFSM.Fsm.Event(Event);
	}

}
