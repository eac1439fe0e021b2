/*
 * Plays the kart game through its post-race screens and checks what each race outcome leaves on
 * screen and in saved progress. Small helpers read a label's text, look up a racer's championship
 * points, and race from the countdown to the results while keeping the race times. WinLastRaceOf
 * seeds a saved cup at its third race with the player far ahead, then resumes, wins and passes the
 * standings. Three tests build on it: one for the racer-unlock screen, one for loading the next
 * cup and one for the end of the game. The other tests cover a lost race, a time trial's lap
 * records and the score labels counting up.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class ResultsJobsTests : World
{
	static PostRaceManager Post { get { return Find<PostRaceManager>(); } }

	static string Text(GameObject widget) { return widget.GetComponent<UILabel>().text; }

	/// <summary>
	/// Rows of the points table pair a racer ID in column 0 with that racer's points in column 1. A
	/// racer with no row returns -1, so it can never pass for a real score such as 0.
	/// </summary>
	static int Points(int racer)
	{
		int[,] table = GameManager.Instance.ChampionshipPoints;
		for (int i = 0; i < table.GetLength(0); i++)
		{
			if (table[i, 0] == racer)
			{
				return table[i, 1];
			}
		}
		return -1;
	}

	/// <summary>From the built race: countdown, idle a while, drive to the finish (keeping the racers' times, which the results screen clears), then to the results.</summary>
	static float[] RaceToResultsKeepingTimes(float idle = 0f)
	{
		CountdownToGo();
		Player.RunFor(idle);
		Assert.True(DriveUntil(() => Reactions.State == "Finished", 60f));
		// Copied before RaceToResults moves on, because the results screen clears RaceTime and the
		// later comparisons would otherwise read cleared values.
		float[] times = (float[])GameManager.Instance.RaceTime.Clone();
		RaceToResults();
		return times;
	}

	[Fact]
	public void WonCupRaceShowsPlacesTimesAndPointsThenStandingsSavesBestTimesUnlocksAndMovesOn()
	{
		RaceJobsTests.RaceScenes(1);
		BootToMainMenu();
		StartCupRace();
		float[] times = RaceToResultsKeepingTimes();
		PostRaceManager post = Post;
		int[] order = GameManager.Instance.RacePositions;
		// Points for 1st to 4th place. For each place the loop checks the racer name, that racer's
		// kept time and the "+points" label, and that the standings table holds the same points.
		int[] points = { 15, 12, 10, 7 };
		Assert.Equal("RaceResults", Reactions.State);
		Assert.Equal("YOU ARE 1st!", Text(post.lblRaceSubtitle));
		for (int i = 0; i < points.Length; i++)
		{
			Assert.Equal(GameManager.GetRacerName(order[i]), post.lblRaceTopRacersList[i].text);
			Assert.Equal(GameManager.TimeValueToDisplay(times[i]), post.lblRaceTopTimeList[i].text);
			Assert.Equal("+" + points[i], post.lblRaceTopScoreAddList[i].text);
			Assert.Equal(points[i], Points(order[i]));
		}
		// Only four places score, so the fifth row's racer label must stay hidden.
		Assert.False(post.lblRaceTopRacersList[points.Length].enabled);
		Hands.Click(post.btnRaceNext);
		Assert.Equal("ChampionshipStandings", Reactions.State);
		Assert.Equal("RACE 1 OF 3", Text(post.lblChampionshipCurrentRace));
		Assert.Equal(GameManager.GetRacerName(order[1]), post.lblTopRacersList[1].text);
		Assert.Equal("12", post.lblTopScoreList[1].text);
		// Winning race 1 opens race index 1 but not index 2, and the cup counter moves on to race
		// 2.
		Assert.True(GameManager.Instance.GetRaceUnlocked(1));
		Assert.False(GameManager.Instance.GetRaceUnlocked(2));
		Assert.Equal(2, GameManager.Instance.ChampionshipRace);
		// On this test's empty prefs folder, the first lap time is expected both in the in-memory
		// best lap and in both saved track 1 keys.
		float lap = (float)GameManager.Instance.LapTimes[0];
		Assert.Equal(lap, (float)GameManager.Instance.PlayerInfo.BestLap[0]);
		Assert.Equal(lap, PlayerPrefs.GetFloat("Race1BestLap"));
		Assert.Equal(lap, PlayerPrefs.GetFloat("Race1BestTime"));
		Hands.Click(post.btnChampionshipNext);
		// Next on the standings loads the cup's second race scene, index 1.
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == Scenes.RaceScenes[1], 2f));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void LostRaceGivesNoPointsUnlocksNothingAndOnlyOffersAReplay()
	{
		RaceJobsTests.RaceScenes(1);
		BootToMainMenu();
		StartCupRace();
		// Idling 8 s after Go is what leaves the player 4th, as the next assertion checks.
		RaceToResultsKeepingTimes(8f);
		PostRaceManager post = Post;
		Assert.Equal(4, GameManager.Instance.PlayerPosition);
		Assert.Equal("TRY AGAIN! YOU ARE 4th!", Text(post.lblRaceSubtitle));
		Assert.Equal("PLAY AGAIN", post.btnRaceNext.GetComponentInChildren<UILabel>().text);
		foreach (int racer in GameManager.Instance.RacePositions)
		{
			// Every finisher still shows 0 rather than -1, so each racer has a row but gained
			// nothing.
			Assert.Equal(0, Points(racer));
		}
		Assert.Equal(1, GameManager.Instance.ChampionshipRace);
		Assert.False(GameManager.Instance.GetRaceUnlocked(1));
		Hands.Click(post.btnRaceNext);
		// The one button replays the same race, which reloads scene index 0.
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == Scenes.RaceScenes[0], 2f));
		Assert.Empty(Player.Errors);
	}

	/// <summary>Resumes a saved game at race 3 of cup with racer 1 leading the standings, wins it and goes on to the final screen (or stops at the racer unlock screen when it shows).</summary>
	static PostRaceManager WinLastRaceOf(int cup, int racers, bool unlockScreen = false)
	{
		// Only racer 1 starts with points (30), a lead that lets any podium finish in the last
		// race still end the cup in 1st.
		int[] points = new int[racers];
		points[0] = 30;
		RaceJobsTests.SavedCup(cup, 3, 1, points);
		RaceJobsTests.RaceScenes(1);
		BootToMainMenu();
		Hands.Click("Btn Resume");
		WaitForRaceBuilt();
		// A cup has three races, so race 3 of cup n is scene index n*3-1. For cup 4 that is index
		// 11.
		Assert.Equal(Scenes.RaceScenes[cup * 3 - 1], Application.loadedLevelName);
		RaceToResultsKeepingTimes();
		PostRaceManager post = Post;
		Assert.InRange(GameManager.Instance.PlayerPosition, 1, 3);
		// On a cup's last race, the standings' Next button carries the conclusion event instead of
		// loading another race.
		Assert.Equal("ChampionshipConclusionClick", post.btnChampionshipNext.GetComponent<ButtonBehavior>().Event);
		Hands.Click(post.btnRaceNext);
		Hands.Click(post.btnChampionshipNext);
		if (unlockScreen)
		{
			// Returns before the final-screen checks, because the unlock screen covers it first.
			return post;
		}
		Assert.Equal("FinalResults", Reactions.State);
		Assert.Equal("YOU ARE 1st!", Text(post.lblFinalSubtitle));
		Assert.Equal("SR_ART_Perso_Taffyta", post.lblFinalTrophy.GetComponent<UISprite>().spriteName);
		// Once the cup ends, the race counter resets to 1 and the next cup's first race, index
		// cup*3, is open. For cup 4 that is index 12.
		Assert.Equal(1, GameManager.Instance.ChampionshipRace);
		Assert.True(GameManager.Instance.GetRaceUnlocked(cup * 3));
		Assert.Empty(Player.Errors);
		return post;
	}

	[Fact]
	public void Job22_UnlockedRacersShownOnceThenStraightOn()
	{
		// Cup 1 is played with the racersUnlocked1 pref unset, so the unlock screen appears.
		PostRaceManager post = WinLastRaceOf(1, 4, true);
		UnlockRacerScreenManager screen = Find<UnlockRacerScreenManager>();
		Assert.Equal("RacersUnlocked", Reactions.State);
		Assert.Equal(new[] { "SR_ART_Perso_" + CarInstanceManager.RACER.Adorabeezle, "SR_ART_Perso_" + CarInstanceManager.RACER.Jubileena }, Array.ConvertAll(screen.RacersImage, sprite => sprite.spriteName));
		Assert.False(post.btnFinalNext.active);
		// After 1.1 s the screen is expected to have settled at its final layout.
		Player.RunFor(1.1f);
		Assert.True(screen.transform.position == Vector3.zero);
		Assert.True(screen.RacersImage[0].transform.localPosition == new Vector3(-88, 0, -1) && screen.RacersImage[1].transform.localPosition == new Vector3(88, 0, -1));
		Assert.True(screen.Blocker.transform.localScale == new Vector3(800, 320, 1));
		// This pref records that cup 1's racers were shown; the next test sets it beforehand to
		// skip the screen.
		Assert.Equal(1, PlayerPrefs.GetInt("racersUnlocked1"));
		Hands.Click("Btn UnlockClose");
		Player.Step();
		// A destroyed Unity object converts to false, so this checks that closing destroyed the
		// screen within a frame.
		Assert.False(screen);
		Assert.True(post.btnFinalNext.active);
		Assert.Equal("FinalResults", Reactions.State);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void WinningTheLastRaceOfACupShowsTheFinalScreenAndLoadsTheNextCup()
	{
		// Cup 1's racers were shown before: the standings lead straight to the final screen.
		PlayerPrefs.SetInt("racersUnlocked1", 1);
		PostRaceManager post = WinLastRaceOf(1, 4);
		Assert.Equal(2, GameManager.Instance.ChampionshipID);
		Assert.Equal(2, PlayerPrefs.GetInt("ChampionshipID"));
		// The next cup starts on scene index 3, with a six-row points table in which racer 1 is
		// back at 0.
		post.LoadNextChampionship();
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == Scenes.RaceScenes[3], 2f));
		Assert.Equal(6, GameManager.Instance.ChampionshipPoints.GetLength(0));
		Assert.Equal(0, Points(1));
	}

	[Fact]
	public void WinningTheLastCupWrapsToCupOneAndEndsTheGame()
	{
		// Cup 4 with ten racers: after it the cup ID wraps to 1, both in memory and in prefs.
		PostRaceManager post = WinLastRaceOf(4, 10);
		Assert.Equal(1, GameManager.Instance.ChampionshipID);
		Assert.Equal(1, PlayerPrefs.GetInt("ChampionshipID"));
		Player.RunFor(1f);
		// An external call containing endGame within a second marks the end. The final Next then
		// sends EndGameClick, and the main menu button is hidden.
		Assert.Contains(Player.ExternalCalls, call => call.Contains("endGame"));
		Assert.Equal("EndGameClick", post.btnFinalNext.GetComponent<ButtonBehavior>().Event);
		Assert.False(post.btnFinalMainMenu.active);
	}

	[Fact]
	public void TimeTrialRunsAloneWithoutPickupsThenShowsItsLapsAndKeepsOnlyBeatenRecords()
	{
		// Saved progress on the last cup's final race: a time trial still does not end the game.
		RaceJobsTests.SavedCup(4, 3, 1, 0, 0, 0, 0);
		// Seeds a saved track 1 lap that this run does not beat.
		PlayerPrefs.SetFloat("Race1BestLap", 5f);
		RaceJobsTests.RaceScenes(2);
		BootToMainMenu();
		StartTimeTrial(1);
		// A time trial builds no AI racers and no power-up boxes, and after five frames of racing
		// there is still no power-up HUD.
		Assert.Empty(GameObject.FindGameObjectsWithTag("AI-Racer"));
		Assert.Null(GameObject.Find("PowerUpBox1"));
		CountdownToGo();
		Player.Step(5);
		Assert.Null(GameObject.FindWithTag("HUD-PowerUp"));
		Assert.Equal("SR_Race1", GameObject.Find("spr_Minimap").GetComponent<UISprite>().spriteName);
		RaceToResults();
		PostRaceManager post = Post;
		ArrayList laps = GameManager.Instance.LapTimes;
		Assert.Equal("TimeTrialResults", Reactions.State);
		Assert.Equal(2, laps.Count);
		float first = (float)laps[0], second = (float)laps[1];
		Assert.Equal(GameManager.TimeValueToDisplay(first), post.lblTimeTrialLapTimes[0].text);
		Assert.Equal(GameManager.TimeValueToDisplay(second), post.lblTimeTrialLapTimes[1].text);
		// The record labels show the saved records: the unbeaten 5 s lap and this run's new race record.
		Assert.Equal("0:05", post.lblTTLapRecordTime.text);
		Assert.Equal(GameManager.TimeValueToDisplay(first + second), post.lblTTRaceRecordTime.text);
		Assert.Equal(5f, (float)GameManager.Instance.PlayerInfo.BestLap[0]);
		// Compared to three decimal places because the saved value is a float sum of the two laps.
		Assert.Equal(first + second, PlayerPrefs.GetFloat("Race1BestTime"), 3);
		Assert.Empty(Player.Errors);
		// Reloads track 1 (scene index 0) in the forward direction. Even with saved progress at
		// the last cup's final race, no endGame call follows.
		post.LoadTimeTrial();
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == Scenes.RaceScenes[0], 2f));
		Assert.False(GameManager.Instance.ReverseTrack);
		Player.RunFor(1f);
		Assert.DoesNotContain(Player.ExternalCalls, call => call.Contains("endGame"));
	}

	[Fact]
	public void ScoreManagerFillsTheRaceLabelsAndLabelScoreDisplayCountsUpToItsValue()
	{
		BootToMainMenu();
		// The score screen and its labels are built at runtime and wired to the manager by hand
		// before DisplayRaceResults fills them.
		GameObject screen = Scenes.Node("Score");
		ScoreManager score = ScoreManager.Instance;
		score.lblCheer = Scenes.Label("Cheer", screen).gameObject;
		score.lblChampionshipName = Scenes.Label("Cup", screen).gameObject;
		score.lblRaceName = Scenes.Label("Race", screen).gameObject;
		score.lblLaps = Scenes.Label("Laps", screen).gameObject;
		score.lblLapTimes = Scenes.Label("LapTimes", screen).gameObject;
		score.RacerID = 3;
		score.RacerStandings = new[] { 2, 5, 1, 4, 3 };
		score.ChampionshipID = 2;
		score.ChampionshipRace = 3;
		// Lap times in seconds: 65 shows as 01:05 and 59 as 00:59, one line per lap.
		score.LapTimes = new[] { 65, 59 };
		score.DisplayRaceResults();
		Assert.Equal("So close!", Text(score.lblCheer));
		Assert.Equal("Cakeway Grand Prix", Text(score.lblChampionshipName));
		// Race 3 of cup 2 is named Track 6, that is (2-1)*3+3.
		Assert.Equal("Track 6", Text(score.lblRaceName));
		Assert.Equal("Lap 1\nLap 2\n", Text(score.lblLaps));
		Assert.Equal("01:05\n00:59\n", Text(score.lblLapTimes));

		LabelScoreDisplay count = Scenes.Label("Count", screen).gameObject.AddComponent<LabelScoreDisplay>();
		count.ValueToDisplay = 15;
		count.AnimationLength = 1f;
		count.Prefix = "+";
		Scenes.Show(screen);
		Player.Step();
		count.StartAnimation();
		Assert.Equal(string.Empty, Text(count.gameObject));
		Player.RunFor(0.6f);
		// The count rises in step with time: 0.6 s of a 1 s animation toward 15 shows 15*0.6 = 9.
		// After 1.1 s it holds at the final 15.
		Assert.Equal("+9", Text(count.gameObject));
		Player.RunFor(0.5f);
		Assert.Equal("+15", Text(count.gameObject));
		Assert.Empty(Player.Errors);
	}
}
