/*
 * Plays the game from boot to the results screen and prints what each screen shows. Main parses
 * the options and filters the game's console, then registers the scenes and walks seven numbered
 * steps. ChooseRace, DriveRace and PrintResults act only through Hands clicks and key taps and
 * through Player frame steps. They learn which screen is up from Reactions.State and read the rest
 * from the game's objects. trackOption and screen are shared: trackOption must be parsed before
 * ChooseRace runs, and screen must hold the real console before Console.SetOut replaces it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the game headless along a player's path and prints what the screen shows, read from the
/// game's own objects. Options: --track N (time trial on track N), --prefs DIR (saved progress).
/// </summary>
public static class Program
{
	/// <summary>
	/// Zero takes the championship path, or resumes a saved cup. A value of 1 to 12 names a
	/// time-trial track that ChooseRace looks for by page and slot.
	/// </summary>
	static int trackOption;
	/// <summary>
	/// Taken when the class initializes, before Main swaps Console.Out for a GameLog, so this
	/// report reaches the real console unfiltered.
	/// </summary>
	static TextWriter screen = Console.Out;

	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Directory.GetCurrentDirectory(), "example-prefs");
		int seed = 1;
		bool log = false;
		// An option that takes a value reads the next argument through ++i. Unknown arguments are
		// skipped, and int.Parse throws on text that is not a number.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--track") trackOption = int.Parse(args[++i]);
			else if (args[i] == "--prefs") prefs = Path.GetFullPath(args[++i]);
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
			else if (args[i] == "--log") log = true;
		}
		// The game's own log (Debug.Log) is hidden unless --log; its errors and the web page calls show as "   | ...".
		Console.SetOut(new GameLog(screen, log));
		// Fixing the seed makes the game's random draws repeat from run to run for the same
		// --seed.
		UnityEngine.Random.seed = seed;
		// The prefs folder exists and is handed to Player, and every scene is registered, before
		// Player.Start loads the boot scene.
		Directory.CreateDirectory(prefs);
		Player.PrefsFolder = prefs;
		Scenes.RegisterAll();

		Step("1. Boot and preload");
		Player.Start(Scenes.Boot);
		// The preloader loads the main menu on its own; this waits for that, allowing up to 30 s
		// of game time.
		Player.RunUntil(() => Application.loadedLevelName == Scenes.MainMenuScene, 30f);
		Print("texts ready", Language.isReady + ", keys: power-up " + GameManager.powerUpKey + ", pause " + GameManager.pauseKey + "/" + GameManager.alternativePauseKey + ", skip fly-over " + GameManager.stopCamFlyingKey);
		Print("atlases", "preloader " + Scenes.PreloaderAtlas.spriteList.Count + " sprites, game " + Scenes.LocAtlas.spriteList.Count + " sprites");
		Print("in-game menu", GameManager.Instance.InGameMenu ? GameManager.Instance.InGameMenu.name + " under " + GameManager.Instance.InGameMenu.transform.parent.name : "missing");
		Print("scene loaded", Application.loadedLevelName + " at " + Time.time.ToString("0.00") + " s");

		Step("2. Main menu");
		Player.RunFor(0.5f);
		// The menu FSM holds the int flags printed below, and ChooseRace reads ResumeChampionship
		// from it.
		PlayMakerFSM menu = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>();
		foreach (string button in new[] { "Btn Play", "Btn Championship", "Btn TimeTrial", "Btn Options", "Btn Help", "Btn Resume" })
		{
			Print(button, GameObject.Find(button).GetComponentInChildren<UILabel>().text);
		}
		foreach (string flag in new[] { "ResumeChampionship", "FirstPlay", "RaceFirstTime", "LoadRacerFirst" })
		{
			Print("FSM " + flag, Scenes.FsmIntVariable(menu, flag).Value.ToString());
		}
		Print("music", SoundManager.Instance.audio.isPlaying ? "menu intro playing, volume " + SoundManager.Instance.audio.volume : "silent");
		Print("story seen", PlayerPrefs.GetInt("StoryFirstTime") + ", messages to the page: " + string.Join(" ", Player.ExternalCalls.ToArray()));
		PrintProgress();

		Step("3. Choosing the race");
		// ChooseRace returns false only when the asked time-trial track is locked, and the run
		// then ends early with exit code 0.
		if (!ChooseRace(menu))
		{
			return 0;
		}

		Step("4. Race build");
		// The race creator spawns the karts and the track manager once the cars are ready. The two
		// extra frames let their Start methods run before anything is read.
		Player.RunUntil(() => GameObject.FindWithTag("PlayerCar") != null && GameObject.Find("__RaceTrackManager") != null, 30f);
		Player.Step(2);
		Print("scene", Application.loadedLevelName + " (" + (GameManager.Instance.ModeID == 1 ? "cup " + GameManager.Instance.ChampionshipID + ", race " + GameManager.Instance.ChampionshipRace + (GameManager.Instance.IsTrackReversed() ? ", reversed" : "") : "time trial, track " + GameManager.Instance.TrackID + (GameManager.Instance.ReverseTrack ? ", reversed" : "")) + ")");
		GameObject playerKart = GameObject.FindWithTag("PlayerCar");
		// The player's kart comes first, then every kart tagged AI-Racer.
		List<GameObject> karts = new List<GameObject> { playerKart };
		karts.AddRange(GameObject.FindGameObjectsWithTag("AI-Racer"));
		foreach (GameObject kart in karts)
		{
			// A kart counts as frozen when its rigidbody has any constraint set.
			Print("kart " + kart.name, kart.tag + " at " + kart.transform.position + ", frozen " + (kart.rigidbody.constraints != RigidbodyConstraints.None));
		}
		Print("gates", GameObject.FindGameObjectsWithTag("Gate").Length + " tagged Gate, laps " + GameManager.Instance.NbLaps + ", player starts " + GameManager.Instance.PlayerPosition);
		Print("camera follows", GameObject.Find("Cam Racer").GetComponent<SmoothFollowC>().target.name);
		Print("track title", GameObject.Find("spr_RaceTitle").GetComponent<UISprite>().spriteName);

		Step("5. Ready, Set, Go");
		// Skipping the fly-over fires STOP_CAM_FLY, whose handler in Reactions starts the
		// countdown.
		Hands.Tap(GameManager.stopCamFlyingKey);
		UISprite countdown = GameManager.Instance.GetReadySetGoSprite();
		string shown = string.Empty;
		// For 4 s of game time a line is printed only when the shown sprite changes, with "-"
		// standing for hidden. Each countdown stage therefore prints once.
		float countdownEnd = Time.time + 4f;
		while (Time.time < countdownEnd)
		{
			string now = countdown.enabled ? countdown.spriteName : "-";
			if (now != shown)
			{
				shown = now;
				Print(Time.time.ToString("0.00") + " s", "countdown sprite " + now + ", player kart frozen " + (playerKart.rigidbody.constraints != RigidbodyConstraints.None) + ", race time " + GameObject.Find("Driver_time").GetComponent<UILabel>().text);
			}
			Player.Step();
		}
		Print("HUD", GameObject.Find("Driver_lap").GetComponent<UILabel>().text + ", position sprite " + GameObject.Find("Driver_position").GetComponent<UISprite>().spriteName + ", racer " + GameObject.Find("Driver_name").GetComponent<UISprite>().spriteName + ", minimap " + GameObject.Find("spr_Minimap").GetComponent<UISprite>().spriteName + ", power-up slot " + (GameObject.FindWithTag("HUD-PowerUp") ? "shown" : "hidden"));

		Step("6. The race");
		DriveRace(playerKart);

		Step("7. Results");
		// The post-race FSM moves to RaceResults or TimeTrialResults once the manager shows its
		// screen.
		Player.RunUntil(() => Reactions.State.EndsWith("Results"), 10f);
		PostRaceManager post = (PostRaceManager)UnityEngine.Object.FindObjectOfType(typeof(PostRaceManager));
		PrintResults(post);
		PrintProgress();
		Print("prefs saved in", Player.PrefsFolder);
		Print("errors logged by the game", Player.Errors.Count.ToString());
		return 0;
	}

	static bool ChooseRace(PlayMakerFSM menu)
	{
		// Resume is taken only without --track and only when the menu FSM flags a saved cup.
		if (trackOption == 0 && Scenes.FsmIntVariable(menu, "ResumeChampionship").Value == 1)
		{
			Print("resume", "cup " + GameManager.Instance.ChampionshipID + " at race " + GameManager.Instance.ChampionshipRace + " as racer " + GameManager.Instance.RacerID);
			Hands.Click("Btn Resume");
			Print("race", GameObject.Find("lbl_RaceDescription").GetComponent<UILabel>().text.Replace("\n", " / "));
			return true;
		}
		Hands.Click(trackOption == 0 ? "Btn Championship" : "Btn TimeTrial");
		Print("FSM", Reactions.State);
		RacerSelectionManager racers = (RacerSelectionManager)UnityEngine.Object.FindObjectOfType(typeof(RacerSelectionManager));
		// RacerInformationPanels and SelectButton are parallel arrays, so index i pairs a panel
		// with its select button.
		for (int i = 0; i < racers.RacerInformationPanels.Length; i++)
		{
			RacerInformationPanel panel = racers.RacerInformationPanels[i].GetComponent<RacerInformationPanel>();
			Print("racer " + panel.RacerID, (panel.spriteLock.enabled ? "locked" : "open") + (racers.SelectButton[i].active ? ", select button shown" : string.Empty));
		}
		Hands.Click(racers.NextButton);
		Player.RunFor(0.4f);
		// After the Next arrow the select button shows on another racer. Array.Find returns the
		// first active one.
		GameObject select = Array.Find(racers.SelectButton, button => button.active);
		Print("next arrow", "select button now on racer " + select.transform.parent.GetComponent<RacerInformationPanel>().RacerID);
		Hands.Click(select);
		Print("racer chosen", GameManager.Instance.RacerID + " " + GameManager.GetRacerName(GameManager.Instance.RacerID) + ", FSM " + Reactions.State);
		if (trackOption != 0)
		{
			TrackSelectionManager pages = (TrackSelectionManager)UnityEngine.Object.FindObjectOfType(typeof(TrackSelectionManager));
			foreach (TrackInformationPanel page in pages.TrackInformationPanels)
			{
				string laps = string.Join(" ", Array.ConvertAll(page.lblHighScore, label => label.enabled ? label.text : "(hidden)"));
				Print("page " + (page.index + 1), "tracks " + string.Join(" ", Array.ConvertAll(page.tracksButton, button => button.active && button.GetComponent<BoxCollider>().enabled ? "open" : "locked")) + ", best laps " + laps);
			}
			// The page of the track is brought to the front with the next arrow.
			TrackInformationPanel front = pages.TrackInformationPanels[(trackOption - 1) / 3];
			for (int i = 0; i < front.index; i++)
			{
				Hands.Click("Btn TrackNext");
				Player.RunFor(0.4f);
			}
			Print("next arrow", "clicked " + front.index + " times, page " + (front.index + 1) + " at " + front.transform.localPosition);
			GameObject track = front.tracksButton[(trackOption - 1) % 3];
			// An inactive button is a locked track, so no click is made and the FSM stays out of
			// Loading.
			if (track.active)
			{
				Hands.Click(track);
			}
			// Only the TrackSelectedClick handler sets Loading, so any other state means the race
			// did not start.
			if (Reactions.State != "Loading")
			{
				Print("track " + trackOption, "locked: the click does nothing (win its cup race first)");
				return false;
			}
			Print("race", GameObject.Find("lbl_RaceDescription").GetComponent<UILabel>().text.Replace("\n", " / "));
			return true;
		}
		// The wait lets the cup carousel settle after the racer is chosen, before its panels are
		// read.
		Player.RunFor(0.4f);
		ChampionshipSelectionManager cups = (ChampionshipSelectionManager)UnityEngine.Object.FindObjectOfType(typeof(ChampionshipSelectionManager));
		foreach (UIPanel panel in cups.ChampionshipInformationPanels)
		{
			ChampionshipInformationPanel cup = panel.GetComponent<ChampionshipInformationPanel>();
			string laps = string.Join(" ", Array.ConvertAll(cup.lblHighScore, label => label.enabled ? label.text : "(hidden)"));
			Print("cup " + (cup.index + 1), (cup.lockSprite.enabled ? "locked" : "open") + ", best laps " + laps + (cups.ButtonRace[cup.index].gameObject.active ? ", race button shown" : string.Empty));
		}
		// The arrows turn the carousel one cup on and back; only the cup in front shows its race button.
		foreach (GameObject arrow in cups.NextButton.active ? new[] { cups.NextButton, cups.PreviousButton } : new GameObject[0])
		{
			Hands.Click(arrow);
			Player.RunFor(0.4f);
			Print(arrow.name, "cup " + (cups.CurrentPanel + 1) + " in front at " + cups.ChampionshipInformationPanels[cups.CurrentPanel].transform.localPosition + ", race buttons shown " + string.Join(" ", Array.ConvertAll(cups.ButtonRace, button => button.gameObject.active)));
		}
		// The race button clicked is the one for GameManager's ChampionshipID, which counts from
		// 1.
		Hands.Click(cups.ButtonRace[GameManager.Instance.ChampionshipID - 1].gameObject);
		Print("race", GameObject.Find("lbl_RaceDescription").GetComponent<UILabel>().text.Replace("\n", " / "));
		return true;
	}

	static void DriveRace(GameObject playerKart)
	{
		UILabel lap = GameObject.Find("Driver_lap").GetComponent<UILabel>();
		UILabel time = GameObject.Find("Driver_time").GetComponent<UILabel>();
		UISprite position = GameObject.Find("Driver_position").GetComponent<UISprite>();
		// A time trial hides the power-up slot.
		GameObject powerUpSlot = GameObject.FindWithTag("HUD-PowerUp");
		HUDPowerUP powerUp = powerUpSlot ? powerUpSlot.GetComponent<HUDPowerUP>() : null;
		UISprite powerUpSprite = powerUp ? GameObject.FindWithTag("PowerUps").GetComponent<UISprite>() : null;
		// Keeps the last printed values, so the loop reports only changes.
		string lastLap = lap.text, lastPosition = position.spriteName;
		HUDPowerUP.STATE_POWER_UP lastPowerUp = powerUp ? powerUp.GetStatePowerUp() : HUDPowerUP.STATE_POWER_UP.EMPTY;
		int lapsRecorded = 0;
		bool used = false, finished = false;
		// The loop ends when the post-race scene loads, or after 300 s of game time.
		float end = Time.time + 300f;
		while (Application.loadedLevelName != Scenes.PostRaceScene && Time.time < end)
		{
			// Once the kart object is destroyed, Unity's bool test fails, so the inputs are
			// released and frames still advance.
			if (playerKart)
			{
				Hands.DriveTowardNextGate(playerKart);
			}
			else
			{
				Hands.LetGo();
				Player.Step();
			}
			// The frame just stepped may have loaded the post-race scene, and the HUD would then
			// be gone.
			if (Application.loadedLevelName == Scenes.PostRaceScene)
			{
				break;
			}
			// Each event is stamped with the HUD's race-time text.
			string at = time.text + " ";
			if (lap.text != lastLap)
			{
				lastLap = lap.text;
				Print(at, "lap counter: " + lap.text);
			}
			if (position.spriteName != lastPosition)
			{
				lastPosition = position.spriteName;
				Print(at, "position: " + position.spriteName);
			}
			// LapTimes grows by one entry per completed lap. lapsRecorded counts the entries
			// already printed, and at most one is printed per frame.
			if (GameManager.Instance.LapTimes.Count > lapsRecorded)
			{
				float lapTime = (float)GameManager.Instance.LapTimes[lapsRecorded++];
				Print(at, "lap " + lapsRecorded + " time " + lapTime.ToString("0.00") + " s (" + GameManager.TimeValueToDisplay(lapTime) + ")");
			}
			if (powerUp && powerUp.GetStatePowerUp() != lastPowerUp)
			{
				lastPowerUp = powerUp.GetStatePowerUp();
				Print(at, (lastPowerUp == HUDPowerUP.STATE_POWER_UP.SEARCH ? "power-up box picked up, " : string.Empty) + "power-up HUD " + lastPowerUp + " " + powerUpSprite.spriteName);
			}
			// The power-up key is pressed once only, the first time the HUD flashes a ready
			// power-up. Hands.Tap steps two frames.
			if (!used && playerKart && powerUp && powerUp.GetStatePowerUp() == HUDPowerUP.STATE_POWER_UP.FLASHING)
			{
				used = true;
				// Lists the kart's script types, dropping the "Racer, " entries.
				string held = string.Join(", ", Array.ConvertAll(playerKart.GetComponents<MonoBehaviour>(), component => component.GetType().Name)).Replace("Racer, ", string.Empty);
				Print(at, "player presses " + GameManager.powerUpKey + " (kart scripts: " + held + ")");
				Hands.Tap(GameManager.powerUpKey);
				NewDriving driving = playerKart.GetComponent<NewDriving>();
				Print(time.text + " ", "power-up used, HUD " + powerUp.GetStatePowerUp() + ", speed " + driving.currentSpeed.ToString("0.0") + " of max " + driving.maxSpeed.ToString("0.0"));
			}
			// FINISHED_RACE sets this state in Reactions, and finished keeps the finish line from
			// printing on every later frame.
			if (Reactions.State == "Finished" && !finished)
			{
				finished = true;
				Print(at, "finish! final position " + GameManager.Instance.PlayerPosition + ", order " + string.Join(", ", Array.ConvertAll(GameManager.Instance.RacePositions, id => id == 0 ? "-" : GameManager.GetRacerName(id))));
			}
		}
		// Releases the keys and axes so nothing stays held on the results screens.
		Hands.LetGo();
	}

	static void PrintResults(PostRaceManager post)
	{
		Print("FSM", Reactions.State);
		// A time trial shows only lap times and records; there are no standings.
		if (Reactions.State == "TimeTrialResults")
		{
			Print("lap times", string.Join(" ", Array.ConvertAll(post.lblTimeTrialLapTimes, label => label.text)).Trim());
			Print("records", "best lap " + post.lblTTLapRecordTime.text + ", race " + post.lblTTRaceRecordTime.text);
			return;
		}
		int racers = GameManager.Instance.RacePositions.Length;
		// Read before any click: the standings' Next sends ChampionshipConclusionClick only after
		// a cup's last race.
		bool lastRace = post.btnChampionshipNext.GetComponent<ButtonBehavior>().Event == "ChampionshipConclusionClick";
		Print("race screen", post.lblRaceSubtitle.GetComponent<UILabel>().text);
		for (int i = 0; i < racers; i++)
		{
			Print("  " + (i + 1), post.lblRaceTopRacersList[i].text + "  " + post.lblRaceTopTimeList[i].text + "  " + post.lblRaceTopScoreList[i].text + " pts " + post.lblRaceTopScoreAddList[i].text);
		}
		// The race screen's Next sends btnRaceNextClick, which Reactions turns into
		// ChampionshipStandings. Any other state ends the report here.
		Hands.Click(post.btnRaceNext);
		Player.Step(2);
		Print("next button", "FSM " + Reactions.State);
		if (Reactions.State != "ChampionshipStandings")
		{
			return;
		}
		Print("standings screen", post.lblChampionshipCurrentRace.GetComponent<UILabel>().text + "," + post.lblChampionshipSubtitle1.GetComponent<UILabel>().text);
		for (int i = 0; i < racers; i++)
		{
			Print("  " + (i + 1), post.lblTopRacersList[i].text + "  " + post.lblTopScoreList[i].text + " pts");
		}
		if (lastRace)
		{
			Hands.Click(post.btnChampionshipNext);
			// RacersUnlocked is set when ChampionshipConclusionClick arrives from the standings.
			// The 1.1 s lets the unlock screen move into view before it is read.
			if (Reactions.State == "RacersUnlocked")
			{
				UnlockRacerScreenManager unlock = (UnlockRacerScreenManager)UnityEngine.Object.FindObjectOfType(typeof(UnlockRacerScreenManager));
				Player.RunFor(1.1f);
				Print("unlock screen", "shown at " + unlock.Panel.transform.position + ", racers " + string.Join(" and ", Array.ConvertAll(unlock.RacersImage, image => image.spriteName)) + ", final screen button shown " + post.btnFinalNext.active);
				// The close button sends ChampionshipConclusionClick again, and this time the
				// state is not standings, so it leads to FinalResults.
				Hands.Click("Btn UnlockClose");
				Player.Step();
			}
			Print("final screen", "FSM " + Reactions.State + ", " + post.lblFinalSubtitle.GetComponent<UILabel>().text + ", trophy " + post.lblFinalTrophy.GetComponent<UISprite>().spriteName + ", next: cup " + GameManager.Instance.ChampionshipID);
		}
	}

	static void PrintProgress()
	{
		GameManager game = GameManager.Instance;
		// BestLap[0] is track 1's best lap, shown through the game's own time format.
		Print("progress", "racer " + game.RacerID + ", cup " + game.ChampionshipID + ", race " + game.ChampionshipRace + ", last race unlocked " + game.GetLastRaceUnlocked() + ", best lap track 1 " + GameManager.TimeValueToDisplay((float)game.PlayerInfo.BestLap[0]));
	}

	static void Print(string what, string value)
	{
		// Every report line is indented three spaces as "what: value".
		screen.WriteLine("   " + what + ": " + value);
	}

	static void Step(string title)
	{
		screen.WriteLine();
		screen.WriteLine("== " + title + " ==");
	}

	/// <summary>The game's console: shows errors and web page calls (first line), everything with --log.</summary>
	class GameLog : TextWriter
	{
		readonly TextWriter screen;
		readonly bool all;

		public GameLog(TextWriter screen, bool all)
		{
			this.screen = screen;
			this.all = all;
		}

		/// <summary>
		/// Reports the wrapped console's encoding.
		/// </summary>
		public override System.Text.Encoding Encoding { get { return screen.Encoding; } }

		/// <summary>
		/// With --log every line passes with a "   | " prefix. Otherwise only lines starting with
		/// Error or ExternalCall pass, cut to their first line so trailing text such as stack
		/// traces is dropped.
		/// </summary>
		public override void WriteLine(string value)
		{
			if (all)
			{
				screen.WriteLine("   | " + value);
			}
			else if (value != null && (value.StartsWith("Error") || value.StartsWith("ExternalCall")))
			{
				screen.WriteLine("   | " + value.Split('\n')[0]);
			}
		}
	}
}
