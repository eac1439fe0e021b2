/*
 * Championship progress and web-page messaging are tested by booting the game and driving it
 * through the World base class's scripted clicks, frame steps and scene registry. Standings are
 * read by flattening GameManager's racer/points table. Outgoing page calls are checked by taking
 * their last argument and decrypting it with the game ID as the key.
 */
using System;
using com.cytera.games.minigameapi.util;
using UnityEngine;
using Xunit;

public class ProgressJobsTests : World
{
	/// <summary>The level loader the menu and post-race scenes hold.</summary>
	static WaitForStreamingLevel Loader()
	{
		return Scenes.Show(Scenes.Node("WaitForStreamingLevel")).AddComponent<WaitForStreamingLevel>();
	}

	/// <summary>
	/// BlockCopy copies the 2-D table in row order, so a table of racer ID and points rows comes
	/// back as {id0, pts0, id1, pts1, ...}; the copy stays fixed when the game later edits its
	/// table.
	/// </summary>
	static int[] Standings(GameManager game)
	{
		int[] rows = new int[game.ChampionshipPoints.Length];
		Buffer.BlockCopy(game.ChampionshipPoints, 0, rows, 0, rows.Length * sizeof(int));
		return rows;
	}

	/// <summary>
	/// Keeps the text after the last comma and strips closing parentheses, so
	/// "startGame(dxdcontent,XYZ=)" gives "XYZ=".
	/// </summary>
	static string Encrypted(string call)
	{
		return call.Substring(call.LastIndexOf(',') + 1).TrimEnd(')');
	}

	static string Payload(string call)
	{
		return StringCrypt.decrypt(Encrypted(call), GameManager.gameID.ToString(), true, true);
	}

	[Fact]
	public void Job12_CupStandingsBuiltSavedRaceScenesLoadedAndResumed()
	{
		PlayerPrefs.SetInt("KingCandyUnlocked", 1);
		BootToMainMenu();
		Hands.Click("Btn Championship");
		RacerSelectionManager racers = Find<RacerSelectionManager>();
		// Ten Next clicks move the selection to the eleventh racer, whose button is
		// SelectButton[10]; the pref is set before boot so that racer is offered.
		for (int i = 0; i < 10; i++)
		{
			Hands.Click(racers.NextButton);
		}
		Hands.Click(racers.SelectButton[10]);
		Hands.Click(Find<ChampionshipSelectionManager>().ButtonRace[0].gameObject);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "01", 5f));
		GameManager game = GameManager.Instance;
		// The secret racer is not one of cup 1's racers: it takes slot 0.
		Assert.Equal(new[] { 11, 0, 2, 0, 3, 0, 4, 0 }, Standings(game));
		Assert.Equal(11, PlayerPrefs.GetInt("RacerID10"));
		Assert.False(game.IsTrackReversed());

		// Race 1 scored as the post-race screen does, then on to race 2, kept when the game is quit.
		game.ChampionshipPoints[0, 1] = 6;
		game.ChampionshipPoints[1, 1] = 10;
		game.ChampionshipPoints[2, 1] = 1;
		game.ChampionshipPoints[3, 1] = 3;
		game.NextRace();
		Assert.Equal(new[] { 2, 1, 4, 3 }, Array.ConvertAll(new[] { 11, 2, 3, 4 }, game.getRacerPosition));
		Assert.Equal(1, PlayerPrefs.GetInt("ChampionshipTrack1"));
		// Restart boots again from saved prefs; racer, cup, race number and points must all come
		// back.
		Restart();
		game = GameManager.Instance;
		Assert.Equal(new[] { 11, 1, 2 }, new[] { game.RacerID, game.ChampionshipID, game.ChampionshipRace });
		Assert.Equal(new[] { 11, 6, 2, 10, 3, 1, 4, 3 }, Standings(game));
		Hands.Click("Btn Resume");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "02", 5f));
		Assert.True(game.IsTrackReversed());

		// Race 2 won: the post-race scene (its level loader) loads race 3; a finished cup is cleared.
		Loader();
		game.NextRace();
		game.LoadNextRace();
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "03", 5f));
		Assert.False(game.IsTrackReversed());
		game.ClearChampionship();
		Assert.Equal(0, game.ChampionshipRace);
		Assert.Equal(0, PlayerPrefs.GetInt("ChampionshipTrack1"));

		// A scene not there yet is loaded on the first frame it can be.
		Loader().StartToLoad("13");
		Player.Step(2);
		Assert.Equal("03", Application.loadedLevelName);
		Player.RegisterScene("13", () => new GameObject("Bonus"));
		Player.Step(2);
		Assert.Equal("13", Application.loadedLevelName);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void Job24_WebPageGetsEncryptedPayloadTwice()
	{
		// First start: the story is shown and the game start is told to the page.
		BootToMainMenu();
		Player.RunFor(1f);
		// Booting sends the same encrypted text twice: once under a function name that is only
		// checked to be a word, and once as startGame(dxdcontent, ...).
		Assert.Equal(2, Player.ExternalCalls.Count);
		Assert.Matches(@"^\w+\(startGame,[A-Za-z0-9+/]+=*\)$", Player.ExternalCalls[0]);
		Assert.Equal("startGame(dxdcontent," + Encrypted(Player.ExternalCalls[0]) + ")", Player.ExternalCalls[1]);
		Assert.Matches(@"^0\|0\|\d+$", Payload(Player.ExternalCalls[0]));

		GameManager game = GameManager.Instance;
		game.ModeID = 1;
		game.ChampionshipID = 2;
		game.ChampionshipRace = 3;
		game.sessionScore = 12;
		// Taken in the same frame as the call, so Time.time in milliseconds, floored, matches the
		// payload's last field.
		string now = Mathf.Floor(Time.time * 1000).ToString();
		game.EndLevelCall();
		Assert.Equal(3, Player.ExternalCalls.Count);
		Assert.Matches(@"^\w+\(endLevel,", Player.ExternalCalls[2]);
		Assert.Equal("6|12|" + now, Payload(Player.ExternalCalls[2]));
		Player.RunFor(0.6f);
		// The dxdcontent copy of endLevel comes only after a wait; 0.6 s is past the half-second
		// gap between page calls.
		Assert.Equal("endLevel(dxdcontent," + Encrypted(Player.ExternalCalls[2]) + ")", Player.ExternalCalls[3]);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void WebMessagesAtMostOneEveryHalfSecondThenTheLastWaiting()
	{
		BootToMainMenu();
		Player.RunFor(1f);
		int sent = Player.ExternalCalls.Count;
		GameManager game = GameManager.Instance;
		string now = Mathf.Floor(Time.time * 1000).ToString();
		// Three calls in one frame: startLevel goes out at once, and of the two queued behind it
		// only the last (the promo code) is sent, between 0.44 s and 0.54 s later; endLevel is
		// dropped.
		game.StartLevelCall();
		game.EndLevelCall();
		game.PromoCodeCall("kingcandy");
		Assert.Equal(sent + 1, Player.ExternalCalls.Count);
		Assert.Matches(@"^\w+\(startLevel,", Player.ExternalCalls[sent]);
		Player.RunFor(0.44f);
		Assert.Equal(sent + 1, Player.ExternalCalls.Count);
		Player.RunFor(0.1f);
		Assert.Equal(sent + 2, Player.ExternalCalls.Count);
		Assert.StartsWith("submitGameEvent(dxdcontent,", Player.ExternalCalls[sent + 1]);
		Assert.Equal("kingcandy|" + now, Payload(Player.ExternalCalls[sent + 1]));
		Player.RunFor(1f);
		Assert.Equal(sent + 2, Player.ExternalCalls.Count);
	}

	[Fact]
	public void StandingsSortByPointsTiesToEarlierSlotAndRacerIdsFromKartNames()
	{
		BootToMainMenu();
		GameManager game = GameManager.Instance;
		// Racer 3 leads with 9; racers 2 and 4 tie on 5, and the earlier row (racer 2) ranks
		// ahead; racer 1 is last; racer 7 is not in the table and gets -1.
		game.ChampionshipPoints = new int[,] { { 2, 5 }, { 3, 9 }, { 4, 5 }, { 1, 0 } };
		game.SortedChampionship = null;
		Assert.Equal(new[] { 4, 2, 1, 3, -1 }, Array.ConvertAll(new[] { 1, 2, 3, 4, 7 }, game.getRacerPosition));
		// With every racer on zero, row order alone decides: racers 3, 1, 4 and 2 take places 1 to
		// 4.
		game.ChampionshipPoints = new int[,] { { 3, 0 }, { 1, 0 }, { 4, 0 }, { 2, 0 } };
		game.SortedChampionship = null;
		Assert.Equal(new[] { 2, 4, 1, 3 }, Array.ConvertAll(new[] { 1, 2, 3, 4 }, game.getRacerPosition));

		// An -AI suffix makes no difference to the ID, and an unknown name gives 0.
		Assert.Equal(1, CarInstanceManager.GetRacerIDByName("Taffyta"));
		Assert.Equal(11, CarInstanceManager.GetRacerIDByName("KingCandy-AI"));
		Assert.Equal(0, CarInstanceManager.GetRacerIDByName("Nobody"));
	}
}
