/*
 * When clicked, accepts the track on this GameObject if it is track 1 or the previous track is
 * unlocked, then stores its ID in a named int variable of the MenuController FSM and in
 * GameManager, and fires the configured FSM event.
 */
using UnityEngine;

public class TrackSelectionConfirmation : MonoBehaviour
{
	public string GlobalVariableName = string.Empty;
	public string FSMEvent = string.Empty;
	
	void OnClick()
	{
		TrackInformationButton track = this.transform.gameObject.GetComponent<TrackInformationButton> ();
		// For example, TrackID 3 requires GetRaceUnlocked(2).
		if(track.TrackID == 1 || GameManager.Instance.GetRaceUnlocked(track.TrackID-1))
		{
			var events = GameObject.Find ("MenuController").GetComponent<PlayMakerFSM> ().FsmVariables.IntVariables;
			int index = -1;
			// If several variables share the name, the last match wins.
			for(int i=0; i<events.Length; i++)
			{
				if(events[i].Name == GlobalVariableName)
				{
					index = i;
				}
			}
			// With no matching variable, nothing is set or sent.
			if(index != -1)
			{
				GameObject.Find ("MenuController").GetComponent<PlayMakerFSM> ().FsmVariables.IntVariables[index].Value = track.TrackID;
				GameManager.Instance.TrackID=track.TrackID;
				GameObject.Find ("MenuController").GetComponent<PlayMakerFSM> ().Fsm.Event (FSMEvent);
			}
		}
	}
}
