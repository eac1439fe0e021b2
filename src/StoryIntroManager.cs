/*
 * Reveals the next button once the story text animation finishes and stops any tween on it.
 * StoryPart2 hides the button, repositions it and the story label, calls ResetIntroStory(0) and
 * points the button's event at "MainMenuClick".
 */
using UnityEngine;

public class StoryIntroManager : MonoBehaviour {
	public UILabelTextAnimator messageToShow;
	public ButtonBehavior buttonNext;
	
	public UILabel story;
	
	// Update is called once per frame
	void Update () {
		if(messageToShow.IsAnimationFinish ()&& buttonNext.gameObject.active!=true){
			buttonNext.gameObject.SetActiveRecursively(true);
			iTween.Stop(buttonNext.gameObject);
		}
	}
	
	public void StoryPart2(){
		buttonNext.gameObject.SetActiveRecursively(false);
		buttonNext.transform.localPosition = new Vector3(268,-101,0);
		story.gameObject.transform.localPosition = new Vector3(60,58,0);
		
		
		messageToShow.ResetIntroStory(0);
		buttonNext.Event = "MainMenuClick";
	}
}
