using UnityEngine;

public class CheckBoxRadioButtonBehavior : MonoBehaviour
{
	private GameObject[] radioButtonGroup;
	
	// Name of the list of check boxes grouped. They just turn off when one is
	// selected
	public string TagName = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
		// The group is collected once in Start, so objects tagged later are not included.
		radioButtonGroup = GameObject.FindGameObjectsWithTag(TagName);
	}
	
	void OnClick () 
	{
		// Turn off all games objects in the radio button group
		foreach(GameObject radioButton in radioButtonGroup) 
		{
			radioButton.GetComponent<UICheckbox>().isChecked = false;
		}
		
		// Turn on the radio button that have been clicked
		this.GetComponent<UICheckbox>().isChecked = true;
	}
	
}
