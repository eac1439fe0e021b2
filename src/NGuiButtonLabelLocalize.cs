/*
 * Sets the label from LocalizationKey at start, keeping the existing text when the lookup is
 * empty.
 */
using UnityEngine;

public class NGuiButtonLabelLocalize : MonoBehaviour
{
	public string ResourceKey;
	
	public Language.LanguageText LocalizationKey;

	void Start () 
	{
		string text = Language.Get(this.LocalizationKey);
		if(text != string.Empty)
		{
			this.GetComponent<UILabel>().text = text;
		}
	}
}
