/*
 * While the pointer is over this collider with the left button held, passes this sprite to the
 * option panel's music control, or failing that its SFX control.
 */
using UnityEngine;

public class MouseOver : MonoBehaviour 
{
	public bool isUsedForMusicSound = true;
	public bool isUsedFprSFXSound = false;
	
	UIFilledSprite sprite;
	
	public OptionPanel optionPanel;

	void Awake()
	{
		sprite = this.GetComponent<UIFilledSprite>();
	}

	void OnMouseOver()
	{
		// If both flags are set, music wins.
		if (isUsedForMusicSound == true && Input.GetMouseButton(0))
		{
			optionPanel.ChangeMusicVolume(this.sprite);
		}
		else if (isUsedFprSFXSound == true && Input.GetMouseButton(0))
		{
			optionPanel.ChangeSFXVolume(this.sprite);
		}
	}

	

}
