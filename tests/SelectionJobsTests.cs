/*
 * Clicks through the kart game's selection menus (racer carousel, cup pages, track pages), the
 * small menu glue components and the race-unlock index. Each test boots to the main menu with the
 * base class's helpers, then checks panel locks, visibility, positions, and the FSM variables and
 * events that each confirm sends. WinFirstCupAndReloadMenu writes the progress a cup 1 win leaves
 * behind and reloads the menu so the panels read it. Pieces the menu scene lacks, such as
 * best-time labels and lap checkboxes, are built at runtime and wired by hand before being shown.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class SelectionJobsTests : World
{
	/// <summary>
	/// Tint expected on the background of a panel that is not yet open.
	/// </summary>
	static readonly Color Grey = new Color(0.75f, 0.75f, 0.75f, 1f);

	/// <summary>Wins cup 1 as the post-race screen records it (races 0..2 unlocked, cup 2 current), then reloads the main menu.</summary>
	static void WinFirstCupAndReloadMenu(float bestLapTrack1)
	{
		GameManager game = GameManager.Instance;
		// Marks cup 1's three races won; unlocking indices 0 to 2 opens index 3, cup 2's first
		// race.
		for (int race = 0; race < 3; race++)
		{
			game.SetRaceUnlocked(race, true);
		}
		game.ChampionshipID = 2;
		// Records the given time as track 1's best lap; in Job09, 75.5 s later shows as "1:15".
		game.CompareBestLapTime(1, bestLapTrack1);
		Player.Start(Scenes.MainMenuScene);
		Player.RunFor(0.5f);
	}

	static void ClickTimes(string name, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Hands.Click(name);
			// Waits 0.4 s after each click so positions are read once the carousel step has run.
			Player.RunFor(0.4f);
		}
	}

	[Fact]
	public void Job08_RacerSelectionLocksHidesSecretRacerCarouselsAndConfirms()
	{
		BootToMainMenu();
		Hands.Click("Btn Championship");
		RacerSelectionManager racers = Find<RacerSelectionManager>();
		Func<int, RacerInformationPanel> panel = i => racers.RacerInformationPanels[i].GetComponent<RacerInformationPanel>();
		// At the start, racers 0 to 3 are open and 4 to 9 are locked, and only the front panel's
		// select button is active. Panel 10's portrait stays hidden.
		for (int i = 0; i < 10; i++)
		{
			Assert.Equal(i >= 4, panel(i).spriteLock.enabled);
			Assert.Equal(i == 0, racers.SelectButton[i].active);
		}
		Assert.False(racers.RacerInformationPanels[10].transform.FindChild("spr_portrait").gameObject.active);
		Assert.False(racers.PreviousButton.active);

		Hands.Click(racers.NextButton);
		Player.RunFor(0.4f);
		// One Next click moves the selection to index 1 and reveals Previous.
		Assert.True(racers.SelectButton[1].active && !racers.SelectButton[0].active && racers.PreviousButton.active);
		// Racer 1 goes round to the far side of the loop (not past its front).
		Assert.True(racers.RacerInformationPanels[0].transform.localPosition.x < 0 && racers.RacerInformationPanels[0].transform.localScale.x < 1f);

		// The secret racer's promo code was entered: the list is refreshed and it can be reached and chosen.
		GameManager.Instance.KingCandyUnlocked = true;
		racers.RefreshRacerList();
		for (int i = 0; i < 10; i++)
		{
			Hands.Click(racers.NextButton);
		}
		Assert.True(racers.SelectButton[10].active);
		Assert.False(panel(10).spriteLock.enabled);
		// Selecting panel 10 sets RacerID 11, and the menu moves on to cup selection.
		Hands.Click(racers.SelectButton[10]);
		Assert.Equal(11, GameManager.Instance.RacerID);
		Assert.Contains("RacerSelectedClick", Menu.Fsm.EventLog);
		Assert.Equal("ChampionshipSelect", Reactions.State);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void Job09_CupSelectionShowsLocksBestLapsRaceButtonsAndConfirms()
	{
		BootToMainMenu();
		WinFirstCupAndReloadMenu(75.5f);
		Hands.Click("Btn Championship");
		Hands.Click(Find<RacerSelectionManager>().SelectButton[0]);
		ChampionshipSelectionManager cups = Find<ChampionshipSelectionManager>();
		Func<int, ChampionshipInformationPanel> cup = i => cups.ChampionshipInformationPanels[i].GetComponent<ChampionshipInformationPanel>();
		// 75.5 s shows as "1:15"; track 3 has no record yet and shows "--:--".
		Assert.Equal("1:15", cup(0).lblHighScore[0].text);
		Assert.Equal("--:--", cup(0).lblHighScore[2].text);
		// Cup 2 is open but shows only its first race's record. Cup 3 has its lock sprite, no
		// record labels and no track buttons, and cup 4 is greyed.
		Assert.False(cup(1).lockSprite.enabled);
		Assert.True(cup(1).lblHighScore[0].enabled && !cup(1).lblHighScore[1].enabled);
		Assert.True(cup(2).lockSprite.enabled && !cup(2).lblHighScore[0].enabled && !cup(2).tracksButton[0].active);
		Assert.Equal(Grey, cup(3).background.color);
		// Only the current cup's race button, cup 2 at index 1, is active.
		Assert.Equal(new[] { false, true, false, false }, Array.ConvertAll(cups.ButtonRace, button => button.gameObject.active));

		// Leaving the current cup's page hides its race button; coming back shows it.
		Hands.Click(cups.NextButton);
		Assert.False(cups.ButtonRace[1].gameObject.active || cups.ButtonRace[2].gameObject.active);
		Hands.Click(cups.PreviousButton);
		Assert.True(cups.ButtonRace[1].gameObject.active);

		GameObject bestTimes = Scenes.Node("BestTimes");
		ChampionshipBestTimes times = bestTimes.AddComponent<ChampionshipBestTimes>();
		// Cup 4's best laps are its three races, the last three slots.
		times.ChampionshipID = 4;
		GameManager.Instance.PlayerInfo.BestLap[9] = 90f;
		times.Race1BestLap = Scenes.Label("Race1", bestTimes);
		times.Race2BestLap = Scenes.Label("Race2", bestTimes);
		times.Race3BestLap = Scenes.Label("Race3", bestTimes);
		times.Race4BestLap = Scenes.Label("Race4", bestTimes);
		Scenes.Show(bestTimes);
		Assert.Equal("1:30", times.Race1BestLap.text);

		Hands.Click(cups.ButtonRace[1].gameObject);
		// Confirming cup 2 writes 2 into the menu FSM's ChampionshipID, and the description names
		// mode 1, the cup and racer 1.
		Assert.Equal(2, FsmInt("ChampionshipID"));
		Assert.Contains("ChampionshipSelectedClick", Menu.Fsm.EventLog);
		Assert.Equal("Starting a new race in mode 1\nin Cakeway Grand Prix\nas " + GameManager.GetRacerName(1), GameObject.Find("lbl_RaceDescription").GetComponent<UILabel>().text);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void Job10_TrackPagesWrapLockAndConfirmOnlyOpenTracks()
	{
		BootToMainMenu();
		Hands.Click("Btn TimeTrial");
		Hands.Click(Find<RacerSelectionManager>().SelectButton[0]);
		TrackSelectionManager pages = Find<TrackSelectionManager>();
		TrackInformationPanel first = pages.TrackInformationPanels[0];
		Assert.Equal("--:--", first.lblHighScore[0].text);
		Assert.False(first.lblHighScore[1].enabled);
		// Track 2 starts locked: the button shows the locked sprite and its collider is off, so
		// clicks cannot reach it.
		Assert.Equal("BUTTON_BASE_Locked", first.tracksButton[1].GetComponent<UIImageButton>().normalSprite);
		Assert.False(first.tracksButton[1].GetComponent<BoxCollider>().enabled);
		// Page 2 is greyed and its first track button is hidden.
		Assert.Equal(Grey, pages.TrackInformationPanels[1].background.color);
		Assert.False(pages.TrackInformationPanels[1].tracksButton[0].active);

		// Five steps on from page 1 reach page 2, with page 1 round on the left; three back reach page 3, page 4 on the right.
		Func<int, Vector3> at = page => pages.TrackInformationPanels[page].transform.localPosition;
		ClickTimes("Btn TrackNext", 5);
		Assert.True(at(1) == new Vector3(0, -34, -1));
		Assert.Equal(-150f, at(0).x, 2);
		ClickTimes("Btn TrackPrevious", 3);
		Assert.True(at(2) == new Vector3(0, -34, -1));
		Assert.Equal(150f, at(3).x, 2);

		// The locked track sends no event and the menu stays on TrackSelect. Track 1 then sets
		// TrackID 1 in both the FSM and the game.
		Hands.Click("Btn Track2");
		Assert.DoesNotContain("TrackSelectedClick", Menu.Fsm.EventLog);
		Assert.Equal("TrackSelect", Reactions.State);
		Hands.Click("Btn Track1");
		Assert.Equal(1, FsmInt("TrackID"));
		Assert.Equal(1, GameManager.Instance.TrackID);
		Assert.Contains("TrackSelectedClick", Menu.Fsm.EventLog);
		Assert.Equal("Loading", Reactions.State);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void Job11_MenuGlueSendsEventsCollectsCheckboxAndPreparesRace()
	{
		BootToMainMenu();
		Hands.Click("Btn TimeTrial");
		Assert.Equal("TimeTrialClick", Menu.Fsm.EventLog[Menu.Fsm.EventLog.Count - 1]);
		GameObject custom = Scenes.Show(Scenes.Node("Btn Custom"));
		custom.AddComponent<ButtonBehaviorCustom>().Event = "HelpClick";
		Hands.Click(custom);
		Assert.Equal("HelpClick", Menu.Fsm.EventLog[Menu.Fsm.EventLog.Count - 1]);

		// The collector writes into a global int named Laps, which the menu FSM lacks, so one is
		// appended.
		List<FsmInt> ints = new List<FsmInt>(Menu.FsmVariables.IntVariables) { new FsmInt("Laps") };
		Menu.FsmVariables.IntVariables = ints.ToArray();
		UICheckbox[] boxes = new UICheckbox[3];
		for (int i = 0; i < boxes.Length; i++)
		{
			GameObject box = Scenes.Node("Check" + i);
			box.tag = "LapChoice";
			boxes[i] = box.AddComponent<UICheckbox>();
			// The three boxes carry 3, 5 and 7 laps.
			box.AddComponent<CheckBoxValue>().Value = 3 + 2 * i;
			box.AddComponent<CheckBoxRadioButtonBehavior>().TagName = "LapChoice";
			Scenes.Show(box);
		}
		boxes[0].isChecked = true;
		CheckBoxValueCollector collector = Scenes.Show(Scenes.Node("Btn Laps")).AddComponent<CheckBoxValueCollector>();
		collector.TagName = "LapChoice";
		collector.GlobalVariableName = "Laps";
		Menu.gameObject.AddComponent<HideStateLabelFSM>();
		Player.Step();
		Assert.False(Menu.Fsm.ShowStateLabel);
		// Clicking a checked radio box again keeps it checked, and checking box 2 unchecks box 0.
		Hands.Click(boxes[2].gameObject);
		Hands.Click(boxes[2].gameObject);
		Assert.Equal(new[] { false, false, true }, Array.ConvertAll(boxes, box => box.isChecked));
		Hands.Click(collector.gameObject);
		// The collector copies the checked box's value, 7, into Laps.
		Assert.Equal(7, FsmInt("Laps"));

		Hands.Click(Find<RacerSelectionManager>().SelectButton[0]);
		Hands.Click("Btn Track1");
		// Mode 2 is the time trial path: the description names the track instead of a cup.
		Assert.Equal("Starting a new race in mode 2\non Track 1\nas " + GameManager.GetRacerName(1), GameObject.Find("lbl_RaceDescription").GetComponent<UILabel>().text);
		Assert.Equal(2, GameManager.Instance.ModeID);
		Assert.Equal(1, GameManager.Instance.TrackID);
		// The time trial leaves the cup variable at 0, which keeps the current cup.
		Assert.Equal(1, GameManager.Instance.ChampionshipID);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void UnlockIndexOpensNextRaceCupAndRacersAndIsKept()
	{
		BootToMainMenu();
		GameManager game = GameManager.Instance;
		// On fresh prefs only race index 0 is open, no index counts as unlocked (-1), and four
		// racers are available.
		Assert.True(game.GetRaceUnlocked(0) && !game.GetRaceUnlocked(1));
		Assert.Equal(-1, game.GetLastRaceUnlocked());
		Assert.Equal(4, game.GetNumberRacerUnlocked());
		// Cup 1 race 1 won: the post-race screen unlocks index (1-1)*3 + 1 - 1 = 0, which opens race index 1 (track 2).
		game.SetRaceUnlocked(0, true);
		Assert.True(game.GetRaceUnlocked(1) && !game.GetRaceUnlocked(2));
		Assert.Equal(1, game.GetLastChampionshipIDUnlocked());
		// Winning cup 1's three races opens index 3, moves the last unlocked cup to 2 and raises
		// the open racers to 6.
		game.SetRaceUnlocked(1, true);
		game.SetRaceUnlocked(2, true);
		game.SetRaceUnlocked(12, true);
		Assert.True(game.GetRaceUnlocked(3));
		Assert.Equal(2, game.GetLastRaceUnlocked());
		Assert.Equal(2, game.GetLastChampionshipIDUnlocked());
		Assert.Equal(6, game.GetNumberRacerUnlocked());

		// Restart keeps this test's prefs folder, so the unlock index survives. Racer panel 5 is
		// open and panel 6 is still locked.
		Restart();
		Assert.Equal(2, GameManager.Instance.GetLastRaceUnlocked());
		UIPanel[] racers = Find<RacerSelectionManager>().RacerInformationPanels;
		Assert.True(!racers[5].GetComponent<RacerInformationPanel>().spriteLock.enabled && racers[6].GetComponent<RacerInformationPanel>().spriteLock.enabled);
	}
}
