// Stand-in for NGUI's UIButtonMessage (headless; see README): a click sends a message to a target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName);
	}
}
