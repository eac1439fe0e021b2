/*
 * Confirms a championship choice on click: it writes ChampionshipID into the menu controller's
 * PlayMaker int variable named GlobalVariableName, then sends that controller the
 * ChampionshipSelectedClick event.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class ChampionshipSelectionConfirmation : MonoBehaviour
{
	#region Fields

	public int ChampionshipID;
	public string GlobalVariableName = string.Empty;

	#endregion
	#region Methods

	void OnClick()
	{
		TrackInformationButton trackButton = transform.parent.gameObject.GetComponent<TrackInformationButton>();
		FsmInt[] variables = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>().FsmVariables.IntVariables;
		int index = -1;

		// The scan keeps the last matching name. If no name matches, index stays -1 and nothing is
		// written, but the event is still sent.
		for (int i = 0; i < variables.Length; i++)
		{
			if (variables[i].Name == GlobalVariableName)
			{
				index = i;
			}
		}

		if (index != -1)
		{
			GameObject.Find("MenuController").GetComponent<PlayMakerFSM>().FsmVariables.IntVariables[index].Value = ChampionshipID;
		}

		GameObject.Find ("MenuController").GetComponent<PlayMakerFSM>().SendEvent ("ChampionshipSelectedClick");
	}
	#endregion
}
