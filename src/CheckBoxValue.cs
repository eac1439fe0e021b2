using UnityEngine;

/// <summary>
/// Holds the integer that CheckBoxValueCollector stores when this box is checked.
/// </summary>
public class CheckBoxValue : MonoBehaviour 
{
	// Value that represent the checkbox
	public int Value;
	
	// Use this for initialization
	void Start () 
	{
		
	}
}
