/*
 * On click, stores the parent panel's racer ID in GameManager and sends the menu FSM its
 * RacerSelectedClick event.
 */
using UnityEngine;

public class RacerSelectionConfirmation : MonoBehaviour {

	public string GlobalVariableName = string.Empty;
	
	void OnClick(){
	
		RacerInformationPanel racerInformation = transform.parent.gameObject.GetComponent<RacerInformationPanel>();
		GameManager.Instance.RacerID = racerInformation.RacerID;
		PlayMakerFSM fsm = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>();
		fsm.Fsm.Event("RacerSelectedClick");

	}
}
