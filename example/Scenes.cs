using System;
using System.Collections.Generic;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// The scenes a Unity project would hold, built in code: only the objects the game's scripts look
/// up, with the names, tags, components and fields they expect. Objects are built inactive and
/// shown once their fields are set, so Awake/OnEnable see a filled object as in a loaded scene.
/// </summary>
public static class Scenes
{
	public const string Boot = "00-Preloader";
	public const string MainMenuScene = "01-MainMenu_styled";
	public const string PostRaceScene = "02-PostRaceMenu";
	public static readonly string[] RaceScenes = { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12" };
	public static readonly string[] FsmInts = { "ModeID", "ChampionshipID", "TrackID", "RacerID", "ResumeChampionship", "FirstPlay", "RaceFirstTime", "LoadRacerFirst", "RaceID", "ChampionID" };
	/// <summary>Gate centres of the small closed track: the start line first, then round the loop.</summary>
	public static readonly Vector3[] TrackGates = { new Vector3(0, 1, 0), new Vector3(0, 1, 160), new Vector3(120, 1, 320), new Vector3(240, 1, 160), new Vector3(240, 1, 0), new Vector3(120, 1, -160) };
	public const string AIPathName = "Path-Adora";

	public static UIAtlas LocAtlas;
	public static UIAtlas PreloaderAtlas;

	/// <summary>Registers the boot scene, the main menu, the twelve race scenes and the post-race scene.</summary>
	public static void RegisterAll()
	{
		Player.RegisterScene(Boot, BuildBoot);
		Player.RegisterScene(MainMenuScene, BuildMainMenu);
		foreach (string race in RaceScenes)
		{
			Player.RegisterScene(race, BuildRace);
		}
		Player.RegisterScene(PostRaceScene, BuildPostRace);
	}

	#region pieces

	/// <summary>A new inactive object (shown later with Show), placed under parent if given.</summary>
	public static GameObject Node(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>Activates the object and its children: Awake, OnEnable and later Start run on them.</summary>
	public static GameObject Show(GameObject go)
	{
		go.SetActiveRecursively(true);
		return go;
	}

	/// <summary>Marks a built object as a prefab (out of the scene, kept across loads) and returns it.</summary>
	public static GameObject Prefab(GameObject go)
	{
		Player.MakePrefab(go);
		go.SetActiveRecursively(true);
		return go;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Node(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static T Sprite<T>(string name, GameObject parent, string spriteName = "") where T : UISprite
	{
		T sprite = Node(name, parent).AddComponent<T>();
		sprite.atlas = LocAtlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		return Sprite<UISprite>(name, parent, spriteName);
	}

	/// <summary>A clickable button: a box collider, a ButtonBehavior sending fsmEvent (none when null), a sprite and a label (localized when key is given).</summary>
	public static GameObject Button(string name, GameObject parent, string fsmEvent, Language.LanguageText? key = null)
	{
		GameObject button = Node(name, parent);
		button.AddComponent<BoxCollider>();
		if (fsmEvent != null)
		{
			button.AddComponent<ButtonBehavior>().Event = fsmEvent;
		}
		Sprite<UISlicedSprite>("Background", button, "BUTTON_BASE");
		UILabel label = Label("Label", button, name);
		if (key.HasValue)
		{
			label.gameObject.AddComponent<NGuiButtonLabelLocalize>().LocalizationKey = key.Value;
		}
		return button;
	}

	/// <summary>
	/// Gives every empty public widget field of a screen script an object of its own under parent,
	/// named after the field: labels, sprites, arrays of ten of them (under a row object),
	/// buttons (fields named btn*/Button*/Btn*) and plain widgets (an object with a label and a sprite).
	/// </summary>
	public static void Widgets(Component screen, GameObject parent, bool buttonsTellMenuController = true)
	{
		foreach (FieldInfo field in screen.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(screen) != null && !(field.GetValue(screen) is Array array && array.Length == 0))
			{
				continue;
			}
			string name = field.Name;
			Type type = field.FieldType;
			if (type == typeof(UILabel))
			{
				field.SetValue(screen, Label(name, parent));
			}
			else if (type == typeof(UISprite))
			{
				field.SetValue(screen, Sprite(name, parent));
			}
			else if (type == typeof(UILabel[]) || type == typeof(UISprite[]))
			{
				GameObject row = Node(name, parent);
				Array items = Array.CreateInstance(type.GetElementType(), 10);
				for (int i = 0; i < items.Length; i++)
				{
					items.SetValue(type == typeof(UILabel[]) ? (object)Label(name + "_" + i, row) : Sprite(name + "_" + i, row), i);
				}
				field.SetValue(screen, items);
			}
			else if (type == typeof(BoxCollider))
			{
				field.SetValue(screen, Button(name, parent, name + "Click").GetComponent<BoxCollider>());
			}
			else if (type == typeof(GameObject) && (name.StartsWith("btn") || name.StartsWith("Btn") || name.StartsWith("Button")))
			{
				GameObject button = Button(name, parent, buttonsTellMenuController ? name + "Click" : null);
				button.transform.FindChild("Label").gameObject.AddComponent<NGuiButtonLabelLocalize>().LocalizationKey = Language.LanguageText.Menu_Next;
				field.SetValue(screen, button);
			}
			else if (type == typeof(GameObject) && !name.EndsWith("Prefab"))
			{
				GameObject widget = Node(name, parent);
				widget.AddComponent<UILabel>();
				widget.AddComponent<UISprite>().atlas = LocAtlas;
				field.SetValue(screen, widget);
			}
		}
	}

	/// <summary>The menu FSM object "MenuController" with the int variables the scripts read and write.</summary>
	public static PlayMakerFSM MenuController()
	{
		PlayMakerFSM fsm = Node("MenuController").AddComponent<PlayMakerFSM>();
		List<FsmInt> ints = new List<FsmInt>();
		foreach (string name in FsmInts)
		{
			ints.Add(new FsmInt(name));
		}
		fsm.FsmVariables.IntVariables = ints.ToArray();
		fsm.FsmVariables.StringVariables = new FsmString[] { new FsmString("RaceToLoad") };
		return fsm;
	}

	public static FsmInt FsmIntVariable(PlayMakerFSM fsm, string name)
	{
		foreach (FsmInt variable in fsm.FsmVariables.IntVariables)
		{
			if (variable.Name == name)
			{
				return variable;
			}
		}
		return null;
	}

	/// <summary>A sound prefab (an AudioSource); a one-shot effect also removes itself after a second.</summary>
	public static GameObject SoundPrefab(string name, bool oneShot)
	{
		GameObject go = Node(name);
		go.AddComponent<AudioSource>();
		if (oneShot)
		{
			go.AddComponent<TimedObjectDestructor>().timeOut = 1f;
		}
		return Prefab(go);
	}

	/// <summary>A prefab with a renderer (effects, models, dots) and optionally a trigger box.</summary>
	public static GameObject ModelPrefab(string name, bool trigger = false)
	{
		GameObject go = Node(name);
		go.AddComponent<MeshRenderer>();
		if (trigger)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(2, 2, 2);
			box.isTrigger = true;
		}
		return go;
	}

	#endregion

	#region boot

	/// <summary>
	/// Boot scene: the atlases, the race HUD, the game manager, the sound manager (all kept across
	/// loads), an idle race creator (GameManager.Start looks it up) and the preloader.
	/// </summary>
	public static void BuildBoot()
	{
		GameObject atlases = Node("Atlases");
		atlases.AddComponent<DontDestroyMe>();
		LocAtlas = Node("LocAtlas", atlases).AddComponent<UIAtlas>();
		PreloaderAtlas = Node("PreloaderAtlas", atlases).AddComponent<UIAtlas>();
		Show(atlases);
		GameObject hud = Show(RaceHud());
		Show(GameManagerObject());
		RaceHudMode(hud);
		Show(SoundManagerObject());
		Show(Node("__RaceCreatorManager")).AddComponent<RaceCreator>();
		GameObject preloader = Node("Preloader");
		PreloaderManager preloaderManager = preloader.AddComponent<PreloaderManager>();
		preloaderManager.splashScreen = Node("SplashScreen", preloader);
		preloaderManager.locAtlas = LocAtlas;
		preloaderManager.preloaderAtlas = PreloaderAtlas;
		preloaderManager.nbrSoundsToLoad = 0;
		preloaderManager.menuInGamePrefab = MenuInGamePrefab();
		Show(preloader);
	}

	/// <summary>"RaceHUD" (kept) with CheckRaceMode and its "UI" child holding the labels and sprites GameManager, ReadySetGo, StuckCar and the power-up HUD use.</summary>
	public static GameObject RaceHud()
	{
		GameObject hud = Node("RaceHUD");
		hud.AddComponent<DontDestroyMe>();
		GameObject ui = Node("UI", hud);
		Label("Driver_time", ui);
		Sprite("Driver_position", ui);
		Label("Driver_lap", ui);
		Sprite("Driver_name", ui);
		Sprite("Driver_picture", ui);
		Sprite("spr_ReadySetGo", ui, "Ready");
		Sprite("spr_WrongWay", ui, "Wrongway");
		GameObject powerUp = Node("PowerUp", ui);
		powerUp.tag = "HUD-PowerUp";
		powerUp.AddComponent<HUDPowerUP>().m_PowerUpsName = new List<string> { "HUD_Missile", "HUD_Boost", "HUD_Sticky", "HUD_Slippery", "HUD_Bomb", "HUD_Empty" };
		Sprite("spr_PowerUp", powerUp, "HUD_Empty").gameObject.tag = "PowerUps";
		Sprite("spr_Minimap", ui);
		Sprite("spr_RaceTitle", ui).gameObject.AddComponent<AnimateColorMaterial>();
		return hud;
	}

	/// <summary>Adds CheckRaceMode to the shown HUD (its OnEnable reads the game manager, so it comes after it).</summary>
	public static CheckRaceMode RaceHudMode(GameObject hud)
	{
		hud.active = false;
		CheckRaceMode mode = hud.AddComponent<CheckRaceMode>();
		mode.powerup = hud.transform.FindChild("UI").FindChild("PowerUp").gameObject;
		mode.Minimap = hud.transform.FindChild("UI").FindChild("spr_Minimap").GetComponent<UISprite>();
		mode.RaceTitle = hud.transform.FindChild("UI").FindChild("spr_RaceTitle").GetComponent<AnimateColorMaterial>();
		mode.trackOneName = "SR_TITLE_SweetRide";
		mode.trackTwoName = "SR_TITLE_TwistedLicorice";
		mode.trackThreeName = "SR_TITLE_IceCream";
		mode.trackFourName = "SR_TITLE_SugarRush";
		hud.active = true;
		return mode;
	}

	/// <summary>"__gameManager" (kept): GameManager with its HUD labels, the four cups' racers and track-manager prefabs, and the FSM variable names.</summary>
	public static GameObject GameManagerObject()
	{
		GameObject go = Node("__gameManager");
		go.AddComponent<DontDestroyMe>();
		GameManager manager = go.AddComponent<GameManager>();
		manager.RaceTimeLabel = GameObject.Find("Driver_time");
		manager.PlayerPositionLabel = GameObject.Find("Driver_position");
		manager.PlayerLap = GameObject.Find("Driver_lap");
		manager.PlayerName = GameObject.Find("Driver_name");
		manager.PlayerAvatar = GameObject.Find("Driver_picture");
		manager.ModeIDGlobalName = "ModeID";
		manager.ChampionshipIDGlobalName = "ChampionshipID";
		manager.TrackIDGlobalName = "TrackID";
		manager.RacerIDGlobalName = "RacerID";
		GameObject loader = Node("WaitForStreamingLevel");
		loader.AddComponent<WaitForStreamingLevel>();
		manager.WaitForStreamingLevelPrefab = Prefab(loader);
		int[][] cupRacers = { new[] { 1, 2, 3, 4 }, new[] { 1, 2, 3, 4, 5, 6 }, new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } };
		manager.championshipRacer = new GameManager.ChampionshipRacer[4];
		manager.Championship = new GameObject[4];
		for (int cup = 0; cup < 4; cup++)
		{
			manager.championshipRacer[cup] = new GameManager.ChampionshipRacer();
			manager.championshipRacer[cup].RacerToUse = cupRacers[cup];
			GameObject trackManager = Node("ChampionshipTrackManager" + (cup + 1));
			trackManager.AddComponent<DontDestroyMe>();
			ChampionshipTrackManager tracks = trackManager.AddComponent<ChampionshipTrackManager>();
			tracks.Scenes = new[] { RaceScenes[cup * 3], RaceScenes[cup * 3 + 1], RaceScenes[cup * 3 + 2] };
			tracks.ReverseFlag = new[] { false, true, false };
			tracks.UseOA = new[] { false, false, false };
			tracks.PlayerPrefsName = "ChampionshipTrack" + (cup + 1);
			manager.Championship[cup] = Prefab(trackManager);
		}
		return go;
	}

	/// <summary>"SoundManager" (kept) with its music source and the sound prefabs it plays.</summary>
	public static GameObject SoundManagerObject()
	{
		GameObject go = Node("SoundManager");
		go.AddComponent<DontDestroyMe>();
		go.AddComponent<AudioSource>();
		SoundManager sound = go.AddComponent<SoundManager>();
		foreach (FieldInfo field in typeof(SoundManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(GameObject))
			{
				// The countdown, choosing and loop sounds are kept and replayed; the effects are spawned per play.
				field.SetValue(sound, SoundPrefab(field.Name, field.Name.StartsWith("power") || field.Name.StartsWith("hit") || field.Name.StartsWith("skidsStart")));
			}
		}
		sound.menuIntro = AudioClip.Create("MenuIntro", 44100 * 60, 2, 44100, false, false);
		sound.endGame = AudioClip.Create("EndGame", 44100 * 30, 2, 44100, false, false);
		sound.inGameMusic = new AudioClip[4];
		for (int i = 0; i < 4; i++)
		{
			sound.inGameMusic[i] = AudioClip.Create("InGameMusic" + (i + 1), 44100 * 90, 2, 44100, false, false);
		}
		sound.SoundMotor = AudioClip.Create("Motor", 44100, 1, 44100, false, false);
		return go;
	}

	/// <summary>The in-game menu prefab the preloader instantiates: MenuInGameManager (kept) with its "MenuInGameRoot".</summary>
	public static GameObject MenuInGamePrefab()
	{
		GameObject go = Node("MenuInGame");
		go.AddComponent<DontDestroyMe>();
		MenuInGameManager menu = go.AddComponent<MenuInGameManager>();
		GameObject root = Node("MenuInGameRoot", go);
		menu.fsm = go.AddComponent<PlayMakerFSM>();
		Widgets(menu, root, false);
		return Prefab(go);
	}

	#endregion

	#region main menu

	/// <summary>
	/// Main menu: MenuController (FSM), MainMenu with its buttons, the racer carousel (11 racers),
	/// the cup carousel (4 cups of 3 races), the time-trial track pages, the race description
	/// label and a level loader.
	/// </summary>
	public static void BuildMainMenu()
	{
		PlayMakerFSM fsm = MenuController();
		Show(fsm.gameObject);
		Show(Node("WaitForStreamingLevel")).AddComponent<WaitForStreamingLevel>();
		GameObject menuRoot = Node("MainMenu");
		MainMenu mainMenu = menuRoot.AddComponent<MainMenu>();
		mainMenu.BtnChampionship = Button("Btn Championship", menuRoot, "ChampionshipClick", Language.LanguageText.Menu_Championship).GetComponent<BoxCollider>();
		mainMenu.BtnTimeTrial = Button("Btn TimeTrial", menuRoot, "TimeTrialClick", Language.LanguageText.Menu_TimeTrial).GetComponent<BoxCollider>();
		mainMenu.BtnOptions = Button("Btn Options", menuRoot, "OptionsClick", Language.LanguageText.Menu_Options).GetComponent<BoxCollider>();
		mainMenu.BtnHelp = Button("Btn Help", menuRoot, "HelpClick", Language.LanguageText.Menu_Help).GetComponent<BoxCollider>();
		mainMenu.BtnPlay = Button("Btn Play", menuRoot, "PlayClick", Language.LanguageText.buttonMainMenuPlay).GetComponent<BoxCollider>();
		Button("Btn Resume", menuRoot, "ResumeChampionshipClick", Language.LanguageText.buttonResume);
		mainMenu.promoCodeButton = Button("Btn Promocode", menuRoot, "PromocodeClick");
		mainMenu.BtnPromocode = mainMenu.promoCodeButton.GetComponent<BoxCollider>();
		Widgets(mainMenu, menuRoot);
		PrepareRaceVariables describe = Label("lbl_RaceDescription", menuRoot).gameObject.AddComponent<PrepareRaceVariables>();
		describe.ModeIDGlobalName = "ModeID";
		describe.ChampionshipIDGlobalName = "ChampionshipID";
		describe.TrackIDGlobalName = "TrackID";
		describe.RacerIDGlobalName = "RacerID";
		RacerSelection(menuRoot);
		ChampionshipSelection(menuRoot);
		TrackSelection(menuRoot);
		Options(menuRoot);
		StoryIntroManager story = Story(menuRoot);
		Reactions.MainMenu(fsm);
		Show(menuRoot);
		story.buttonNext.gameObject.SetActiveRecursively(false);
	}

	/// <summary>"03-RacerSelect": RacerSelectionManager, 11 racer panels (RacerID 1..11) each with a select button, and the two arrows.</summary>
	public static RacerSelectionManager RacerSelection(GameObject parent)
	{
		GameObject root = Node("03-RacerSelect", parent);
		RacerSelectionManager manager = root.AddComponent<RacerSelectionManager>();
		int count = (int)CarInstanceManager.RACER.MAX - 1;
		manager.RacerInformationPanels = new UIPanel[count];
		manager.SelectButton = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			GameObject panel = Node("Racer" + (i + 1), root);
			manager.RacerInformationPanels[i] = panel.AddComponent<UIPanel>();
			RacerInformationPanel information = panel.AddComponent<RacerInformationPanel>();
			information.RacerID = i + 1;
			Sprite("spr_portrait", panel, "SR_ART_Perso_" + (CarInstanceManager.RACER)(i + 1));
			information.spriteLock = Sprite("spr_lock", panel, "SR_ICON_Lock");
			information.spriteLock.enabled = false;
			GameObject select = Node("Btn Select", panel);
			select.AddComponent<BoxCollider>();
			select.AddComponent<RacerSelectionConfirmation>().GlobalVariableName = "RacerID";
			manager.SelectButton[i] = select;
		}
		manager.PreviousButton = Node("Btn Previous", root);
		manager.NextButton = Node("Btn Next", root);
		foreach (GameObject arrow in new[] { manager.PreviousButton, manager.NextButton })
		{
			arrow.AddComponent<BoxCollider>();
			RacerSelectionButton button = arrow.AddComponent<RacerSelectionButton>();
			button.SelectionManager = manager;
			button.Direction = arrow == manager.NextButton ? 1 : -1;
			Sprite<UISlicedSprite>("Background", arrow, "SR_BTN_Next");
		}
		return manager;
	}

	/// <summary>"04-ChampionshipSelect": ChampionshipSelectionManager, 4 cup panels (3 race buttons, best-lap labels, lock), a race button per cup and the two ChampionshipSelectionButton arrows.</summary>
	public static ChampionshipSelectionManager ChampionshipSelection(GameObject parent)
	{
		GameObject root = Node("04-ChampionshipSelect", parent);
		ChampionshipSelectionManager manager = root.AddComponent<ChampionshipSelectionManager>();
		manager.ChampionshipInformationPanels = new UIPanel[4];
		manager.ButtonRace = new ChampionshipSelectionConfirmation[4];
		manager.BackButton = Button("Btn Back", root, "ReturnRacerClick", Language.LanguageText.buttonBack).GetComponent<ButtonBehavior>();
		manager.NextButton = Button("Btn Next", root, null);
		manager.PreviousButton = Button("Btn Previous", root, null);
		foreach (GameObject arrow in new[] { manager.PreviousButton, manager.NextButton })
		{
			ChampionshipSelectionButton button = arrow.AddComponent<ChampionshipSelectionButton>();
			button.SelectionManager = manager;
			button.Direction = arrow == manager.NextButton ? 1 : -1;
		}
		for (int cup = 0; cup < 4; cup++)
		{
			GameObject panel = Node("Championship" + (cup + 1), root);
			manager.ChampionshipInformationPanels[cup] = panel.AddComponent<UIPanel>();
			ChampionshipInformationPanel information = panel.AddComponent<ChampionshipInformationPanel>();
			information.index = cup;
			information.SelectionManager = manager;
			information.title = Sprite("spr_title", panel, "SR_TITLE_Championship" + (cup + 1));
			information.background = Sprite("spr_background", panel, "SR_Background");
			information.lockSprite = Sprite("spr_lock", panel, "SR_ICON_Lock");
			information.tracksButton = new GameObject[3];
			information.lblHighScore = new UILabel[3];
			information.backgroundHighScore = new UISprite[3];
			for (int race = 0; race < 3; race++)
			{
				information.tracksButton[race] = Node("Track" + (cup * 3 + race + 1), panel);
				Label("Label", information.tracksButton[race], "Race " + (race + 1));
				information.lblHighScore[race] = Label("lbl_HighScore" + (race + 1), panel);
				information.backgroundHighScore[race] = Sprite("spr_HighScore" + (race + 1), panel);
			}
			GameObject raceButton = Node("Btn Race", panel);
			raceButton.AddComponent<BoxCollider>();
			manager.ButtonRace[cup] = raceButton.AddComponent<ChampionshipSelectionConfirmation>();
			manager.ButtonRace[cup].ChampionshipID = cup + 1;
			manager.ButtonRace[cup].GlobalVariableName = "ChampionshipID";
		}
		return manager;
	}

	/// <summary>
	/// "03-TrackSelect": TrackSelectionManager with four TrackInformationPanel pages of three time-trial
	/// track buttons (TrackInformationButton + TrackSelectionConfirmation sending TrackSelectedClick)
	/// and the two TrackSelectionButton arrows.
	/// </summary>
	public static TrackSelectionManager TrackSelection(GameObject parent)
	{
		GameObject root = Node("03-TrackSelect", parent);
		TrackSelectionManager manager = root.AddComponent<TrackSelectionManager>();
		manager.TrackInformationPanels = new TrackInformationPanel[4];
		for (int page = 0; page < 4; page++)
		{
			TrackInformationPanel panel = Node("Page" + (page + 1), root).AddComponent<TrackInformationPanel>();
			panel.index = page;
			panel.SelectionManager = manager;
			panel.title = Sprite("spr_title", panel.gameObject);
			panel.background = Sprite("spr_background", panel.gameObject);
			panel.lockSprite = Sprite("spr_lock", panel.gameObject, "SR_ICON_Lock");
			panel.tracksButton = new GameObject[3];
			panel.lblHighScore = new UILabel[3];
			panel.backgroundHighScore = new UISprite[3];
			for (int slot = 0; slot < 3; slot++)
			{
				int track = page * 3 + slot + 1;
				GameObject button = Node("Btn Track" + track, panel.gameObject);
				button.AddComponent<BoxCollider>();
				button.AddComponent<TrackInformationButton>().TrackID = track;
				TrackSelectionConfirmation confirmation = button.AddComponent<TrackSelectionConfirmation>();
				confirmation.GlobalVariableName = "TrackID";
				confirmation.FSMEvent = "TrackSelectedClick";
				button.AddComponent<UIImageButton>().normalSprite = "BUTTON_BASE";
				Label("Label", button, "Track " + track);
				panel.tracksButton[slot] = button;
				panel.lblHighScore[slot] = Label("lbl_HighScore" + (slot + 1), panel.gameObject);
				panel.backgroundHighScore[slot] = Sprite("spr_HighScore" + (slot + 1), panel.gameObject);
			}
			manager.TrackInformationPanels[page] = panel;
		}
		foreach (int direction in new[] { -1, 1 })
		{
			GameObject arrow = Node(direction < 0 ? "Btn TrackPrevious" : "Btn TrackNext", root);
			arrow.AddComponent<BoxCollider>();
			TrackSelectionButton button = arrow.AddComponent<TrackSelectionButton>();
			button.SelectionManager = manager;
			button.Direction = direction;
		}
		return manager;
	}

	/// <summary>"06-Options": MenuOptions and OptionPanel, three quality checkboxes (low, medium, high), the fullscreen button and five music and five effects volume sprites.</summary>
	public static MenuOptions Options(GameObject parent)
	{
		GameObject root = Node("06-Options", parent);
		OptionPanel panel = root.AddComponent<OptionPanel>();
		MenuOptions options = root.AddComponent<MenuOptions>();
		options.QualityCheckBox = new UICheckbox[3];
		string[] levels = { "QualityLow", "QualityMedium", "QualityHigh" };
		for (int i = 0; i < levels.Length; i++)
		{
			options.QualityCheckBox[i] = Node("ckb_" + levels[i], root).AddComponent<UICheckbox>();
			options.QualityCheckBox[i].eventReceiver = root;
			options.QualityCheckBox[i].functionName = levels[i];
		}
		options.buttonFullscreenOn = Button("Btn Fullscreen", root, null);
		options.buttonFullscreenOn.AddComponent<UIImageButton>().target = options.buttonFullscreenOn.transform.FindChild("Background").GetComponent<UISprite>();
		options.fullscreenCheckedSprite = "SR_BTN_Checked";
		options.fullscreenUncheckedSprite = "SR_BTN_Unchecked";
		panel.musicSprites = VolumeBar("spr_Music", root, panel, true);
		panel.sfxSprites = VolumeBar("spr_Sfx", root, panel, false);
		return options;
	}

	/// <summary>Five volume sprites; holding the mouse over one (MouseOver) sets the music or effects volume.</summary>
	static UIFilledSprite[] VolumeBar(string name, GameObject parent, OptionPanel panel, bool music)
	{
		UIFilledSprite[] bar = new UIFilledSprite[5];
		for (int i = 0; i < bar.Length; i++)
		{
			bar[i] = Sprite<UIFilledSprite>(name + i, parent, "SR_MusicFill");
			MouseOver over = bar[i].gameObject.AddComponent<MouseOver>();
			over.optionPanel = panel;
			over.isUsedForMusicSound = music;
			over.isUsedFprSFXSound = !music;
		}
		return bar;
	}

	/// <summary>"07-Story": the intro text typed out by UILabelTextAnimator (its own text is the fallback) and StoryIntroManager with the Next button (hidden until the text ends).</summary>
	public static StoryIntroManager Story(GameObject parent)
	{
		GameObject root = Node("07-Story", parent);
		StoryIntroManager story = root.AddComponent<StoryIntroManager>();
		story.story = Label("lbl_Story", root, "Welcome to the Grand Prix!");
		story.messageToShow = story.story.gameObject.AddComponent<UILabelTextAnimator>();
		story.messageToShow.LoadIntroText = true;
		story.messageToShow.ResourceKey = Language.StoryText.STORY_INTRO1;
		story.messageToShow.independant = true;
		story.buttonNext = Button("Btn StoryNext", root, "StoryNextClick", Language.LanguageText.Menu_Next).GetComponent<ButtonBehavior>();
		return story;
	}

	#endregion

	#region race

	/// <summary>
	/// A race scene ("01".."12", all on the same small track): ground, start spots, camera,
	/// power-up boxes, the player's power-up models, the car instance manager with a player and an
	/// AI prefab per racer, the race creator data (forward and reverse) and the race creator, which
	/// builds the race once the cars are ready.
	/// </summary>
	public static void BuildRace()
	{
		PlayMakerFSM menu = MenuController();
		Reactions.RaceMenu(menu);
		Show(menu.gameObject);
		GameObject ground = Node("Ground");
		ground.layer = 8;
		BoxCollider groundBox = ground.AddComponent<BoxCollider>();
		groundBox.center = new Vector3(120, -0.5f, 80);
		groundBox.size = new Vector3(800, 1, 800);
		Show(ground);
		for (int spot = 1; spot <= 10; spot++)
		{
			Show(Node("Position_" + spot, null, spot % 2 == 1 ? -3 : 3, 0.5f, -5 * ((spot + 1) / 2)));
		}
		GameObject camera = Node("Cam Racer");
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollowC>();
		Show(camera);
		for (int box = 0; box < 3; box++)
		{
			GameObject pickup = Node("PowerUpBox" + (box + 1), null, -4 + 4 * box, 1, 80);
			pickup.tag = "CollectBoost";
			BoxCollider trigger = pickup.AddComponent<BoxCollider>();
			trigger.size = new Vector3(4, 2, 2);
			trigger.isTrigger = true;
			pickup.AddComponent<CollectionBase>();
			Show(pickup);
		}
		GameObject models = Node("PowerUpOnPlayer");
		PowerUpOnPlayer onPlayer = models.AddComponent<PowerUpOnPlayer>();
		onPlayer.powerUpModels = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			onPlayer.powerUpModels[i] = Prefab(ModelPrefab("Model_" + (PowerUpOnPlayer.PowerUpModels)i));
		}
		Show(models);
		GameObject carInstance = Node("__CarInstanceManager");
		CarInstanceManager cars = carInstance.AddComponent<CarInstanceManager>();
		int count = (int)CarInstanceManager.RACER.MAX - 1;
		cars.localPlayerCars = new GameObject[count];
		cars.localAICars = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			// Opponents keep pace with the player; the copy driven past the finish line does not.
			cars.localAICars[i] = Prefab(Kart((CarInstanceManager.RACER)(i + 1), false, null));
			cars.localAICars[i].AddComponent<RubberBanding>();
			cars.localPlayerCars[i] = Prefab(Kart((CarInstanceManager.RACER)(i + 1), true, Prefab(Kart((CarInstanceManager.RACER)(i + 1), false, null))));
		}
		Show(carInstance);
		GameObject data = RaceCreatorDataObject(carInstance);
		Show(data);
		GameObject reverse = (GameObject)UnityEngine.Object.Instantiate(data);
		reverse.name = "__RaceCreatorDataReverse";
		GameObject creator = Node("__RaceCreatorManager");
		creator.AddComponent<RaceCreator>();
		Show(creator);
		GameObject cameraManager = GameObject.Find("CameraManager");
		if (cameraManager)
		{
			Reactions.CameraManager(cameraManager.GetComponent<PlayMakerFSM>());
		}
	}

	/// <summary>"__RaceCreatorData": the prefabs the race creator instantiates and the racers' list (ids 1..11), 3 laps.</summary>
	public static GameObject RaceCreatorDataObject(GameObject carInstanceManager)
	{
		GameObject go = Node("__RaceCreatorData");
		RaceCreatorData data = go.AddComponent<RaceCreatorData>();
		data.m_Racer = new List<CarInstanceManager.RACER>();
		for (int i = 1; i < (int)CarInstanceManager.RACER.MAX; i++)
		{
			data.m_Racer.Add((CarInstanceManager.RACER)i);
		}
		data.m_CarInstanceManager = carInstanceManager;
		data.m_NumberOfLap = 3;
		data.m_StartingBloc = Prefab(Node(RaceCreatorData.INSTANCE_NAME_STARTING_BLOC));
		data.m_Launch = Prefab(Node("__launch"));
		data.m_Jumps = new GameObject[0];
		data.m_RigTrack = GateLoopTrack();
		data.m_AIPath = new[] { AIPath() };
		GameObject trackManager = Node(RaceCreatorData.INSTANCE_NAME_RACE_TRACK_MANAGER);
		trackManager.AddComponent<RacetrackManager>();
		trackManager.AddComponent<ReadySetGo>();
		data.m_RaceTrackManager = Prefab(trackManager);
		GameObject fly = Node("CameraManager");
		PlayMakerFSM fsm = fly.AddComponent<PlayMakerFSM>();
		fsm.FsmVariables.GameObjectVariables = new[] { new FsmGameObject("Minimap") };
		fsm.FsmVariables.BoolVariables = new[] { new FsmBool("NoReverse"), new FsmBool("IsReverse") };
		fly.AddComponent<FinishGame>();
		fly.AddComponent<StopFlyOfCam>();
		data.m_FlyCamManager = Prefab(fly);
		GameObject minimap = Node("Minimap");
		MiniMapDot dots = minimap.AddComponent<MiniMapDot>();
		dots.m_AiDot = Prefab(ModelPrefab("AiDot"));
		dots.m_PlayerDot = Prefab(ModelPrefab("PlayerDot"));
		dots.AvatarRaceDot = new Texture[11];
		data.m_Minimap = Prefab(minimap);
		GameObject powerUps = Node(RaceCreatorData.INSTANCE_NAME_POWERUP_MANAGER);
		PowerUpManager manager = powerUps.AddComponent<PowerUpManager>();
		GameObject explosion = Prefab(ModelPrefab("Explosion"));
		GameObject burned = Prefab(ModelPrefab("BurnedRoad"));
		GameObject missile = ModelPrefab("Missile");
		HomingMissile homing = missile.AddComponent<HomingMissile>();
		homing.explosionPrefab = explosion;
		homing.burnedRoadPrefab = burned;
		manager.MissileToLaunch = Prefab(missile);
		GameObject bomb = ModelPrefab("Bomb", true);
		BombExplosion bombExplosion = bomb.AddComponent<BombExplosion>();
		bombExplosion.explosionPrefab = explosion;
		bombExplosion.burnedRoadPrefab = burned;
		manager.BombToDrop = Prefab(bomb);
		GameObject sticky = ModelPrefab("StickyBomb", true);
		sticky.AddComponent<StickingEffect>();
		manager.StickyBomb = Prefab(sticky);
		GameObject slippery = ModelPrefab("SlipperyBomb", true);
		slippery.AddComponent<SlipperyEffect>();
		manager.SlipperyBomb = Prefab(slippery);
		data.m_PowerUpsManager = Prefab(powerUps);
		GameObject fireworks = Node(RaceCreatorData.INSTANCE_NAME_FIREWORK_MANAGER);
		fireworks.AddComponent<FireworkManager>();
		data.m_FireWorkManager = Prefab(fireworks);
		return go;
	}

	/// <summary>The "Rig-Track" prefab: gates WP_1..WP_n (tag Gate, GateTrigger, trigger box across the road) round the loop, WP_1 the start line.</summary>
	public static GameObject GateLoopTrack()
	{
		GameObject rig = Node(RaceCreatorData.INSTANCE_NAME_RIG_TRACK);
		for (int i = 0; i < TrackGates.Length; i++)
		{
			Vector3 travel = TrackGates[(i + 1) % TrackGates.Length] - TrackGates[(i + TrackGates.Length - 1) % TrackGates.Length];
			GameObject gate = Node("WP_" + (i + 1), rig, TrackGates[i].x, TrackGates[i].y, TrackGates[i].z);
			gate.tag = "Gate";
			// Each gate faces along the road (the nearest axis); its box spans the road across.
			gate.transform.rotation = Quaternion.LookRotation(Mathf.Abs(travel.z) > Mathf.Abs(travel.x) ? new Vector3(0, 0, Mathf.Sign(travel.z)) : new Vector3(Mathf.Sign(travel.x), 0, 0));
			BoxCollider box = gate.AddComponent<BoxCollider>();
			box.size = new Vector3(24, 4, 2);
			box.isTrigger = true;
			gate.AddComponent<GateTrigger>();
		}
		return Prefab(rig);
	}

	/// <summary>The AI path prefab named as the karts' AIWaypointEditor.folderName: waypoints Waypoint_1..n on the gates.</summary>
	public static GameObject AIPath()
	{
		GameObject path = Node(AIPathName);
		for (int i = 0; i < TrackGates.Length; i++)
		{
			Vector3 next = TrackGates[(i + 1) % TrackGates.Length];
			GameObject point = Node("Waypoint_" + (i + 1), path, TrackGates[i].x, 0.5f, TrackGates[i].z);
			point.transform.rotation = Quaternion.LookRotation(next - TrackGates[i]);
		}
		return Prefab(path);
	}

	/// <summary>
	/// A kart prefab on layer 3 named after the racer ("Minty", AI: "Minty-AI"), tag PlayerCar or AI-Racer,
	/// with a Rigidbody, Colliders/front (player) or Colliders/ColliderBottom (AI), a "Cart" child,
	/// Racer and HasPowerUp; the player drives with NewDriving (FreezeCar, StuckCar, SwitchCar to
	/// the driven copy), the AI with AIDriverController/Motor/RespawnController (FreezeAI).
	/// </summary>
	public static GameObject Kart(CarInstanceManager.RACER racer, bool player, GameObject drivenCopy)
	{
		GameObject kart = Node(player ? racer.ToString() : racer + "-AI");
		kart.tag = player ? RaceCreatorData.TAG_PLAYER : "AI-Racer";
		kart.AddComponent<Rigidbody>();
		GameObject colliders = Node("Colliders", kart);
		BoxCollider contact = Node(player ? "front" : "ColliderBottom", colliders, 0, 0, 0.5f).AddComponent<BoxCollider>();
		contact.size = new Vector3(1.4f, 0.8f, 1f);
		Node("Cart", kart);
		kart.AddComponent<Racer>();
		kart.AddComponent<HasPowerUp>();
		if (player)
		{
			kart.AddComponent<NewDriving>();
			kart.AddComponent<StuckCar>().spawnFXPrefab = Prefab(ModelPrefab("SpawnFX"));
			kart.AddComponent<FreezeCar>();
			kart.AddComponent<SwitchCar>().ToSwitchTo = drivenCopy;
		}
		else
		{
			kart.AddComponent<AIWaypointEditor>().folderName = AIPathName;
			kart.AddComponent<AIDriverController>();
			kart.AddComponent<AIDriverMotor>();
			kart.AddComponent<AIRespawnController>();
			kart.AddComponent<FreezeAI>();
		}
		// Layer 3 holds the karts: the game's rays (mask -9) pass through them.
		foreach (Transform part in kart.GetComponentsInChildren<Transform>(true))
		{
			part.gameObject.layer = 3;
		}
		return kart;
	}

	#endregion

	#region post race

	/// <summary>"02-PostRaceMenu": MenuController, PostRaceManager with every label, sprite and button of its race, standings, final and time-trial screens, the racer unlock screen and a level loader.</summary>
	public static void BuildPostRace()
	{
		PlayMakerFSM fsm = MenuController();
		Show(fsm.gameObject);
		Show(Node("WaitForStreamingLevel")).AddComponent<WaitForStreamingLevel>();
		GameObject root = Node("PostRace");
		PostRaceManager postRace = root.AddComponent<PostRaceManager>();
		postRace.MenuController = fsm;
		Widgets(postRace, root);
		Reactions.PostRace(fsm, postRace, UnlockScreen(postRace));
		Show(root);
	}

	/// <summary>
	/// "UnlockRacerScreen", off screen until shown: blocker, text, the two racer images, the
	/// racers' sprites each of cups 1 to 3 unlocks (racers 5 and 6, 7 and 8, 9 and 10), the
	/// post-race buttons it hides, and a close button that sends ChampionshipConclusionClick and
	/// calls CleanUp.
	/// </summary>
	public static UnlockRacerScreenManager UnlockScreen(PostRaceManager postRace)
	{
		GameObject root = Node("UnlockRacerScreen", null, 500);
		UnlockRacerScreenManager screen = root.AddComponent<UnlockRacerScreenManager>();
		screen.Panel = root;
		screen.Blocker = Sprite("Blocker", root).gameObject;
		screen.Text = Label("Text", root, "NEW RACERS UNLOCKED!").gameObject;
		screen.RacersImage = new[] { Sprite("Racer1", root), Sprite("Racer2", root) };
		screen.Buttons = new[] { postRace.btnRaceNext, postRace.btnRaceMainMenu, postRace.btnChampionshipNext, postRace.btnFinalNext, postRace.btnFinalMainMenu };
		screen.racerUnlockedByChampionship = new UnlockRacerScreenManager.RacerUnlockedByChampionship[3];
		for (int cup = 0; cup < 3; cup++)
		{
			screen.racerUnlockedByChampionship[cup] = new UnlockRacerScreenManager.RacerUnlockedByChampionship();
			screen.racerUnlockedByChampionship[cup].RacerToUnlock = new[] { "SR_ART_Perso_" + (CarInstanceManager.RACER)(5 + 2 * cup), "SR_ART_Perso_" + (CarInstanceManager.RACER)(6 + 2 * cup) };
		}
		UIButtonMessage close = Button("Btn UnlockClose", root, "ChampionshipConclusionClick", Language.LanguageText.Menu_Next).AddComponent<UIButtonMessage>();
		close.target = root;
		close.functionName = "CleanUp";
		Show(root);
		return screen;
	}

	#endregion
}
