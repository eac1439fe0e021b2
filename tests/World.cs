using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with its own prefs folder and the example's scenes, and
/// walks the player's path with the example's hands and FSM reactions.
/// </summary>
public abstract class World : IDisposable
{
	protected readonly string Prefs;

	protected World()
	{
		Prefs = Path.Combine(Path.GetTempPath(), "kart-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Prefs);
		NewStart();
		UnityEngine.Random.seed = 1;
	}

	/// <summary>A new start of the game on this test's prefs folder: the engine world and the game's static state start over.</summary>
	void NewStart()
	{
		Player.Reset();
		GameManager.canSendMessage = true;
		GameManager.otherArg1 = null;
		Language.isReady = false;
		typeof(Language).GetField("readyCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		Reactions.State = string.Empty;
		Player.PrefsFolder = Prefs;
		Scenes.RegisterAll();
	}

	/// <summary>Quits and starts the game again on the same saved progress, up to the main menu.</summary>
	protected void Restart()
	{
		NewStart();
		BootToMainMenu();
	}

	public void Dispose()
	{
		Player.Reset();
		Directory.Delete(Prefs, true);
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	protected static PlayMakerFSM Menu { get { return GameObject.Find("MenuController").GetComponent<PlayMakerFSM>(); } }

	protected static int FsmInt(string name) { return Scenes.FsmIntVariable(Menu, name).Value; }

	/// <summary>Boot scene to main menu; the preloader loads the menu once texts and art are in.</summary>
	protected static void BootToMainMenu()
	{
		Player.Start(Scenes.Boot);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == Scenes.MainMenuScene, 30f));
		Player.RunFor(0.5f);
	}

	/// <summary>From the main menu: championship, the first open racer, then the current cup's race button; the race scene loads.</summary>
	protected static void StartCupRace()
	{
		Hands.Click("Btn Championship");
		RacerSelectionManager racers = Find<RacerSelectionManager>();
		Hands.Click(Array.Find(racers.SelectButton, button => button.active));
		Player.RunFor(0.4f);
		ChampionshipSelectionManager cups = Find<ChampionshipSelectionManager>();
		Hands.Click(cups.ButtonRace[GameManager.Instance.ChampionshipID - 1].gameObject);
		WaitForRaceBuilt();
	}

	/// <summary>From the main menu: time trial, the first open racer, then track button n.</summary>
	protected static void StartTimeTrial(int track)
	{
		Hands.Click("Btn TimeTrial");
		RacerSelectionManager racers = Find<RacerSelectionManager>();
		Hands.Click(Array.Find(racers.SelectButton, button => button.active));
		Hands.Click("Btn Track" + track);
		WaitForRaceBuilt();
	}

	protected static void WaitForRaceBuilt()
	{
		Assert.True(Player.RunUntil(() => GameObject.FindWithTag("PlayerCar") != null && GameObject.Find("__RaceTrackManager") != null, 30f));
		Player.Step(2);
	}

	/// <summary>Ends the camera fly-over and runs the countdown to Go and a moment past it.</summary>
	protected static void CountdownToGo()
	{
		Hands.Tap(GameManager.stopCamFlyingKey);
		Assert.True(Player.RunUntil(() => GameManager.Instance.RaceActive, 10f));
	}

	/// <summary>Drives the player's kart toward its next gate until done() or the time runs out.</summary>
	protected static bool DriveUntil(Func<bool> done, float seconds)
	{
		float end = Time.time + seconds;
		while (!done() && Time.time < end)
		{
			GameObject kart = GameObject.FindWithTag("PlayerCar");
			if (kart != null && kart.GetComponent<NewDriving>() != null)
			{
				Hands.DriveTowardNextGate(kart);
			}
			else
			{
				Hands.LetGo();
				Player.Step();
			}
		}
		Hands.LetGo();
		return done();
	}

	/// <summary>Races to the post-race scene.</summary>
	protected static void RaceToResults()
	{
		Assert.True(DriveUntil(() => Application.loadedLevelName == Scenes.PostRaceScene, 300f));
		Assert.True(Player.RunUntil(() => Reactions.State.EndsWith("Results"), 10f));
	}
}
