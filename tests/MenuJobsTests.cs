/*
 * Drives the game through boot, the main menu, saving, the secret-racer code, options and the
 * story intro, and checks the results through public state, PlayerPrefs, recorded external calls
 * and the menu FSM's event log. Every test runs the game forward in simulated time with
 * Player.Step, RunFor or RunUntil, so timing assertions are measured on Time.time. Most tests
 * start through BootToMainMenu. Restart gives a second start that reads whatever the first start
 * saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class MenuJobsTests : World
{
	/// <summary>
	/// True if the menu FSM logged the event at any point so far in the test, so it cannot show
	/// when the event was sent.
	/// </summary>
	protected static bool Sent(string fsmEvent)
	{
		return Menu.Fsm.EventLog.Contains(fsmEvent);
	}

	[Fact]
	public void BootLoadsArtAndInGameMenuThenMainMenu()
	{
		// Boots from the boot scene instead of BootToMainMenu, so the loading steps before the
		// menu can be timed.
		Player.Start(Scenes.Boot);
		// The in-game menu must exist within 30 s; its creation time is the reference for the main
		// menu's delay below.
		Assert.True(Player.RunUntil(() => GameManager.Instance.InGameMenu != null, 30f));
		float menuMade = Time.time;
		Assert.True(Language.isReady);
		// The preloader atlas must hold exactly these two sprites; both sides are sorted
		// ordinally, so the order they were loaded in does not matter.
		Assert.Equal(new[] { "SR_TXT_Story", "Splashscreen" }, Scenes.PreloaderAtlas.spriteList.Select(sprite => sprite.name).OrderBy(name => name, StringComparer.Ordinal));
		// Every PNG under the data folder's graphics tree except Splashscreen must end up in the
		// localized atlas, with nothing left out and nothing extra.
		string[] art = Directory.GetFiles(Language.webURL + "graphics", "*.png", SearchOption.AllDirectories).Select(Path.GetFileNameWithoutExtension).Where(name => name != "Splashscreen").OrderBy(name => name, StringComparer.Ordinal).ToArray();
		Assert.Equal(art, Scenes.LocAtlas.spriteList.Select(sprite => sprite.name).OrderBy(name => name, StringComparer.Ordinal));
		Assert.Equal(1, Scenes.LocAtlas.GetSprite("Go").width);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == Scenes.MainMenuScene, 5f));
		// The main menu must load about two seconds (1.9 to 2.1 s) after the in-game menu appears.
		Assert.InRange(Time.time - menuMade, 1.9f, 2.1f);
		GameObject inGameMenu = GameManager.Instance.InGameMenu;
		Assert.Equal("MenuInGameRoot", inGameMenu.name);
		// The in-game menu root sits under the object that holds MenuInGameManager.
		Assert.NotNull(inGameMenu.transform.parent.GetComponent<MenuInGameManager>());
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TextsAndKeysComeFromTheDataFiles()
	{
		// Keys and the promo flag are cleared first, so the checks below pass only if loading the
		// settings file set them.
		GameManager.powerUpKey = GameManager.stopCamFlyingKey = GameManager.pauseKey = GameManager.alternativePauseKey = KeyCode.None;
		GameManager.alternativeMousePowerUpKey = -1;
		GameManager.showPromoCodeButton = false;
		BootToMainMenu();
		XmlDocument strings = new XmlDocument();
		strings.Load(Language.webURL + Language.stringsURL);
		// Each UI text id must match its node in the UI group of the strings file. An id with no
		// node makes SelectSingleNode return null, and the test throws.
		foreach (Language.LanguageText id in Enum.GetValues(typeof(Language.LanguageText)))
		{
			Assert.Equal(strings.SelectSingleNode("//group[@id='UI']/string[@id='" + id + "']/text").InnerText, Language.Get(id));
		}
		Assert.Equal(strings.SelectSingleNode("//string[@id='STORY_INTRO1']/text").InnerText, Language.Get(Language.StoryText.STORY_INTRO1));
		Assert.Equal(new[] { KeyCode.Space, KeyCode.DownArrow, KeyCode.P, KeyCode.Escape }, new[] { GameManager.powerUpKey, GameManager.stopCamFlyingKey, GameManager.pauseKey, GameManager.alternativePauseKey });
		Assert.Equal(0, GameManager.alternativeMousePowerUpKey);
		Assert.True(GameManager.showPromoCodeButton);
		Assert.NotNull(GameObject.Find("Btn Promocode"));
		// The championship button's label comes from the strings file, not from the scene.
		Assert.Equal("GRAND PRIX", GameObject.Find("Btn Championship").GetComponentInChildren<UILabel>().text);
	}

	[Fact]
	public void FirstStartSavesFreshDataAndLaterStartResumesIt()
	{
		BootToMainMenu();
		GameManager game = GameManager.Instance;
		// A first start writes a fresh save with FirstPlay, ChampionshipID and ChampionshipRace
		// all set to 1.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerPrefs.GetInt("FirstPlay"), PlayerPrefs.GetInt("ChampionshipID"), PlayerPrefs.GetInt("ChampionshipRace") });
		// Reads the keys RacerID10 to RacerID13, which hold the default racer line-up 0, 2, 3, 4.
		Assert.Equal(new[] { 0, 2, 3, 4 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("RacerID1" + i)));
		Assert.Equal(599.999f, PlayerPrefs.GetFloat("Race5BestLap"));
		// With no race unlocked, GetLastRaceUnlocked returns -1.
		Assert.Equal(-1, game.GetLastRaceUnlocked());
		// Progress made through the game's own calls: racer 9 in cup 2 (not one of its racers: slot 0), race 2, points, best times, races won, the secret racer.
		game.RacerID = 9;
		game.SetupNewChampionship(2);
		game.ChampionshipRace = 2;
		// ChampionshipPoints is indexed [slot, column], and column 1 holds the points.
		game.ChampionshipPoints[0, 1] = 10;
		game.ChampionshipPoints[1, 1] = 7;
		game.PlayerInfo.BestLap[4] = 41.5f;
		game.PlayerInfo.BestRace[4] = 130.25f;
		game.SaveChampionship();
		for (int race = 0; race < 3; race++)
		{
			game.SetRaceUnlocked(race, true);
		}
		string message;
		bool close;
		Assert.True(game.EnterCode("King Candy", out message, out close));

		// Restart rebuilds GameManager, which must resume everything from PlayerPrefs.
		Restart();
		game = GameManager.Instance;
		Assert.Equal(new[] { 9, 2, 2 }, new[] { game.RacerID, game.ChampionshipID, game.ChampionshipRace });
		// Flattens the first three rows in row-major order, so i = 3 reads [1,1] = 7. Row 0 holds
		// racer 9 with 10 points, and row 1 holds racer 2 with 7 points.
		Assert.Equal(new[] { 9, 10, 2, 7, 3, 0 }, Enumerable.Range(0, 6).Select(i => game.ChampionshipPoints[i / 2, i % 2]));
		Assert.Equal(6, game.ChampionshipPoints.GetLength(0));
		Assert.Equal(new[] { 41.5f, 130.25f, 599.999f }, new[] { (float)game.PlayerInfo.BestLap[4], (float)game.PlayerInfo.BestRace[4], (float)game.PlayerInfo.BestLap[0] });
		// Races 0 to 2 were unlocked, so the last one unlocked is 2.
		Assert.Equal(2, game.GetLastRaceUnlocked());
		Assert.True(game.KingCandyUnlocked);
	}

	[Fact]
	public void MainMenuSetsFlagsPlaysIntroMarksStoryAndLoadsTracks()
	{
		BootToMainMenu();
		// Gives the menu FSM time to copy its flags from GameManager before they are read.
		Player.RunFor(0.2f);
		// On a first start, only RaceFirstTime is set.
		Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { FsmInt("ResumeChampionship"), FsmInt("FirstPlay"), FsmInt("RaceFirstTime"), FsmInt("LoadRacerFirst") });
		AudioSource music = SoundManager.Instance.audio;
		Assert.True(music.isPlaying);
		Assert.Same(SoundManager.Instance.menuIntro, music.clip);
		Assert.Equal(1, PlayerPrefs.GetInt("StoryFirstTime"));
		Assert.True(GameManager.Instance.storyShowed);
		// External calls are recorded by the test player rather than executed.
		Assert.Contains(Player.ExternalCalls, call => call.StartsWith("cyteraGamesSendMessage(startGame,"));
		Assert.Contains(Player.ExternalCalls, call => call.StartsWith("startGame(dxdcontent,"));
		// Back to the menu in the same session with a cup under way, a race won and the racer screen asked for.
		GameManager.Instance.PlayerInfo.championshipRace = 2;
		GameManager.Instance.SetRaceUnlocked(0, true);
		GameManager.Instance.ActivateReturnChooseRacer();
		Player.Start(Scenes.MainMenuScene);
		// With a cup in progress, a race unlocked and the racer screen requested, the flags flip.
		Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { FsmInt("ResumeChampionship"), FsmInt("FirstPlay"), FsmInt("RaceFirstTime"), FsmInt("LoadRacerFirst") });
		// The request to return to the racer screen is used up once the menu has read it.
		Assert.False(GameManager.Instance.ReturnToChooseRacer);
		// Tracks 1 to 12 load scenes "01" to "12". ReverseTrack is set when track % 3 == 2, that
		// is for tracks 2, 5, 8 and 11.
		for (int track = 1; track <= 12; track++)
		{
			GameManager.Instance.TrackID = track;
			Find<MainMenu>().LoadLevel();
			Assert.Equal(track % 3 == 2, GameManager.Instance.ReverseTrack);
			// The track scene is in place only after one more step.
			Player.Step();
			Assert.Equal(track.ToString("00"), Application.loadedLevelName);
			// Returns to the main menu before the next track is tried.
			Player.Start(Scenes.MainMenuScene);
		}
	}

	[Fact]
	public void SecretRacerCodeUnlocksItOnceFromTheMainMenu()
	{
		BootToMainMenu();
		Player.RunFor(1f);
		MainMenu menu = Find<MainMenu>();
		// Mixed case is accepted, so the code is matched regardless of case.
		menu.promocodeInput.text = "king CANDY";
		menu.OnSubmitPromocode();
		Assert.True(GameManager.Instance.KingCandyUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("KingCandyUnlocked"));
		Assert.Equal(Language.Get(Language.LanguageText.Promocode_KingCandy), menu.promocodeAnswer.text);
		Assert.True(menu.answerSprite.enabled);
		Assert.Equal(menu.goodBkgName, menu.answerSprite.spriteName);
		// The okay button is hidden while a good answer is showing.
		Assert.False(menu.ButtonOkayPromocode.active);
		Assert.Equal(Language.Get(Language.LanguageText.buttonOk), menu.ButtonOkLabel.text);
		// No GoodPromoCode after 2.9 s, but it is sent by 3.1 s, so a good answer closes after
		// about three seconds.
		Player.RunFor(2.9f);
		Assert.False(Sent("GoodPromoCode"));
		// The external notifications go out before the screen closes.
		Assert.Contains(Player.ExternalCalls, call => call.StartsWith("cyteraGamesSendMessage(kingcandy,"));
		Assert.Contains(Player.ExternalCalls, call => call.StartsWith("submitGameEvent(dxdcontent,"));
		Player.RunFor(0.2f);
		Assert.True(Sent("GoodPromoCode"));
		// Both strings are concatenated, so an empty result means the answer and the input were
		// both cleared.
		Assert.Equal(string.Empty, menu.promocodeAnswer.text + menu.promocodeInput.text);
		Assert.False(menu.answerSprite.enabled);
		Assert.True(menu.ButtonOkayPromocode.active && menu.ButtonCancelPromocode.active);
	}

	[Fact]
	public void OptionsFollowClicksAreSavedAndResetToLastApplied()
	{
		BootToMainMenu();
		MenuOptions options = Find<MenuOptions>();
		OptionPanel panel = Find<OptionPanel>();
		// A camera named UICamera with a partial viewport; going fullscreen must reset its rect to
		// the whole screen.
		Camera camera = new GameObject("UICamera").AddComponent<Camera>();
		camera.rect = new Rect(0.2f, 0.1f, 0.5f, 0.5f);
		// The first quality box selects quality level 0 and leaves only that box checked.
		Hands.Click(options.QualityCheckBox[0].gameObject);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(new[] { true, false, false }, options.QualityCheckBox.Select(box => box.isChecked));
		// Fullscreen flips the current mode and saves the new value as the string "True" or
		// "False".
		bool windowed = !Screen.fullScreen;
		options.Fullscreen();
		Assert.Equal(windowed, Screen.fullScreen);
		Assert.Equal(windowed.ToString(), PlayerPrefs.GetString("fullscreen"));
		options.FullscreenToggle(true);
		Assert.True(Screen.fullScreen);
		// Going fullscreen sets a 750x500 resolution in the test player.
		Assert.Equal(new[] { 750, 500 }, new[] { Screen.width, Screen.height });
		Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
		Player.Step();
		Assert.Equal(options.fullscreenCheckedSprite, options.buttonFullscreenOn.transform.FindChild("Background").GetComponent<UISprite>().spriteName);
		Assert.Equal(Language.Get(Language.LanguageText.buttonOn), options.buttonFullscreenOn.GetComponentInChildren<UILabel>().text);
		// The mouse is held down so that the OnMouseOver messages on the volume sprites below act
		// as drag input.
		Player.MouseDown(0);
		Player.Step();
		// Volume is index / 4 over five sprites: sprite 2 gives 0.5, sprite 4 gives 1 and sprite 0
		// gives 0. The sprites below the index show as filled.
		panel.musicSprites[2].SendMessage("OnMouseOver");
		panel.sfxSprites[4].SendMessage("OnMouseOver");
		Assert.Equal(new[] { 0.5f, 0.5f, 1f }, new[] { SoundManager.Instance.GetMusicVolume(), SoundManager.Instance.audio.volume, SoundManager.Instance.GetSFXVolume() });
		Assert.Equal("SR_MusicFill SR_MusicFill SR_MusicFill_Empty SR_MusicFill_Empty SR_MusicFill_Empty", string.Join(" ", panel.musicSprites.Select(sprite => sprite.spriteName)));
		// Changes are saved at once as strings, before applyValue is called.
		Assert.Equal(new[] { "0", "0.5", "1", "True" }, new[] { "quality", "music", "sfx", "fullscreen" }.Select(PlayerPrefs.GetString));
		// Records the current values as the last applied set; the changes after this are undone by
		// resetValue.
		options.applyValue();
		Hands.Click(options.QualityCheckBox[2].gameObject);
		options.FullscreenToggle(false);
		panel.musicSprites[0].SendMessage("OnMouseOver");
		Assert.Equal(new[] { 4f, 0f }, new[] { QualitySettings.GetQualityLevel(), SoundManager.Instance.GetMusicVolume() });
		// resetValue restores quality, fullscreen and both volumes to the applied set, and
		// PlayerPrefs keep the applied values.
		options.resetValue();
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(new[] { true, false, false }, options.QualityCheckBox.Select(box => box.isChecked));
		Assert.True(Screen.fullScreen);
		Assert.Equal(new[] { 0.5f, 1f }, new[] { SoundManager.Instance.GetMusicVolume(), SoundManager.Instance.GetSFXVolume() });
		Assert.Equal(new[] { "0", "0.5", "1", "True" }, new[] { "quality", "music", "sfx", "fullscreen" }.Select(PlayerPrefs.GetString));
		Player.MouseUp(0);
		// After a restart the saved values are read back: quality 0 and all SFX sprites filled at
		// volume 1.
		Restart();
		Assert.Equal(new[] { true, false, false }, Find<MenuOptions>().QualityCheckBox.Select(box => box.isChecked));
		Assert.All(Find<OptionPanel>().sfxSprites, sprite => Assert.Equal("SR_MusicFill", sprite.spriteName));
	}

	[Fact]
	public void StoryTypesOutThenNextRetargetsAndLaterShowingsSkipOnClick()
	{
		BootToMainMenu();
		StoryIntroManager story = Find<StoryIntroManager>();
		UILabel label = story.story;
		string text = Language.Get(Language.StoryText.STORY_INTRO1);
		// Part of the first story text is already typed by the time the menu is reached.
		int typed = label.text.Length;
		Assert.True(typed > 0 && text.StartsWith(label.text));
		// Three steps type one more character.
		Player.Step(3);
		Assert.Equal(text.Substring(0, typed + 1), label.text);
		// The very first showing cannot be skipped.
		Player.MouseDown(0);
		Player.Step();
		Player.MouseUp(0);
		Player.Step();
		// The click neither completes the text nor stops typing, which goes on by one or two
		// characters.
		Assert.InRange(label.text.Length, typed + 1, typed + 2);
		Assert.False(story.buttonNext.gameObject.active);
		// Next appears only once the whole text has been typed, within 20 s.
		Assert.True(Player.RunUntil(() => story.buttonNext.gameObject.active, 20f));
		Assert.Equal(text, label.text);
		Player.Step();
		// Clicking Next hides it and starts typing the next text; three steps later only its first
		// letter shows.
		Hands.Click(story.buttonNext.gameObject);
		Assert.False(story.buttonNext.gameObject.active);
		Assert.Equal("MainMenuClick", story.buttonNext.Event);
		Player.Step(3);
		Assert.Equal("T", label.text);

		// On a later start the intro is animated again, but a click shows the whole text at once
		// and Next appears one step later.
		Restart();
		story = Find<StoryIntroManager>();
		Assert.True(story.messageToShow.animated);
		Player.MouseDown(0);
		Player.Step();
		Player.MouseUp(0);
		Assert.Equal(text, story.story.text);
		Player.Step();
		Assert.True(story.buttonNext.gameObject.active);
	}
}
