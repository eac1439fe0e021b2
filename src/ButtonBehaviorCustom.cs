using UnityEngine;

public class ButtonBehaviorCustom : MonoBehaviour
{

	private PlayMakerFSM camFSM;
	
	// Name of the PlayMaker event sent to the menu controller on click.
	public string Event;
	
	void OnClick () 
	{
		// The FSM is looked up on the first click rather than in Start, so the button works even
		// if it runs before MenuController exists.
		if(!camFSM)
		{
			camFSM = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>();
		}
		camFSM.Fsm.Event(Event);
		
	}
	
	

}
