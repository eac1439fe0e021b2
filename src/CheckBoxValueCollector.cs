using HutongGames.PlayMaker;
using UnityEngine;

public class CheckBoxValueCollector : MonoBehaviour 
{
	// Name of the tags for the check boxes to check
	public string TagName = string.Empty;
	
	// Name of the PlayMaker global variable to set the value of the
	// chackbox selected
	public string GlobalVariableName = string.Empty;
	
	// Stores the value of the checked box in the PlayMaker variable
	void OnClick () 
	{
		// Stays 0 if no box in the group is checked.
		int value = 0;
		
		// Get game objects that have the specified tag.
		GameObject[] checkBoxes = GameObject.FindGameObjectsWithTag(TagName);
		foreach(GameObject checkBox in checkBoxes) 
		{
			// If several boxes are checked, the last one found wins; the order of
			// FindGameObjectsWithTag is not guaranteed.
			if(checkBox.GetComponent<UICheckbox>().isChecked == true)
			{
				value = checkBox.GetComponent<CheckBoxValue>().Value;
			}
		}
		
		FsmInt[] variables = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>().FsmVariables.IntVariables;
		int index = -1;

		for (int i = 0; i < variables.Length; i++)
		{
			if (variables[i].Name == GlobalVariableName)
			{
				index = i;
			}
		}

		// If no variable has the given name, nothing is written.
		if (index != -1)
		{
			GameObject.Find("MenuController").GetComponent<PlayMakerFSM>().FsmVariables.IntVariables[index].Value = value;
		}
		
	}
}
