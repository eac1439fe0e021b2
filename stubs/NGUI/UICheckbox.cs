// Stand-in for NGUI's UICheckbox (headless; see README): a box a click checks or unchecks.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	// On each change, functionName(bool isChecked) is sent to eventReceiver when it is set.
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	private bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
			{
				return;
			}
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick()
	{
		isChecked = !isChecked;
	}
}
