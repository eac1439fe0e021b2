/*
 * Downloads UI textures from a base URL at startup, packs them into UI atlases, then moves on to
 * the main menu. OnLevelWasLoaded picks the base URL by platform, builds one path array per
 * screen, joins them into texNames and starts the texture coroutines. The preloader atlas is
 * filled first and the splash screen shown; every other texture then goes into locAtlas. Each
 * finished atlas or sound load adds one to currentAtlasLoaded. Update waits for that count, for
 * language data and for the main-menu level before spawning the in-game menu and loading the menu
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreloaderManager : MonoBehaviour
{
	public GameObject menuInGamePrefab;
	public int menuLength = 8;
	public int avatarLenght = 11;
	public int positionLenght = 10;
	public int postGameNamesLenght = 10;
	public int howtoplayNamesLenght = 6;
	public int preloaderNamesLenght = 2;
	public int pauseNamesLenght = 1;
	public int optionNamesLenght = 2;
	public int dualAtlasNamesLength = 5;
	/// <summary>
	/// Set once the main-menu transition is scheduled, so Update does not spawn the menu prefab or
	/// queue LoadMainMenu again on later frames.
	/// </summary>
	private bool isInvoking;
	public GameObject splashScreen;
	private string[] dualAtlasNames;
	private string[] menuTextNames;
	private string[] hudTextNames;
	private string[] postGameNames;
	private string[] characterNames;
	private string[] howToPlayNames;
	private string[] preloaderNames;
	private string[] pauseNames;
	private string[] optionNames;
	private string[] texNames;
	public GameObject powerBombSoundPrefab;
	public GameObject powerMissileSoundPrefab;
	public GameObject powerSlipperySoundPrefab;
	public GameObject powerStickySoundPrefab;
	public GameObject powerBoostSoundPrefab;
	public AudioClip powerBombSound;
	public AudioClip powerMissileSound;
	public AudioClip powerSlipperySound;
	public AudioClip powerStickySound;
	public AudioClip powerBoostSound;
	/// <summary>
	/// Shared completion counter: LoadTextures and LoadSounds each add one when they finish,
	/// whether or not their downloads succeeded, and Update compares it to nbrSoundsToLoad +
	/// nbrAtlasToLoad.
	/// </summary>
	private int currentAtlasLoaded;
	public int nbrSoundsToLoad;
	/// <summary>
	/// The default of 2 matches the two atlas passes started by LoadTextures(): preloaderAtlas,
	/// then locAtlas.
	/// </summary>
	public int nbrAtlasToLoad = 2;
	/// <summary>
	/// Base URL put in front of every relative path below, so a download requests link +
	/// "graphics/logos/Logo.png"; it is set in OnLevelWasLoaded before any download starts.
	/// </summary>
	private string link;
	public UIAtlas locAtlas;
	public UIAtlas preloaderAtlas;
	/// <summary>
	/// Only a prefix: OnLevelWasLoaded appends a 1-based number and fileExt, so the first avatar
	/// becomes "graphics/avatars/AvatarName_1.png".
	/// </summary>
	public string avatarTextName = "graphics/avatars/AvatarName_";
	public string positionTextName = "graphics/positions/Position_";
	public string readyTextName = "graphics/counters/Ready.png";
	public string setTextName = "graphics/counters/Set.png";
	public string goTextName = "graphics/counters/Go.png";
	public string wrongWayName = "graphics/counters/Wrongway.png";
	public string splashscreenName = "graphics/logos/Splashscreen.png";
	public string titleStoryName = "graphics/titles/SR_TXT_Story.png";
	public string AdorabeezleTitleName = "graphics/titles/SR_TITLE_Adorabeezle.png";
	public string CandleheadTitleName = "graphics/titles/SR_TITLE_Candlehead.png";
	public string CrumbelinaTitleName = "graphics/titles/SR_TITLE_Crumbelina.png";
	public string JubileenaTitleName = "graphics/titles/SR_TITLE_Jubileena.png";
	public string MintyTitleName = "graphics/titles/SR_TITLE_Minty.png";
	public string RancisTitleName = "graphics/titles/SR_TITLE_Rancis.png";
	public string RumpleTitleName = "graphics/titles/SR_TITLE_Rumple.png";
	public string SnowannaTitleName = "graphics/titles/SR_TITLE_Snowanna.png";
	public string SwizzleTitleName = "graphics/titles/SR_TITLE_Swizzle.png";
	public string TaffytaTitleName = "graphics/titles/SR_TITLE_Taffyta.png";
	public string KingCandyTitleName = "graphics/titles/SR_TITLE_KingCandy.png";
	public string wreckItLogo = "graphics/logos/LOGO_Wreckit.png";
	public string logoName = "graphics/logos/Logo.png";
	public string ChampionshipSelectTitleName = "graphics/titles/SR_TITLE_ChampionshipSelect.png";
	public string ChewYourKartTitleName = "graphics/titles/SR_TITLE_ChewYourKart.png";
	public string ChewYourRaceTrackTitleName = "graphics/titles/SR_TITLE_ChewYourRaceTrack.png";
	public string championshipModeTitleName = "graphics/titles/TXT_ChampionshipMode.png";
	public string insertCoinTextName = "graphics/titles/InsertCoinANIM0001.png";
	public string fileExt = ".png";
	public string SugarRushTitleName = "graphics/titles/SR_TITLE_SugarRush.png";
	public string SweetRideTitleName = "graphics/titles/SR_TITLE_SweetRide.png";
	public string IceCreamTitleName = "graphics/titles/SR_TITLE_IceCream.png";
	public string TwistedLicoriceTitleName = "graphics/titles/SR_TITLE_TwistedLicorice.png";
	public string optionPanelName = "graphics/titles/SR_TITLE_Options.png";
	public string enterCodeName = "graphics/titles/SR_TITLE_EnterCode.png";
	public string pausePanelName = "graphics/titles/SR_TITLE_Pause.png";
	public string finalResultsName = "graphics/titles/SR_TITLE_FinalResults.png";
	public string championshipCPName = "graphics/titles/SR_TITLE_ChampionshipCurrentStanding.png";
	public string sweetRideGPName = "graphics/titles/SR_TITLE_SweetRideGrandPrix.png";
	public string timeTrialResultName = "graphics/titles/SR_TITLE_TimeTrialRaceResult.png";
	public string twistedLicoriceGPName = "graphics/titles/SR_TITLE_TwistedLicoriceGrandPrix.png";
	public string sugarRushGPName = "graphics/titles/SR_TITLE_SugarRushGrandPrix.png";
	public string congratsTitleName = "graphics/titles/SR_TXT_Congratulations.png";
	public string youWonTitleName = "graphics/titles/SR_TXT_YonWon.png";
	public string unlockTitleName = "graphics/titles/SR_TITLE_Congrats.png";
	public string iceCreamGPTitleName = "graphics/titles/SR_TITLE_IceCreamGrandPrix.png";
	public string howToPlayTitleName = "graphics/titles/SR_TITLE_HowToPlay.png";
	public string spaceKeyName = "graphics/inputs/SR_ART_Key_Space.png";
	public string upKeyName = "graphics/inputs/SR_ART_Key_Up.png";
	public string downKeyName = "graphics/inputs/SR_ART_Key_Down.png";
	public string leftKeyName = "graphics/inputs/SR_ART_Key_Left.png";
	public string rightKeyName = "graphics/inputs/SR_ART_Key_Right.png";
	public string loadingTitleName = "graphics/titles/SR_TITLE_Loading.png";
	public string powerBombVO = "voiceovers/POWER_pickup_Bomb.wav";
	public string powerMissileVO = "voiceovers/POWER_pickup_Missile.wav";
	public string powerSlipperyVO = "voiceovers/POWER_pickup_Slippery.wav";
	public string powerStickyVO = "voiceovers/POWER_pickup_Sticky.wav";
	public string powerBoostVO = "voiceovers/POWER_pickup_Boost.wav";

	private void OnLevelWasLoaded()
	{
		// Editor and desktop standalone builds read from Language.editorUrl; every other platform
		// reads from Language.webURL.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			link = Language.editorUrl;
		}
		else
		{
			link = Language.webURL;
		}
		// Each array is sized from its public length field but filled with a fixed number of
		// entries, so each length field must be at least the count written here, e.g.
		// postGameNamesLenght at least 10.
		pauseNames = new string[pauseNamesLenght];
		pauseNames[0] = pausePanelName;
		optionNames = new string[optionNamesLenght];
		optionNames[0] = optionPanelName;
		optionNames[1] = enterCodeName;
		preloaderNames = new string[preloaderNamesLenght];
		preloaderNames[0] = splashscreenName;
		preloaderNames[1] = titleStoryName;
		menuTextNames = new string[menuLength];
		menuTextNames[0] = wreckItLogo;
		menuTextNames[1] = logoName;
		menuTextNames[2] = ChampionshipSelectTitleName;
		menuTextNames[3] = ChewYourKartTitleName;
		menuTextNames[4] = ChewYourRaceTrackTitleName;
		menuTextNames[5] = championshipModeTitleName;
		menuTextNames[6] = insertCoinTextName;
		menuTextNames[7] = titleStoryName;
		// One slot past avatarLenght holds the unlock title, so the default of 11 gives 12
		// entries, indices 0 to 11.
		characterNames = new string[avatarLenght + 1];
		characterNames[0] = AdorabeezleTitleName;
		characterNames[1] = CandleheadTitleName;
		characterNames[2] = CrumbelinaTitleName;
		characterNames[3] = JubileenaTitleName;
		characterNames[4] = MintyTitleName;
		characterNames[5] = RancisTitleName;
		characterNames[6] = RumpleTitleName;
		characterNames[7] = SnowannaTitleName;
		characterNames[8] = SwizzleTitleName;
		characterNames[9] = TaffytaTitleName;
		characterNames[10] = KingCandyTitleName;
		characterNames[11] = unlockTitleName;
		hudTextNames = new string[avatarLenght + positionLenght + 4];
		// Avatar files are numbered from 1: i = 0 gives AvatarName_1.png and i = 10 gives
		// AvatarName_11.png; position files follow the same scheme after them.
		for (int i = 0; i < avatarLenght; i++)
		{
			hudTextNames[i] = avatarTextName + (i + 1) + fileExt;
		}
		for (int j = 0; j < positionLenght; j++)
		{
			hudTextNames[avatarLenght + j] = positionTextName + (j + 1) + fileExt;
		}
		// The four counter images come after the avatar and position blocks; with the defaults
		// they land at indices 21 to 24 of the 25 HUD entries.
		hudTextNames[avatarLenght + positionLenght] = readyTextName;
		hudTextNames[avatarLenght + positionLenght + 1] = setTextName;
		hudTextNames[avatarLenght + positionLenght + 2] = goTextName;
		hudTextNames[avatarLenght + positionLenght + 3] = wrongWayName;
		postGameNames = new string[postGameNamesLenght];
		postGameNames[0] = finalResultsName;
		postGameNames[1] = championshipCPName;
		postGameNames[2] = sweetRideGPName;
		postGameNames[3] = timeTrialResultName;
		postGameNames[4] = twistedLicoriceGPName;
		postGameNames[5] = sugarRushGPName;
		postGameNames[6] = loadingTitleName;
		postGameNames[7] = congratsTitleName;
		postGameNames[8] = youWonTitleName;
		postGameNames[9] = iceCreamGPTitleName;
		howToPlayNames = new string[howtoplayNamesLenght];
		howToPlayNames[0] = howToPlayTitleName;
		howToPlayNames[1] = spaceKeyName;
		howToPlayNames[2] = upKeyName;
		howToPlayNames[3] = downKeyName;
		howToPlayNames[4] = leftKeyName;
		howToPlayNames[5] = rightKeyName;
		dualAtlasNames = new string[dualAtlasNamesLength];
		dualAtlasNames[0] = loadingTitleName;
		dualAtlasNames[1] = SugarRushTitleName;
		dualAtlasNames[2] = SweetRideTitleName;
		dualAtlasNames[3] = IceCreamTitleName;
		dualAtlasNames[4] = TwistedLicoriceTitleName;
		// The size is the sum of the section lengths; with the defaults, 1 + 2 + 8 + 12 + 25 + 10
		// + 6 + 5 = 69 slots.
		texNames = new string[pauseNamesLenght + optionNamesLenght + menuLength + avatarLenght + 1 + avatarLenght + positionLenght + 4 + postGameNamesLenght + howtoplayNamesLenght + dualAtlasNamesLength];
		// start and end walk through texNames one section at a time, and each loop copies its
		// source array into [start, end) using index - start. With the defaults: pause 0, options
		// 1-2, menu 3-10, characters 11-22, HUD 23-47, post-game 48-57, how-to-play 58-63, dual
		// atlas 64-68.
		int start = 0;
		int end = pauseNamesLenght;
		for (int k = 0; k < pauseNamesLenght; k++)
		{
			texNames[k] = pauseNames[k];
		}
		start = end;
		end += optionNamesLenght;
		for (int l = start; l < end; l++)
		{
			texNames[l] = optionNames[l - start];
		}
		start = end;
		end += menuLength;
		for (int m = start; m < end; m++)
		{
			texNames[m] = menuTextNames[m - start];
		}
		start = end;
		end += avatarLenght + 1;
		for (int n = start; n < end; n++)
		{
			texNames[n] = characterNames[n - start];
		}
		start = end;
		end += avatarLenght + positionLenght + 4;
		for (int hudIndex = start; hudIndex < end; hudIndex++)
		{
			texNames[hudIndex] = hudTextNames[hudIndex - start];
		}
		start = end;
		end += postGameNamesLenght;
		for (int postGameIndex = start; postGameIndex < end; postGameIndex++)
		{
			texNames[postGameIndex] = postGameNames[postGameIndex - start];
		}
		start = end;
		end += howtoplayNamesLenght;
		for (int howToPlayIndex = start; howToPlayIndex < end; howToPlayIndex++)
		{
			texNames[howToPlayIndex] = howToPlayNames[howToPlayIndex - start];
		}
		start = end;
		end += dualAtlasNamesLength;
		for (int dualAtlasIndex = start; dualAtlasIndex < end; dualAtlasIndex++)
		{
			texNames[dualAtlasIndex] = dualAtlasNames[dualAtlasIndex - start];
		}
		// StartCoroutine runs LoadTextures up to its first yield, so the first preloader download
		// has already been requested; the splash is hidden now and shown again once the preloader
		// atlas is built.
		StartCoroutine(LoadTextures());
		splashScreen.active = false;
	}

	private void Update()
	{
		// All four conditions must hold in the same frame: localization ready, no transition
		// pending, every counted load finished, and the main-menu level loadable from the stream.
		if (Language.isReady && !isInvoking && currentAtlasLoaded == nbrSoundsToLoad + nbrAtlasToLoad && Application.CanStreamedLevelBeLoaded("01-MainMenu_styled"))
		{
			isInvoking = true;
			Object.Instantiate(menuInGamePrefab);
			// The prefab is spawned at once, while the scene switch waits two seconds; isInvoking
			// keeps this branch from running again in the meantime.
			Invoke("LoadMainMenu", 2f);
		}
	}

	private void LoadMainMenu()
	{
		// The HUD is hidden before the menu scene replaces this one.
		GameManager.Instance.HudIsVisible(false);
		Application.LoadLevel("01-MainMenu_styled");
	}

	/// <summary>
	/// The preloader atlas completes first so the splash screen can be shown before the larger
	/// texNames batch; each of the two atlases adds to currentAtlasLoaded toward nbrAtlasToLoad.
	/// </summary>
	private IEnumerator LoadTextures()
	{
		yield return StartCoroutine(LoadTextures(preloaderNames, preloaderAtlas));
		splashScreen.active = true;
		// Started without yield, so this coroutine ends here while locAtlas keeps loading in its
		// own coroutine.
		StartCoroutine(LoadTextures(texNames, locAtlas));
	}

	/// <summary>
	/// Downloads one clip from link + name into the given object's AudioSource. On success that
	/// object's TimedObjectDestructor timeOut becomes the clip length in seconds; on any failure
	/// the clip falls back to defaultSound. It adds one to currentAtlasLoaded either way, which is
	/// how sounds count toward nbrSoundsToLoad.
	/// </summary>
	private IEnumerator LoadSounds(GameObject prefab, string name, AudioClip defaultSound)
	{
		WWW www = null;
		bool error = false;
		try
		{
			www = new WWW(link + name);
		}
		catch (System.Exception e)
		{
			error = true;
			Debug.LogWarning("FAILED TO LOAD AUDIO : " + link + name + " --- ERROR: " + e);
		}
		if (!error)
		{
			yield return www;
			if (www.error == null)
			{
				prefab.audio.clip = www.GetAudioClip(false, false);
				prefab.GetComponent<TimedObjectDestructor>().timeOut = prefab.audio.clip.length;
			}
			else
			{
				Debug.LogWarning("FAILED TO LOAD AUDIO : " + link + name);
				prefab.audio.clip = defaultSound;
			}
		}
		else
		{
			Debug.LogWarning("FAILED TO LOAD AUDIO : " + link + name);
			prefab.audio.clip = defaultSound;
		}
		currentAtlasLoaded++;
	}

	/// <summary>
	/// Requests each path in order and waits for each download before starting the next. Failed
	/// downloads are logged and skipped, so the atlas receives only the textures that arrived. An
	/// empty path ends the list early. otherTexture entries are appended only when AddOtherTexture
	/// is true. The atlas is updated only when at least one texture exists, but currentAtlasLoaded
	/// goes up regardless, so even a complete failure lets Update proceed.
	/// </summary>
	private IEnumerator LoadTextures(string[] names, UIAtlas atlas, bool AddOtherTexture = false, List<Texture> otherTexture = null)
	{
		List<Texture> textures = new List<Texture>();
		WWW www = null;
		int lastIndex = 0;
		bool error = false;
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i] == string.Empty)
			{
				lastIndex = i;
				break;
			}
			try
			{
				www = new WWW(link + names[i]);
			}
			catch (System.Exception e)
			{
				error = true;
				Debug.LogWarning("FAILED TO LOAD TEXTURE : " + link + names[i] + " --- ERROR: " + e);
			}
			if (!error)
			{
				yield return www;
				if (www.error == null)
				{
					Texture texture = www.texture;
					// Names the texture after its file name without folder or extension:
					// "graphics/titles/SR_TITLE_Pause.png" becomes "SR_TITLE_Pause". The length
					// runs from just after the last '/' to just before the last '.', so each path
					// needs a '.' after its last '/' for Substring to succeed.
					int lastIndexOfSlash = names[i].LastIndexOf('/');
					texture.name = names[i].Substring(lastIndexOfSlash + 1, names[i].LastIndexOf('.') - 1 - lastIndexOfSlash);
					textures.Add(texture);
				}
				else
				{
					Debug.LogWarning("FAILED TO LOAD TEXTURE : " + link + names[i] + " --- ERROR: " + www.error);
				}
			}
		}
		if (AddOtherTexture && otherTexture != null)
		{
			textures.AddRange(otherTexture);
		}
		if (textures.Count > 0)
		{
			AtlasUpdater.AddOrUpdate(atlas, textures, 1, true, true);
		}
		currentAtlasLoaded++;
	}
}
