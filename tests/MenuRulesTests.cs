/*
 * Checks edge rules of the menus: repeated, wrong and in-game promo codes, how PromoCodeManager
 * stores and re-applies codes, and what loads when the data files are altered or absent. The data
 * tests point Language.webURL at a folder under Prefs and restore it in finally, so later tests
 * read the real data again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuRulesTests : World
{
	/// <summary>Types a code into the main menu's promo screen, submits it and returns the answer shown.</summary>
	static string Submit(MainMenu menu, string code)
	{
		menu.promocodeInput.text = code;
		menu.OnSubmitPromocode();
		return menu.promocodeAnswer.text;
	}

	/// <summary>The events the menu FSM gets while the game runs for seconds.</summary>
	static string[] EventsDuring(float seconds)
	{
		// Only the events logged after this count are returned.
		int before = Menu.Fsm.EventLog.Count;
		Player.RunFor(seconds);
		return Menu.Fsm.EventLog.Skip(before).ToArray();
	}

	[Fact]
	public void PromoCodesAlreadyUsedInvalidInGameAndRegisteredCodesReapplied()
	{
		BootToMainMenu();
		MainMenu menu = Find<MainMenu>();
		Submit(menu, "King Candy");
		// The first use succeeds and closes the screen within 3.1 s.
		Assert.Contains("GoodPromoCode", EventsDuring(3.1f));
		// A second use shows the already-used answer on the wrong background, and the okay button
		// reads try again.
		Assert.Equal(Language.Get(Language.LanguageText.Promocode_AlreadyInUse), Submit(menu, "King Candy"));
		Assert.Equal(menu.wrongBkgName, menu.answerSprite.spriteName);
		Assert.Equal(Language.Get(Language.LanguageText.tryAgain), menu.ButtonOkLabel.text);
		Assert.True(menu.ButtonOkayPromocode.active);
		// Already used still closes the screen, after the shorter delay.
		Assert.Contains("GoodPromoCode", EventsDuring(2.1f));
		// An unknown code sends BadPromoCode within 2.1 s instead of GoodPromoCode, and the unlock
		// stays in place.
		Assert.Equal(Language.Get(Language.LanguageText.Promocode_Wrong), Submit(menu, "Candy King"));
		Assert.Equal(menu.wrongBkgName, menu.answerSprite.spriteName);
		string[] events = EventsDuring(2.1f);
		Assert.Contains("BadPromoCode", events);
		Assert.DoesNotContain("GoodPromoCode", events);
		Assert.True(GameManager.Instance.KingCandyUnlocked);

		MenuInGameManager inGame = MenuInGameManager.Instance;
		// The in-game menu rejects this code with the same wrong-code screen as the main menu.
		inGame.promocodeInput.text = "sweet";
		inGame.OnSubmitPromocode();
		Assert.Equal(Language.Get(Language.LanguageText.Promocode_Wrong), inGame.promocodeAnswer.text);
		Assert.Equal(inGame.wrongBkgName, inGame.answerSprite.spriteName);
		Assert.Equal(Language.Get(Language.LanguageText.tryAgain), inGame.ButtonOkLabel.text);
		// Calls the clear-up directly instead of waiting for it; it sends BadPromoCode to the
		// in-game FSM and empties both texts.
		inGame.SendMessage("RemoveTextFromAnswer");
		Assert.Equal("BadPromoCode", inGame.fsm.Fsm.EventLog.Last());
		Assert.Equal(string.Empty, inGame.promocodeAnswer.text + inGame.promocodeInput.text);

		const string cart = "dfnsdljfnsdlf4546546sbnd5fs6d5f4sd6f", powerUp = "dfnsdljfnsdlf4696546sdsd5fs6d5f4sd6f";
		PromoCodeManager codes = new GameObject("PromoCodes").AddComponent<PromoCodeManager>();
		// One step lets the new manager initialise before it is queried.
		Player.Step();
		Assert.True(codes.FindPromoCode(powerUp));
		// The secret-racer code is handled only by the menus; this manager does not know it.
		Assert.False(codes.FindPromoCode("King Candy"));
		Assert.True(codes.FindPromoCode(cart));
		// A repeated code is accepted again but saved only once; codes are saved in first-use
		// order, joined by "_".
		Assert.True(codes.FindPromoCode(powerUp));
		Assert.Equal(powerUp + "_" + cart, PlayerPrefs.GetString("SugarRush_PromoCode"));
		// The next Init re-applies the saved codes it knows, in order, and saves them again.
		PlayerPrefs.SetString("SugarRush_PromoCode", cart + "_unknown_" + powerUp);
		new GameObject("PromoCodes").AddComponent<PromoCodeManager>();
		Player.Step();
		// The unknown entry is dropped from the saved codes.
		Assert.Equal(cart + "_" + powerUp, PlayerPrefs.GetString("SugarRush_PromoCode"));
	}

	[Fact]
	public void AMissingTextOrAKeyNameThatIsNoKeyCodeLeavesTheRestLoaded()
	{
		// A copy of the data under Prefs that the test edits before booting.
		string url = Language.webURL, data = Path.Combine(Prefs, "data") + "/";
		try
		{
			Directory.CreateDirectory(data + "strings");
			// Renaming the txtLap id leaves that text missing from the file.
			File.WriteAllText(data + Language.stringsURL, File.ReadAllText(url + Language.stringsURL).Replace("\"txtLap\"", "\"gone\""));
			// Replaces a key name with one that is not a KeyCode.
			File.WriteAllText(data + Language.settingsURL, File.ReadAllText(url + Language.settingsURL).Replace("<key>Space</key>", "<key>Spacebar</key>"));
			// The preset Space must survive the bad key name, while pauseKey still loads P from
			// the file.
			GameManager.powerUpKey = KeyCode.Space;
			GameManager.pauseKey = KeyCode.None;
			Language.webURL = data;
			BootToMainMenu();
			// A missing id reads as an empty string, and the other texts still load.
			Assert.Equal(string.Empty, Language.Get(Language.LanguageText.txtLap));
			Assert.Equal("GRAND PRIX", GameObject.Find("Btn Championship").GetComponentInChildren<UILabel>().text);
			Assert.Equal(new[] { KeyCode.Space, KeyCode.P }, new[] { GameManager.powerUpKey, GameManager.pauseKey });
		}
		finally
		{
			Language.webURL = url;
		}
	}

	[Fact]
	public void MissingDataFilesLeaveTextsEmptyAndEnglishFallbacksShow()
	{
		string url = Language.webURL;
		try
		{
			// Points the data at a folder that does not exist.
			Language.webURL = Path.Combine(Prefs, "missing") + "/";
			BootToMainMenu();
			Assert.Equal(string.Empty, Language.Get(Language.LanguageText.txtLap) + Language.Get(Language.StoryText.STORY_INTRO1));
			// The localized atlas stays empty when no graphics are found.
			Assert.Empty(Scenes.LocAtlas.spriteList);
			// Without strings, the label keeps its text from the scene.
			Assert.Equal("Btn Championship", GameObject.Find("Btn Championship").GetComponentInChildren<UILabel>().text);
			StoryIntroManager story = Find<StoryIntroManager>();
			// The story still finishes typing and shows Next, using the built-in English text.
			Assert.True(Player.RunUntil(() => story.buttonNext.gameObject.active, 5f));
			Assert.Equal("Welcome to the Grand Prix!", story.story.text);
			MainMenu menu = Find<MainMenu>();
			// Each promo answer and button label falls back to a built-in English string.
			Assert.Equal("King Candy unlocked", Submit(menu, "King Candy"));
			Assert.Equal("OK", menu.ButtonOkLabel.text);
			Assert.Equal("Code already activated!", Submit(menu, "King Candy"));
			Assert.Equal("RETRY", menu.ButtonOkLabel.text);
			Assert.Equal("Invalid Code!", Submit(menu, "Candy King"));
			MenuInGameManager.Instance.promocodeInput.text = "Candy King";
			MenuInGameManager.Instance.OnSubmitPromocode();
			Assert.Equal("RETRY", MenuInGameManager.Instance.ButtonOkLabel.text);
			StartTimeTrial(1);
			CountdownToGo();
			// The race HUD also falls back to its English lap text.
			Assert.Equal("Lap 1/3", GameObject.Find("Driver_lap").GetComponent<UILabel>().text);
		}
		finally
		{
			Language.webURL = url;
		}
	}
}
