/*
 * Runs the game headless through the Player host and checks its effects: pause and resume, music
 * fades and engine pitch, the race HUD and camera, screen bars, fades, fireworks, weather, scenery
 * scripts and loading prefabs from registered asset bundles. Each test either boots into a cup
 * race or builds the small "Empty" scene, then adds components by hand and steps frames of 0.02 s.
 * Shared static state such as Player.Errors is read at the end: all tests but the bundle test
 * expect it empty, and the bundle test expects a download error in it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectsJobsTests : World
{
	/// <summary>
	/// Leaves the race running one frame past the countdown's go, so racers can be driven right
	/// away.
	/// </summary>
	static void Race()
	{
		BootToMainMenu();
		StartCupRace();
		CountdownToGo();
		Player.Step();
	}

	/// <summary>
	/// Searches again on every call, so each check sees the motor sources of the racers present at
	/// that moment.
	/// </summary>
	static List<AudioSource> Motors()
	{
		return new List<AudioSource>(Array.ConvertAll((MotorSoundManager[])UnityEngine.Object.FindObjectsOfType(typeof(MotorSoundManager)), motor => motor.motorSound));
	}

	[Fact]
	public void PauseStopsTheRaceAndResumeRestoresIt()
	{
		Race();
		GameObject kart = GameObject.FindWithTag("PlayerCar");
		// At least 3 s of race clock have to pass within 10 s of driving, so the race is well
		// under way before pausing.
		Assert.True(DriveUntil(() => GameManager.Instance.CurrentTime > 3f, 10f));
		AudioSource music = SoundManager.Instance.audio;
		Assert.Equal(1f, music.volume);
		Assert.Equal(4, Motors().Count);
		Assert.True(Motors().TrueForAll(motor => motor.isPlaying));
		float raceTime = GameManager.Instance.CurrentTime;
		Hands.Tap(GameManager.pauseKey);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Pause", Reactions.State);
		Assert.Equal(SoundManager.Instance.fadeDownVolume, music.volume);
		Assert.True(Motors().TrueForAll(motor => !motor.isPlaying));
		float paused = Time.time, banked = GameManager.Instance.CurrentTime;
		Vector3 at = kart.transform.position;
		// The race clock gains one more 0.02 s frame between the read above and the pause taking
		// hold, so the banked time is the earlier reading plus one frame.
		Assert.Equal(raceTime + 0.02f, banked, 3);
		// The keys only open the pause.
		Hands.Tap(GameManager.pauseKey);
		Hands.Tap(GameManager.alternativePauseKey);
		// RunFor counts real frames: 2 s is 100 frames, which run even at timeScale 0, yet game
		// time, the kart's position and the race clock stay frozen.
		Player.RunFor(2f);
		Assert.Equal(paused, Time.time);
		Assert.Equal(at, kart.transform.position);
		Assert.Equal(banked, GameManager.Instance.CurrentTime);
		Assert.Equal("Pause", Reactions.State);
		// The resume button is built here as an object with a Pause component, and clicking it is
		// what lifts the pause.
		GameObject resume = new GameObject("Btn Resume");
		resume.AddComponent<Pause>();
		Hands.Click(resume);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Race", Reactions.State);
		Assert.True(Motors().TrueForAll(motor => motor.isPlaying));
		Player.Step();
		// One frame after resuming adds exactly one 0.02 s step to the banked race time.
		Assert.Equal(banked + 0.02f, GameManager.Instance.CurrentTime, 3);
		Assert.NotEqual(at, kart.transform.position);
		// The music fades back up to full volume within 1.5 s, that is 75 frames.
		Assert.True(Player.RunUntil(() => music.volume == 1f, 1.5f));
		// Escape pauses too; the menu's unpause message resumes.
		Hands.Tap(GameManager.alternativePauseKey);
		Assert.Equal(0f, Time.timeScale);
		resume.SendMessage("UnPauseGame");
		Assert.Equal(1f, Time.timeScale);
		// Keeps only the menu events whose names end in "PauseMenu". The two pauses give one show
		// and hide pair each, in order; the key taps made while paused add nothing.
		Assert.Equal(new[] { "ShowPauseMenu", "HidePauseMenu", "ShowPauseMenu", "HidePauseMenu" }, Menu.Fsm.EventLog.FindAll(name => name.EndsWith("PauseMenu")));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void MusicFadesEffectsPlayAndEnginePitchFollowsGears()
	{
		BootToMainMenu();
		SoundManager sound = SoundManager.Instance;
		AudioSource music = sound.audio;
		Assert.Equal("MenuIntro", music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		// These settings are in place before the race starts, so 0.8 becomes the level the race
		// music fades up to and 0.5 the volume of each effect sound.
		sound.SetMusicVolume(0.8f);
		sound.SetSFXVolume(0.5f);
		StartCupRace();
		Assert.True(Player.RunUntil(() => music.clip.name == "InGameMusic1", 1f));
		List<float> volumes = new List<float>();
		// Records the music volume on every frame until it reaches 0.8, within 2 s, that is 100
		// frames.
		Assert.True(Player.RunUntil(() => { volumes.Add(music.volume); return music.volume == 0.8f; }, 2f));
		// More than ten samples, none above 0.8, show a gradual fade-in rather than a jump to the
		// set level.
		Assert.True(volumes.Count > 10 && volumes.TrueForAll(volume => volume <= 0.8f));
		sound.PlaySound(SoundManager.SoundList.HIT_WALL, new Vector3(1, 2, 3));
		Player.Step();
		// The effect is an instance cloned under the sound manager, found by the "(Clone)" suffix
		// Instantiate gives it.
		Transform effect = sound.transform.FindChild("hitWallSoundPrefab(Clone)");
		Assert.Equal(new Vector3(1, 2, 3), effect.position);
		Assert.Equal(0.5f, effect.audio.volume);
		CountdownToGo();
		GameObject kart = GameObject.FindWithTag("PlayerCar");
		AudioSource motor = kart.GetComponent<MotorSoundManager>().motorSound;
		// The kart is free to drive once its rigidbody constraints are cleared, which must happen
		// within 3 s (150 frames) of the go.
		Assert.True(Player.RunUntil(() => kart.rigidbody.constraints == RigidbodyConstraints.None, 3f));
		Assert.Equal(1f, motor.pitch);
		Assert.Equal(0.5f, motor.volume);
		// Flat out the pitch climbs and drops back at each of the three gear changes.
		int shifts = 0;
		// A drop in pitch from one frame to the next counts as a gear change; driving stops once
		// the speed reaches 100 within 4 s.
		float pitch = motor.pitch;
		Assert.True(DriveUntil(() => { shifts += motor.pitch < pitch ? 1 : 0; pitch = motor.pitch; return kart.GetComponent<NewDriving>().currentSpeed >= 100f; }, 4f));
		Player.Step();
		Assert.Equal(3, shifts);
		// With three shifts done at 100 speed, the pitch has climbed back to somewhere between 3
		// and 4.
		Assert.InRange(motor.pitch, 3f, 4f);
		Assert.True(DriveUntil(() => music.clip.name == "EndGame", 60f));
		// After the race-end music starts, it fades back up to the 0.8 music level within 2 s.
		Assert.True(Player.RunUntil(() => music.volume == 0.8f, 2f));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void RaceHudAndCameraEffectsFollowTheKart()
	{
		Race();
		GameObject kart = GameObject.FindWithTag("PlayerCar");
		NewDriving driving = kart.GetComponent<NewDriving>();
		// The speed panel is built here, with its speed label and boost gauge wired in before it
		// is shown.
		GameObject panel = Scenes.Node("PanelSpeed");
		PanelSpeed speed = panel.AddComponent<PanelSpeed>();
		speed.speedLabel = Scenes.Label("lbl_Speed", panel);
		speed.boostLabel = Scenes.Sprite<UIFilledSprite>("spr_Boost", panel);
		Scenes.Show(panel);
		GameObject camera = GameObject.Find("Cam Racer");
		camera.tag = "MainCamera";
		// The field-of-view script is aimed at the kart and initialised before the blur manager is
		// given it, so the blur can read the view from it.
		CameraFoV fov = camera.AddComponent<CameraFoV>();
		fov.TargetCar = kart;
		fov.Init();
		BlurManager blur = camera.AddComponent<BlurManager>();
		blur.cameraFOV = fov;
		blur.motionBlur = camera.AddComponent<MotionBlur>();
		// Two frames with the kart still: no blur and the base view of 60 degrees.
		Player.Step(2);
		Assert.Equal(0f, blur.motionBlur.blurAmount);
		Assert.Equal(60f, camera.camera.fieldOfView, 1);
		// A drift fills the boost gauge; top speed widens the view and blurs it, a boost blurs more.
		Assert.True(DriveUntil(() => driving.slideTime > 20, 20f));
		// The gauge fill is the drift time over 60: for example, a slideTime of 21 gives a fill of
		// 0.35.
		Assert.Equal(driving.slideTime / 60f, speed.boostLabel.fillAmount);
		// Driving holds at top speed until the view has widened past 79 degrees, at which point
		// the blur is 0.3.
		Assert.True(DriveUntil(() => driving.currentSpeed == driving.maxSpeed && camera.camera.fieldOfView > 79f, 10f));
		Assert.Equal("Speed: " + driving.currentSpeed, speed.speedLabel.text);
		Assert.Equal(0.3f, blur.motionBlur.blurAmount);
		// A boost raises the blur to 0.5 on the next frame. After 0.5 s (25 frames) the blur drops
		// back to 0.3 and the gauge is empty.
		driving.AddBoostModifier(10);
		Player.Step();
		Assert.Equal(0.5f, blur.motionBlur.blurAmount);
		Player.RunFor(0.5f);
		Assert.Equal(0.3f, blur.motionBlur.blurAmount);
		Assert.Equal(0f, speed.boostLabel.fillAmount);
		// The minimap dots ride over their racers, the player's higher.
		foreach (GameObject racer in new List<GameObject>(GameObject.FindGameObjectsWithTag("AI-Racer")) { kart })
		{
			Vector3 dot = GameObject.Find(racer.name + " DOT").transform.position;
			// Each dot keeps its racer's x and z; the player's dot rides at height 280 and each AI
			// dot at 264.
			Assert.Equal(new Vector3(racer.transform.position.x, racer == kart ? 280f : 264f, racer.transform.position.z), dot);
		}
		// A minimap without avatar pictures still moves a dot over each AI racer.
		MiniMapDot bare = Scenes.Node("BareMinimap").AddComponent<MiniMapDot>();
		// There are no avatar textures here. The minimap is stepped once while shown and once
		// after a recursive activation; the empty error list at the end is what this part checks.
		bare.m_AiDot = Scenes.Prefab(Scenes.ModelPrefab("AiDot"));
		bare.AvatarRaceDot = new Texture[0];
		Scenes.Show(bare.gameObject);
		Player.Step();
		bare.gameObject.SetActiveRecursively(true);
		Player.Step();
		// The HUD's mode, set once the fly-over has ended: the cup race's power-up slot, minimap and title.
		CheckRaceMode mode = GameManager.Instance.RaceHUD.transform.parent.GetComponent<CheckRaceMode>();
		// The HUD's mode script sits on the HUD's parent and has set the cup race's power-up slot,
		// minimap sprite and title sprite.
		Assert.True(mode.powerup.active);
		Assert.Equal("SR_Race1", mode.Minimap.spriteName);
		Assert.Equal("SR_TITLE_SweetRide", mode.RaceTitle.GetComponent<UISprite>().spriteName);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ScreenBarWeatherAndFireworkEffects()
	{
		Race();
		GameObject kart = GameObject.FindWithTag("PlayerCar");
		// Letterbox or pillarbox to a 3:2 picture; the GUI texture overscans the screen.
		Camera camera = GameObject.Find("Cam Racer").camera;
		camera.gameObject.AddComponent<StretchCamera>();
		GUITexture white = new GameObject("FadeWhite").AddComponent<GUITexture>();
		white.gameObject.AddComponent<StretchGUITexture>();
		// A 600 x 500 screen (aspect 1.2) is narrower than 3:2, so the picture keeps full width
		// and 1.2 / 1.5 = 0.8 of the height, with bars of 0.1 above and below.
		Screen.SetResolution(600, 500, false);
		Player.Step(2);
		Assert.Equal(new Rect(0f, 0.1f, 1f, 0.8f).ToString(), camera.rect.ToString());
		// The GUI texture overscans by the same factor on both axes: 720 x 600 is 1.2 times the
		// 600 x 500 screen.
		Assert.Equal(new Vector2(720f, 600f), new Vector2(white.pixelInset.width, white.pixelInset.height));
		Screen.SetResolution(1000, 500, false);
		Player.Step();
		// A 1000 x 500 screen (aspect 2) is wider than 3:2, so the picture keeps full height and
		// 1.5 / 2 = 0.75 of the width, with bars of 0.125 at each side.
		Assert.Equal(new Rect(0.125f, 0f, 0.75f, 1f).ToString(), camera.rect.ToString());
		// The white and black screens fade to half and back.
		GameManager.Instance.fadeWhiteScreen = white;
		GameManager.Instance.fadeBlackScreen = new GameObject("FadeBlack").AddComponent<GUITexture>();
		GameManager.Instance.FadeInWhite(1f);
		GameManager.Instance.FadeOutBlack(0.5f);
		// After 1.1 s (55 frames), both fades have finished at half alpha.
		Player.RunFor(1.1f);
		Assert.Equal(0.5f, white.color.a);
		Assert.Equal(0.5f, GameManager.Instance.fadeBlackScreen.color.a);
		GameManager.Instance.FadeOutWhite(0.5f);
		GameManager.Instance.FadeInBlack(0.5f);
		Player.RunFor(0.6f);
		Assert.Equal(0f, white.color.a);
		Assert.Equal(0f, GameManager.Instance.fadeBlackScreen.color.a);
		// Fireworks found at the start stay off until the finish turns them on.
		ParticleSystem[] fireworks = new ParticleSystem[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject firework = new GameObject("Firework" + i);
			firework.tag = "Firework";
			fireworks[i] = firework.AddComponent<ParticleSystem>();
		}
		FireworkManager manager = new GameObject("Fireworks").AddComponent<FireworkManager>();
		// The manager's first frame turns off every firework tagged at that moment; the booster
		// call then turns them all on at once, with no step needed.
		Player.Step();
		Assert.False(fireworks[0].enableEmission || fireworks[1].enableEmission);
		manager.EnableBoosterEffect(true);
		Assert.True(fireworks[0].enableEmission && fireworks[1].enableEmission);
		// The slider bar shows a value and its text unless told to hide it.
		GameObject bar = Scenes.Node("LifeBar");
		UISlider slider = bar.AddComponent<UISlider>();
		slider.foreground = Scenes.Node("Foreground", bar).transform;
		LifeBar life = bar.AddComponent<LifeBar>();
		life.TextLabel = Scenes.Label("lbl_Life", bar, "100%");
		// The label is hidden before the bar is shown, so its starting text "100%" is cleared, and
		// updates change the slider without writing the text.
		life.DisplayLabel = false;
		Scenes.Show(bar);
		Assert.Equal(string.Empty, life.TextLabel.text);
		life.UpdateDisplay(0.25f, "25%");
		Assert.Equal(0.25f, slider.sliderValue);
		Assert.Equal(string.Empty, life.TextLabel.text);
		life.DisplayLabel = true;
		life.UpdateDisplay(0.75f, "75%");
		Assert.Equal(0.75f, slider.sliderValue);
		Assert.Equal("75%", life.TextLabel.text);
		// A scene without the snow objects starts its weather trigger quietly.
		new GameObject("NoSnow").AddComponent<TriggerWeatherEffect>();
		// A trigger placed in a scene that has no snow objects must start without logging an
		// error.
		Player.Step();
		// No snow at the start of cup 1; a snow trigger the kart drives through starts it; tracks 7 to 9 start with it.
		ParticleSystem snowRacer = new GameObject("FX_Snow_Racer").AddComponent<ParticleSystem>();
		ParticleSystem snowFlyer = new GameObject("FX_Snow_Flyer").AddComponent<ParticleSystem>();
		snowRacer.enableEmission = snowFlyer.enableEmission = false;
		// The trigger box is placed at the kart's position. Two steps let physics report the
		// overlap, which starts the racer snow but not the flyer snow.
		GameObject trigger = Scenes.Node("SnowTrigger", null, kart.transform.position.x, kart.transform.position.y, kart.transform.position.z);
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<TriggerWeatherEffect>().IsActivatingTrigger = true;
		Scenes.Show(trigger);
		Player.Step(2);
		Assert.True(snowRacer.enableEmission);
		Assert.False(snowFlyer.enableEmission);
		// Mode 2 on track 8 falls in the 7 to 9 range, so a new weather trigger starts the flyer
		// snow straight away.
		GameManager.Instance.ModeID = 2;
		GameManager.Instance.TrackID = 8;
		new GameObject("Weather").AddComponent<TriggerWeatherEffect>();
		Player.Step();
		Assert.True(snowFlyer.enableEmission);
		Assert.Empty(Player.Errors);
	}

	/// <summary>An empty scene with a ground box (layer 8, top at y = 0).</summary>
	static void EmptyScene()
	{
		// Registering "Empty" again replaces its build code; Player keeps only one entry per name
		// in its scene order.
		Player.RegisterScene("Empty", () =>
		{
			GameObject ground = new GameObject("Ground");
			ground.layer = 8;
			// A box with height 1 centred at y = -0.5 puts the ground's top at y = 0, and it spans
			// -10 to 10 on x and z.
			ground.AddComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
			ground.GetComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		});
		// Start loads the scene now and ends the frame, so the ground exists before any object is
		// added.
		Player.Start("Empty");
	}

	/// <summary>
	/// The object is active when T is added, so T's Awake has run by the time the caller sets its
	/// fields.
	/// </summary>
	static T Thing<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go.AddComponent<T>();
	}

	[Fact]
	public void SceneryScriptsAnimateTheirObjects()
	{
		EmptyScene();
		Thing<RotateAxis>("RotateAxis").rotationY = 90f;
		Thing<SelfRotate>("SelfRotate").rotateY = Mathf.PI / 4f;
		Thing<CarsRotator>("CarsRotator").speed = 2f;
		MovePingPongObject lift = Thing<MovePingPongObject>("Lift");
		lift.minMoveCooldown = lift.maxMoveCooldown = 0.5f;
		Thing<PingPongScale>("Pulse").multiplier = 0.5f;
		Thing<MeshRenderer>("Water").gameObject.AddComponent<TextureOffset>();
		LerpColor lerp = Thing<LerpColor>("Lerp");
		lerp.goWithMaterial = Thing<MeshRenderer>("Candy").gameObject;
		lerp.colorToLerp = Color.red;
		lerp.AnimationTime = 0.5f;
		LightIntensityScale glow = Thing<Light>("Lamp").gameObject.AddComponent<LightIntensityScale>();
		glow.minIntensity = 0.5f;
		glow.maxIntensity = 1.5f;
		GameObject kart = Scenes.Node("Kart", null, 10, 0.5f, 0);
		kart.tag = "PlayerCar";
		Animation wave = Thing<Animation>("Fan");
		wave.AddClip(new AnimationClip(), "Wave");
		wave.gameObject.AddComponent<AnimatorLoop>().AnimationName = "Wave";
		UISprite title = Thing<UISprite>("Title");
		AnimateColorMaterial tint = title.gameObject.AddComponent<AnimateColorMaterial>();
		tint.colorToTween = Color.black;
		Follow follow = Thing<Follow>("Marker");
		follow.toFollow = kart.transform;
		kart.transform.rotation = Quaternion.Euler(0, 30, 0);
		GameObject shadow = Scenes.Prefab(Scenes.Node("BlobShadow"));
		shadow.AddComponent<Follow>();
		GameObject sprite = Scenes.ModelPrefab("ShadowSprite");
		// The mask 1 << 8 selects layer 8, which is the ground's layer, so the sprite casts onto
		// that ground.
		sprite.AddComponent<ShadowSpritePosition>().CastSpriteOnLayers = 1 << 8;
		BlobShadowCar blob = kart.AddComponent<BlobShadowCar>();
		blob.BlobShadow = shadow;
		blob.BlobShadowSprite = Scenes.Prefab(sprite);
		WheelCollider wheel = Thing<WheelCollider>("WheelCollider", 0, 1, 0);
		wheel.radius = 0.4f;
		ModifiedWheelPosition tyre = Thing<ModifiedWheelPosition>("Wheel");
		tyre.WheelCol = wheel;
		tyre.Anchor = wheel.transform;
		GameObject barrier = Scenes.ModelPrefab("Barrier");
		barrier.transform.position = new Vector3(5, 0, 5);
		barrier.AddComponent<BoxCollider>();
		barrier.AddComponent<BarrierBehaviour>();
		Scenes.Show(barrier);
		Thing<DestroyInXSeconds>("Spark").KillTimer = 0.5f;
		Thing<CleanUpTimer>("Debris");
		Thing<DontDestroyMe>("Keeper");
		GameObject path = new GameObject("Path");
		DrawLineToNext line = Scenes.Node("Waypoint_1", path).AddComponent<DrawLineToNext>();
		line.show = true;
		DrawLineToNext next = Scenes.Node("Waypoint_2", path).AddComponent<DrawLineToNext>();
		Scenes.Show(kart);
		float lowest = 10f, highest = -10f, leastGreen = 1f;
		List<float> scales = new List<float>();
		// 50 frames make 1 s, so the per-second rates set above can be read off directly after the
		// loop.
		for (int frame = 0; frame < 50; frame++)
		{
			Player.Step();
			lowest = Mathf.Min(lowest, glow.light.intensity);
			leastGreen = Mathf.Min(leastGreen, lerp.goWithMaterial.renderer.material.color.g);
			highest = Mathf.Max(highest, lift.transform.position.y);
			scales.Add(GameObject.Find("Pulse").transform.localScale.x);
		}
		// 90 degrees per second for 1 s gives 90; the SelfRotate rate of PI / 4 gives 45 degrees,
		// so that rate is in radians per second.
		Assert.Equal(90f, GameObject.Find("RotateAxis").transform.eulerAngles.y, 1);
		Assert.Equal(45f, GameObject.Find("SelfRotate").transform.eulerAngles.y, 1);
		Assert.Equal(40f, GameObject.Find("CarsRotator").transform.eulerAngles.y, 1);
		Assert.Equal(3f, highest);
		Assert.True(scales.Exists(scale => scale > 1.1f));
		Assert.Equal(Time.time * 0.5f, GameObject.Find("Water").renderer.material.GetTextureOffset("_MainTex").y, 3);
		Assert.Equal(0.5f, lowest);
		Assert.True(wave.IsPlaying("Wave"));
		Assert.Equal(90f, wave.transform.eulerAngles.y, 0);
		// The marker sits 5 above the kart at (10, 0.5, 0); its yaw of 210 is the kart's 30 turned
		// half round.
		Assert.Equal(new Vector3(10, 5.5f, 0), follow.transform.position);
		Assert.Equal(210f, follow.transform.eulerAngles.y, 1);
		// The shadow script removes itself once its shadow instance is placed at the same spot as
		// the marker.
		Assert.Null(kart.GetComponent<BlobShadowCar>());
		Assert.Equal(new Vector3(10, 5.5f, 0), GameObject.Find("BlobShadow(Clone)").transform.position);
		Transform onGround = GameObject.Find("Kart_SHADOW-SPRITE").transform;
		// The sprite lies 0.1 above the ground top at y = 0, directly under the kart.
		Assert.Equal(new Vector3(10, 0.1f, 0), onGround.position);
		Assert.True(onGround.renderer.enabled);
		Assert.Equal(new Vector3(0, 0.7f, 0), tyre.transform.position);
		Assert.True(barrier.collider.isTrigger && !barrier.renderer.enabled);
		Assert.Null(GameObject.Find("Spark"));
		// Waypoint lines are drawn in the editor only.
		line.OnDrawGizmos();
		Assert.False(next.show);
		// Red and on its way back; the title tinted black, then back toward white.
		Assert.Equal(0f, leastGreen);
		Assert.True(lerp.goWithMaterial.renderer.material.color.g > 0.5f);
		Assert.Equal(Color.black, title.color);
		// x = 30 is beyond the ground's edge at x = 10, so the sprite below the kart is hidden
		// after the move.
		kart.transform.position = new Vector3(30, 0.5f, 0);
		wheel.transform.position = new Vector3(0, 0.5f, 0);
		Player.RunFor(0.5f);
		Assert.False(onGround.renderer.enabled);
		Assert.Equal(0.5f, title.color.r, 1);
		Assert.Equal(new Vector3(0, 0.4f, 0), tyre.transform.position);
		// Another 9 s clears the debris object by its own timer.
		Player.RunFor(9f);
		Assert.Null(GameObject.Find("Debris"));
		// Reloading the scene keeps the object marked to survive and drops the ordinary ones.
		Player.Start("Empty");
		Assert.NotNull(GameObject.Find("Keeper"));
		Assert.Null(GameObject.Find("Lamp"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void BundleAssetsAreInstantiated()
	{
		EmptyScene();
		GameObject main = Scenes.Prefab(Scenes.Node("Main"));
		GameObject named = Scenes.Prefab(Scenes.Node("Named"));
		Player.RegisterAssetBundle("file:///bundles/scenery.unity3d", new AssetBundle(main, named));
		List<GameObject> karts = new List<GameObject>();
		foreach (string racer in new[] { "Taffyta", "TheSwizz", "Rancis", "Rumple", "Adorabeezle", "Jubileena", "Minty", "Snowanna", "CandleHead", "Crumblelina", "KingCandy" })
		{
			// Each racer adds a player prefab and then an AI prefab, so racer n of the list sits
			// at index 2n and 2n + 1: Minty, the seventh racer, is at 12 and 13.
			karts.Add(Scenes.Prefab(Scenes.Node(racer)));
			karts.Add(Scenes.Prefab(Scenes.Node(racer + "-AI")));
		}
		// The ".." in this path is resolved when the key is made, so the loader finds this bundle
		// under the resolved folder.
		Player.RegisterAssetBundle(Application.dataPath + "/../AssetBundles/Resources.unity3d", new AssetBundle(null, karts.ToArray()));
		// An empty asset name loads the bundle's main asset, and "Named" looks its asset up by
		// name.
		foreach (string asset in new[] { string.Empty, "Named" })
		{
			CachingLoad load = Scenes.Node("Load" + asset).AddComponent<CachingLoad>();
			load.BundleURL = "file:///bundles/scenery.unity3d";
			load.AssetName = asset;
			Scenes.Show(load.gameObject);
		}
		CachingLoad bad = Scenes.Node("BadLoad").AddComponent<CachingLoad>();
		// An http URL fails on the frame after the request is made, and the loader is expected to
		// log that failure as an error.
		bad.BundleURL = "http://bundles.invalid/scenery.unity3d";
		bad.AssetName = string.Empty;
		Scenes.Show(bad.gameObject);
		GameObject cars = Scenes.Node("__CarInstanceManager");
		// The component is added by its type name, which is given as a string.
		cars.AddComponent("NonCachingLoad");
		CarInstanceManager manager = cars.AddComponent<CarInstanceManager>();
		manager.localPlayerCars = new GameObject[0];
		Scenes.Show(cars);
		// WWW requests finish on the frame after they are made, so three frames leave time for the
		// loads and the instantiation that follows them.
		Player.Step(3);
		Assert.NotNull(GameObject.Find("Main(Clone)"));
		Assert.NotNull(GameObject.Find("Named(Clone)"));
		Assert.Contains(Player.Errors, error => error.Contains("WWW download had an error"));
		Assert.True(manager.GetReady());
		GameObject minty = manager.GetNewInstanceCar(CarInstanceManager.RACER.Minty, CarInstanceManager.RACER_TYPE.AI);
		Assert.Equal("Minty-AI", minty.name);
		Assert.Equal(9, CarInstanceManager.GetRacerIDByName(manager.GetNewInstanceCar(CarInstanceManager.RACER.CandleHead, CarInstanceManager.RACER_TYPE.AI).name));
		// A requested car is a new instance, not the prefab itself; GetCarGameObject returns the
		// player prefab at index 12 unchanged.
		Assert.NotSame(karts[13], minty);
		Assert.Same(karts[12], manager.GetCarGameObject(CarInstanceManager.RACER.Minty, CarInstanceManager.RACER_TYPE.PLAYER));
	}

}
