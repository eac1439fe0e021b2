/*
 * Greys or whitens one racer panel's sprites, toggles its lock sprite, and hides or shows the
 * panel by switching its children while the root object stays active. isVisible records which of
 * the two states the panel is in.
 */
using UnityEngine;

public class RacerInformationPanel : MonoBehaviour {

	public int RacerID;
	
	public UISprite spriteLock;

	private bool isVisible = true;
	
	// Use this for initialization
	void Start () {
	
	}

	public void LockPanel()
	{
		// GetComponentsInChildren skips inactive objects, so a hidden panel is briefly reactivated
		// to tint every sprite, then hidden again.
		if(!isVisible)
		{
			gameObject.SetActiveRecursively(true);
		}
	
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();

		for(int i = 0; i < sprites.Length; i++)
		{
			if(sprites[i].gameObject.name != "spr_lock")
			{
				sprites[i].color = new Color(0.74117f,0.74117f,0.74117f,1.0f);
			}
		}

		spriteLock.enabled = true;



		if(!isVisible)
		{
			gameObject.SetActiveRecursively(false);
			gameObject.active = true;
		}
	}

	public void HidePanel()
	{
		
		if(isVisible)
		{	
			gameObject.SetActiveRecursively(false);
			gameObject.active = true;
			isVisible = false;

		}
	}

	public void UnlockPanel()
	{
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();

		for(int i = 0; i < sprites.Length; i++)
		{
			sprites[i].color = new Color(1.0f,1.0f,1.0f,1.0f);
		}

		spriteLock.enabled = false;

	}

	public void ShowPanel()
	{
		
		if(!isVisible)
		{	
			gameObject.SetActiveRecursively(true);
			isVisible = true;

		}		
	}
}
