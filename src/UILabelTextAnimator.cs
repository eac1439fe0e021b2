/*
 * Reveals a UILabel's text one character at a time. Start captures the target string and blanks
 * the label; StartAnimation or ResetIntroStory sets animated so FixedUpdate appends characters,
 * and PassAnimation shows the whole text at once.
 */
using UnityEngine;

public class UILabelTextAnimator : MonoBehaviour
{
	UILabel labelToAnimate;
	
	string stringToShow;
	int currentIndex = 0;
	public bool animated = false;
	public bool independant;
	float timePassed = 0;
	public float TimeByCharacter = 0.05f;

	bool sendEventDone;
	public bool LoadIntroText;
	public Language.StoryText ResourceKey;

	bool storyFirstTime;

	// Use this for initialization
	void Start () 
	{
		labelToAnimate = gameObject.GetComponent<UILabel>();
		if(LoadIntroText)
		{
			// Falls back to the label's existing text when the localized lookup returns empty.
			string text = Language.Get(ResourceKey);
			if(text != string.Empty)
			{
				stringToShow = text;
			}
			else
			{
				stringToShow = labelToAnimate.text;
			}
		}
		else
		{
			stringToShow = labelToAnimate.text;
		}

		labelToAnimate.text = string.Empty;

		//---- check if it is the First Time the Story is player
		if(PlayerPrefs.GetInt("StoryFirstTime")==0)
			storyFirstTime=true;


	}
	
	void FixedUpdate () 
	{
	
		// Clicks can only skip while animating, and never on the story's first play, when
		// StoryFirstTime is still 0.
		if(independant && Input.GetMouseButtonDown(0))
		{
			if (!IsAnimationFinish() || sendEventDone)
			{
				if(animated && !storyFirstTime){
					PassAnimation();

				}
			}

		}
		if(animated)
		{
			timePassed += Time.deltaTime;
			
			if(timePassed >= TimeByCharacter)
			{
				labelToAnimate.text += stringToShow[currentIndex];
				currentIndex++;
				// Resetting to zero drops leftover time: with 0.05 per character and a 0.02 fixed
				// step, a character appears every third step, 0.06 apart.
				timePassed = 0;

				if(currentIndex == stringToShow.Length)
				{
					animated = false;
				}
			}
		}

	}

	public void StartAnimation()
	{
		animated = true;
	}

	public bool IsAnimationFinish()
	{
		if(currentIndex == stringToShow.Length)
		{
			return true;
		}
		return false;
	}

	public void PassAnimation()
	{
		// Setting the index to the length makes IsAnimationFinish report true.
		currentIndex = stringToShow.Length;
		labelToAnimate.text = stringToShow;
		animated = false;
	}

	public void ResetIntroStory(int storyToUse)
	{
		switch(storyToUse)
		{
			case 0:
			stringToShow="Take your place on the\nstarting line of the Sugar\nRush Speedway, the most\nhyperactive drive of your\nlife!";
			break; 
		}
		currentIndex=0;
		labelToAnimate.text=string.Empty;
		animated=true;
	}

}
