/*
 * Sets up the race HUD on enable: it hides the title sprite, shows or hides the power-up object
 * and picks the minimap sprite from the current mode and track in GameManager. EnableTitleAnim
 * later chooses one of four title sprites, shows it and restarts its color animation, and
 * DisableTitleAnim ends that animation.
 */
using UnityEngine;

public class CheckRaceMode : MonoBehaviour 
{
	public GameObject 	powerup;
	public UISprite 	Minimap;
	
	public AnimateColorMaterial RaceTitle;
	
	private UISprite raceTitleSprite;
	
	public string trackOneName;
	public string trackTwoName;
	public string trackThreeName;
	public string trackFourName;

	void OnEnable () 
	{
		raceTitleSprite = RaceTitle.GetComponent<UISprite>();
		raceTitleSprite.gameObject.active = false;
		
		switch((RaceCreatorData.RACE_MODE)GameManager.Instance.ModeID)
		{
			// Championships hold three races each, so championship 2, race 1 gives (2-1)*3+1 = 4
			// and the sprite "SR_Race4".
			case RaceCreatorData.RACE_MODE.CHAMPIONCHIP:
				//enable power-up
				powerup.SetActiveRecursively(true);
				
				//load the track background image
				Minimap.spriteName = "SR_Race"+(((GameManager.Instance.ChampionshipID - 1) * 3) + GameManager.Instance.ChampionshipRace).ToString();
			break;
			case RaceCreatorData.RACE_MODE.TIME_TRIAL:
				//disable power-up
				powerup.SetActiveRecursively(false);
				//load track
				Minimap.spriteName = "SR_Race"+GameManager.Instance.TrackID;
			break;
		}
		
		// Modes other than these two keep whatever sprite the minimap already had.
		Minimap.MakePixelPerfect();
	}
	
	public void EnableTitleAnim()
	{
		// ModeID 2 groups tracks in threes: TrackID 5 fails the first test and passes TrackID <=
		// 6, which gives trackTwoName. If no branch matches, the previous sprite name stays.
		if((GameManager.Instance.ModeID == 1 && GameManager.Instance.ChampionshipID == 1) || 
			(GameManager.Instance.ModeID == 2 && GameManager.Instance.TrackID <= 3))
		{
			raceTitleSprite.spriteName = trackOneName;
		}
		else if((GameManager.Instance.ModeID == 1 && GameManager.Instance.ChampionshipID == 2) ||
				(GameManager.Instance.ModeID == 2 && GameManager.Instance.TrackID <= 6))
		{
			raceTitleSprite.spriteName = trackTwoName;
		}
		else if((GameManager.Instance.ModeID == 1 && GameManager.Instance.ChampionshipID == 3) ||
				(GameManager.Instance.ModeID == 2 && GameManager.Instance.TrackID <= 9))
		{
			raceTitleSprite.spriteName = trackThreeName;
		}
		else if((GameManager.Instance.ModeID == 1 && GameManager.Instance.ChampionshipID == 4) ||
				(GameManager.Instance.ModeID == 2 && GameManager.Instance.TrackID <= 12))
		{
			raceTitleSprite.spriteName = trackFourName;
		}
	
		raceTitleSprite.MakePixelPerfect();
		raceTitleSprite.gameObject.active = true;
		
		RaceTitle.Reset();
	}
	
	public void DisableTitleAnim()
	{
		RaceTitle.SetIsFinished();
	}
}
