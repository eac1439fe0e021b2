using System;
using UnityEngine;

/// <summary>
/// The FSM graphs' part (scene data in Unity): what the menu and camera FSMs do when the game's
/// scripts send them events. State names the screen the FSM shows now.
/// </summary>
public static class Reactions
{
	public static string State = string.Empty;

	/// <summary>Main menu FSM: mode buttons, racer chosen -> cups (or tracks), cup or track chosen -> prepare and load the race; resume goes straight to the saved cup.</summary>
	public static void MainMenu(PlayMakerFSM fsm)
	{
		State = "MainMenu";
		fsm.Fsm.On("ChampionshipClick", () => { Scenes.FsmIntVariable(fsm, "ModeID").Value = 1; State = "RacerSelect"; });
		fsm.Fsm.On("TimeTrialClick", () => { Scenes.FsmIntVariable(fsm, "ModeID").Value = 2; State = "RacerSelect"; });
		fsm.Fsm.On("RacerSelectedClick", () =>
		{
			Scenes.FsmIntVariable(fsm, "RacerID").Value = GameManager.Instance.RacerID;
			if (Scenes.FsmIntVariable(fsm, "ModeID").Value == 1)
			{
				State = "ChampionshipSelect";
				((ChampionshipSelectionManager)UnityEngine.Object.FindObjectOfType(typeof(ChampionshipSelectionManager))).RefreshCurrenPanel();
			}
			else
			{
				State = "TrackSelect";
			}
		});
		fsm.Fsm.On("ResumeChampionshipClick", () =>
		{
			Scenes.FsmIntVariable(fsm, "ModeID").Value = 1;
			Scenes.FsmIntVariable(fsm, "RacerID").Value = GameManager.Instance.RacerID;
			Scenes.FsmIntVariable(fsm, "ChampionshipID").Value = GameManager.Instance.ChampionshipID;
			fsm.Fsm.Event("ChampionshipSelectedClick");
		});
		fsm.Fsm.On("ChampionshipSelectedClick", () =>
		{
			GameObject.Find("lbl_RaceDescription").GetComponent<PrepareRaceVariables>().DescribeRace();
			GameManager.Instance.PrepareRace();
			GameManager.Instance.LoadChampionship();
			State = "Loading";
		});
		fsm.Fsm.On("TrackSelectedClick", () =>
		{
			GameObject.Find("lbl_RaceDescription").GetComponent<PrepareRaceVariables>().DescribeRace();
			GameManager.Instance.PrepareRace();
			((MainMenu)UnityEngine.Object.FindObjectOfType(typeof(MainMenu))).LoadLevel();
			State = "Loading";
		});
		fsm.Fsm.On("StoryNextClick", () => ((StoryIntroManager)UnityEngine.Object.FindObjectOfType(typeof(StoryIntroManager))).StoryPart2());
		// First start: the FSM plays the story, then marks it seen.
		After(0.1f, () =>
		{
			if (Scenes.FsmIntVariable(fsm, "FirstPlay").Value == 0)
			{
				((StoryIntroManager)UnityEngine.Object.FindObjectOfType(typeof(StoryIntroManager))).messageToShow.StartAnimation();
				((MainMenu)UnityEngine.Object.FindObjectOfType(typeof(MainMenu))).ShowStoryFirstTime();
			}
		});
	}

	/// <summary>Race scene menu FSM: pause screen shown and hidden.</summary>
	public static void RaceMenu(PlayMakerFSM fsm)
	{
		fsm.Fsm.On("ShowPauseMenu", () => State = "Pause");
		fsm.Fsm.On("HidePauseMenu", () => State = "Race");
	}

	/// <summary>Camera FSM: the fly-over shows the track title; it ends (STOP_CAM_FLY) -> minimap shown and the countdown started; FINISHED_RACE -> after 3 s the race ends (EndGame).</summary>
	public static void CameraManager(PlayMakerFSM fsm)
	{
		State = "FlyOver";
		CheckRaceMode mode = GameObject.Find("RaceHUD").GetComponent<CheckRaceMode>();
		mode.EnableTitleAnim();
		fsm.Fsm.On("STOP_CAM_FLY", () =>
		{
			// Only the opening fly-over leads to the countdown; after the finish the key just stops the camera.
			if (State != "FlyOver")
			{
				return;
			}
			foreach (HutongGames.PlayMaker.FsmGameObject variable in fsm.FsmVariables.GameObjectVariables)
			{
				if (variable.Name == "Minimap" && variable.Value)
				{
					variable.Value.SetActiveRecursively(true);
				}
			}
			new GameObject("__startGame").AddComponent<StartGame>();
			// Once StartRace has shown the HUD, the HUD root is switched on again so that its mode is set.
			After(0.05f, () => { mode.gameObject.active = false; mode.gameObject.active = true; });
			State = "Race";
		});
		fsm.Fsm.On("FINISHED_RACE", () =>
		{
			State = "Finished";
			After(3f, () => new GameObject("__endGame").AddComponent<EndGame>());
		});
	}

	/// <summary>Post-race FSM: shows the results screen the manager asks for, the standings after the race screen, the racers a won cup unlocks before the final screen, and loads the next race or the main menu.</summary>
	public static void PostRace(PlayMakerFSM fsm, PostRaceManager postRace, UnlockRacerScreenManager unlock)
	{
		State = "PostRace";
		After(0.1f, () => postRace.SendMessage("DisplayProperResultsScreen"));
		fsm.Fsm.On("RaceResultsShow", () => State = "RaceResults");
		fsm.Fsm.On("TimeTrialResultsShow", () => State = "TimeTrialResults");
		fsm.Fsm.On("btnRaceNextClick", () => State = "ChampionshipStandings");
		// The standings' Next after a cup won shows its racers (ChampionID is the cup just won); the
		// screen's own event (at once when there is nothing to show, or its close button) leads on.
		fsm.Fsm.On("ChampionshipConclusionClick", () =>
		{
			if (State == "ChampionshipStandings")
			{
				State = "RacersUnlocked";
				unlock.ShowUnlockedRacer(Scenes.FsmIntVariable(fsm, "ChampionID").Value);
			}
			else
			{
				State = "FinalResults";
			}
		});
		fsm.Fsm.On("NextChampionshipRaceClick", () => { State = "Loading"; GameManager.Instance.LoadNextRace(); });
		foreach (string mainMenu in new[] { "btnRaceMainMenuClick", "btnFinalMainMenuClick", "MainMenuClick", "EndGameClick" })
		{
			fsm.Fsm.On(mainMenu, () => { State = "Loading"; WaitForStreamingLevel.Instance.StartToLoad(Scenes.MainMenuScene); });
		}
	}

	/// <summary>Runs then after seconds of game time (an FSM Wait state), unless the scene is left first.</summary>
	public static void After(float seconds, Action then)
	{
		FsmWait wait = new GameObject("__fsmWait").AddComponent<FsmWait>();
		wait.seconds = seconds;
		wait.then = then;
	}
}

/// <summary>An FSM "Wait" action: calls then once after seconds of game time, then removes itself.</summary>
public class FsmWait : MonoBehaviour
{
	public float seconds;
	public Action then;

	void Update()
	{
		seconds -= Time.deltaTime;
		if (seconds <= 0 && then != null)
		{
			Action action = then;
			then = null;
			Destroy(gameObject);
			action();
		}
	}
}
