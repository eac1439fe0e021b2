/*
 * Runs the main menu alongside the MenuController PlayMaker FSM. Awake prepares the screen and
 * raises FSM int flags from saved progress. LoadLevel streams the scene for GameManager.TrackID.
 * The promo-code methods check a code through GameManager.EnterCode, show the answer, and after a
 * delay send GoodPromoCode or BadPromoCode to the FSM. Awake sets fsm, so the methods that send
 * events need Awake to have run.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public string goodBkgName = "SR_INT_GoodAnswer";
    public string wrongBkgName = "SR_INT_WrongAnswer";   
    
    public BoxCollider BtnHelp = null;
    public BoxCollider BtnOptions = null;
    public BoxCollider BtnChampionship = null;
    public BoxCollider BtnTimeTrial = null;
    public BoxCollider BtnPromocode = null;
	public BoxCollider BtnPlay = null;
	
	public UILabel promocodeInput;
	public UILabel promocodeAnswer;
	
    public GameObject ButtonOkayPromocode;
    public GameObject ButtonCancelPromocode;

    public UILabel ButtonOkLabel;

    public GameObject promoCodeButton;
    public UISprite answerSprite;
    private bool disapearScreen = false;
	public RacerSelectionManager RSM;
	private PlayMakerFSM fsm;
	
	void Awake()
	{
        // With showPromoCodeButton off, the promo button object is destroyed for the rest of the
        // scene.
        if (!GameManager.showPromoCodeButton)
        {
            UnityEngine.Object.Destroy(this.promoCodeButton);
        }

        StartCoroutine (SoundManager.Instance.PlayMenuIntroSound ());

		promocodeAnswer.text = string.Empty;
        this.answerSprite.enabled = false;
		GameManager.Instance.HudIsVisible(false);

        int lastRaceUnlocked = GameManager.Instance.PlayerInfo.championshipRace;
		
		fsm  = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>();
		
		FsmInt[] variables = fsm.FsmVariables.IntVariables;

		// Each flag is only ever raised to 1 here, never cleared, so when its condition is false
		// the FSM variable keeps its existing value.
		for (int i = 0; i < variables.Length; i++)
		{
			if (variables[i].Name == "ResumeChampionship")
			{
				// LoadInfo maps a missing or zero race to 1, so ResumeChampionship is raised only
				// when championshipRace holds some other value.
				if (lastRaceUnlocked != 1)
				{
					variables[i].Value = 1;
				}

			}
			
			if(variables[i].Name == "FirstPlay")
			{
				if (GameManager.Instance.storyShowed == true)
				{
					variables[i].Value = 1;
				}
			}
			
			if(variables[i].Name == "RaceFirstTime")
			{
				if (GameManager.Instance.GetLastRaceUnlocked() == -1)
				{
					variables[i].Value = 1;
				}
			}
			
			if(variables[i].Name == "LoadRacerFirst")
			{
				// The GameManager flag is cleared after LoadRacerFirst is raised, so only one menu
				// load sees it.
				if (GameManager.Instance.ReturnToChooseRacer)
				{
					variables[i].Value = 1;
					GameManager.Instance.ReturnToChooseRacer = false;
				}
			
			}
		}
		
		
	}
	
	public void LoadLevel()
	{
		// Stop the intro sound
        SoundManager.Instance.FadeOutMusic(true);

        // TrackID 1 to 12 maps to scene names 01 to 12, and tracks 2, 5, 8 and 11 set
        // ReverseTrack. Any other ID loads nothing, although the music has already been faded out.
        switch (GameManager.Instance.TrackID)
        {
            case 1:
				GameManager.Instance.ReverseTrack = false;
				WaitForStreamingLevel.Instance.StartToLoad("01");
                break;
            case 2:
				GameManager.Instance.ReverseTrack = true;
				WaitForStreamingLevel.Instance.StartToLoad("02");
                break;
            case 3:
                GameManager.Instance.ReverseTrack = false;
				WaitForStreamingLevel.Instance.StartToLoad("03");
                break;
            case 4:
                GameManager.Instance.ReverseTrack = false;
				WaitForStreamingLevel.Instance.StartToLoad("04");
                break;
            case 5:
                GameManager.Instance.ReverseTrack = true;
				WaitForStreamingLevel.Instance.StartToLoad("05");
                break;
            case 6:
                GameManager.Instance.ReverseTrack = false;
				WaitForStreamingLevel.Instance.StartToLoad("06");
                break;
            case 7:
                GameManager.Instance.ReverseTrack = false;
				WaitForStreamingLevel.Instance.StartToLoad("07");
                break;
            case 8:
                GameManager.Instance.ReverseTrack = true;
				WaitForStreamingLevel.Instance.StartToLoad("08");
                break;
            case 9:
                GameManager.Instance.ReverseTrack = false;
				WaitForStreamingLevel.Instance.StartToLoad("09");
                break;
            case 10:
                GameManager.Instance.ReverseTrack = false;
				WaitForStreamingLevel.Instance.StartToLoad("10");
                break;
            case 11:
                GameManager.Instance.ReverseTrack = true;
				WaitForStreamingLevel.Instance.StartToLoad("11");
                break;
            case 12:
                GameManager.Instance.ReverseTrack = false;
				WaitForStreamingLevel.Instance.StartToLoad("12");
                break;
        }
    }
	
	public void ActivateHUD()
	{
		GameManager.Instance.InGameIsVisible(true);
	}
	
	public void ShowChampionshipScreen()
	{

	}
	
	public void ShowTimeTrialScreen()
	{

	}
	
	public void ShowStoryFirstTime()
	{
		// Records the shown story both in PlayerPrefs and in GameManager, then starts the game.
		PlayerPrefs.SetInt ("StoryFirstTime", 1);
		GameManager.Instance.storyShowed = true; 
		GameManager.Instance.StartGameCall();
	}
	
	public void ActivateButtons(bool isActive)
	{
		this.BtnChampionship.enabled = isActive;
		this.BtnHelp.enabled = isActive;
		this.BtnOptions.enabled = isActive;
		this.BtnTimeTrial.enabled = isActive;
		// BtnPromocode is the only collider tested before use; Unity's test is also false for a
		// destroyed collider.
		if(BtnPromocode)
			this.BtnPromocode.enabled = isActive;
		this.BtnPlay.enabled = isActive;
	}

	/// <summary>
	/// Only raises ValidatePromocode on the FSM.
	/// </summary>
	public void InputPromocode () 
	{	
		fsm.SendEvent("ValidatePromocode");		
	}

	public void OnSubmitPromocode() 
	{
		string answer = string.Empty;
        string okay = Language.Get(Language.LanguageText.buttonOk);
        string retry = Language.Get(Language.LanguageText.tryAgain);

        // Empty localizations fall back to fixed English labels.
        if (okay == string.Empty)
        {
            okay = "OK";
        }

        if (retry == string.Empty)
        {
            retry = "RETRY";
        }

		// EnterCode fills answer with the text to show and sets disapearScreen, which later picks
		// the FSM event in RemoveTextFromAnswer.
		bool result = GameManager.Instance.EnterCode(this.promocodeInput.text, out answer, out this.disapearScreen);
		
		if(result == true)
		{
            this.answerSprite.spriteName = this.goodBkgName;
            this.ButtonOkayPromocode.SetActiveRecursively(false);
            this.ButtonCancelPromocode.SetActiveRecursively(false);
            this.ButtonOkLabel.text = okay;
            // On success the OK and Cancel buttons stay hidden until the answer clears 3 seconds
            // later; a failed code clears after 2 seconds. Invoke finds RemoveTextFromAnswer by
            // name, so renaming that method breaks this call.
            this.Invoke("RemoveTextFromAnswer", 3);
		}
		else
		{
            this.ButtonOkLabel.text = retry;
            this.answerSprite.spriteName = this.wrongBkgName;
            this.Invoke("RemoveTextFromAnswer", 2);
		}

        this.answerSprite.enabled = true;
        this.promocodeAnswer.text = answer;	
	}
	
	private void RemoveTextFromAnswer()
	{
		this.promocodeInput.text = string.Empty;
		this.promocodeAnswer.text = string.Empty;
        this.answerSprite.enabled = false;
        this.ButtonOkayPromocode.SetActiveRecursively(true);
        this.ButtonCancelPromocode.SetActiveRecursively(true);
		
		// The event follows disapearScreen from EnterCode, not the result that chose the sprite.
		if(disapearScreen == true)
		{
			fsm.SendEvent("GoodPromoCode");
		}
		else
		{
			fsm.SendEvent("BadPromoCode");
		}
	}
	
}
