/*
 * Race scenes are tested on top of the World base class. Helpers register race scenes with a
 * chosen lap count, a Firework-tagged particle system and optional extras; they also write a saved
 * cup straight into PlayerPrefs, drop trigger zones on a kart, read HUD widgets and place a kart
 * on a gate. Most tests boot to the main menu, start a cup race and count down to Go. They then
 * drive either with pressed keys or by setting transforms and lap data directly, moving time on
 * with Player.Step or RunFor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RaceJobsTests : World
{
	/// <summary>Race scenes as the example builds them, with laps laps (forward and reverse data), a Firework-tagged particle system, then extra.</summary>
	internal static void RaceScenes(int laps, Action extra = null)
	{
		foreach (string scene in Scenes.RaceScenes)
		{
			// The builder runs whenever the scene loads. It sets laps on every RaceCreatorData, so
			// both forward and reverse data carry the count.
			Player.RegisterScene(scene, () =>
			{
				Scenes.BuildRace();
				foreach (RaceCreatorData data in UnityEngine.Object.FindObjectsOfType(typeof(RaceCreatorData)))
				{
					data.m_NumberOfLap = laps;
				}
				GameObject fireworks = Scenes.Node("Fireworks");
				fireworks.tag = "Firework";
				fireworks.AddComponent<ParticleSystem>();
				Scenes.Show(fireworks);
				if (extra != null)
				{
					extra();
				}
			});
		}
	}

	/// <summary>A saved game at race of cup with racer, the cup's racers holding points, races up to the cup unlocked.</summary>
	internal static void SavedCup(int cup, int race, int racer, params int[] points)
	{
		PlayerData saved = new PlayerData();
		saved.firstPlay = false;
		saved.championshipID = cup;
		saved.championshipRace = race;
		saved.racerID = racer;
		new DataPersistance().SaveInfo(saved);
		for (int i = 0; i < points.Length; i++)
		{
			// Slot keys use the index and score keys the racer ID: SavedCup(1, 2, 2, 12, 15, 30,
			// 7) writes RacerID10..RacerID13 = 1..4 and RacerScore11..RacerScore14 = 12, 15, 30,
			// 7.
			PlayerPrefs.SetInt("RacerID" + cup + i, i + 1);
			PlayerPrefs.SetInt("RacerScore" + cup + (i + 1), points[i]);
		}
		// Every race before the saved one is unlocked: cup 1 race 2 sets only RaceUnlocked0, and
		// cup 2 race 3 sets RaceUnlocked0 to RaceUnlocked4.
		for (int i = 0; i < (cup - 1) * 3 + race - 1; i++)
		{
			PlayerPrefs.SetInt("RaceUnlocked" + i, 1);
		}
	}

	static GameObject PlayerKart { get { return GameObject.FindWithTag("PlayerCar"); } }

	static RacetrackManager Track { get { return GameObject.Find("__RaceTrackManager").GetComponent<RacetrackManager>(); } }

	/// <summary>Cup 1 race 1 with racer 1, a moment past Go.</summary>
	static void RaceUnderWay()
	{
		BootToMainMenu();
		StartCupRace();
		CountdownToGo();
		// CountdownToGo returns at Ready, and Go follows two seconds later (see the countdown
		// test), so 2.04 s lands just past Go.
		Player.RunFor(2.04f);
	}

	[Fact]
	public void RaceBuildPlacesCupKartsByStandingsWithPathsGatesCameraMinimapAndJumps()
	{
		// Race 2 of cup 1 (driven reversed, so from the reverse data): Rancis leads, then the player (Swizz), Taffyta, Rumple.
		RaceScenes(3, () => GameObject.Find("__RaceCreatorDataReverse").GetComponent<RaceCreatorData>().m_Jumps = new[] { Scenes.Prefab(Scenes.Node("Jump")) });
		// Racer 3 (30 points) starts first, then the player's racer 2 (15), racer 1 (12) and racer
		// 4 (7), which gives the grid slots checked below.
		SavedCup(1, 2, 2, 12, 15, 30, 7);
		BootToMainMenu();
		Hands.Click("Btn Resume");
		// Until the first ranking the player's position is its start slot.
		Assert.True(Player.RunUntil(() => PlayerKart != null, 30f));
		Assert.Equal(2, GameManager.Instance.PlayerPosition);
		WaitForRaceBuilt();
		Assert.Equal("02", Application.loadedLevelName);
		Dictionary<string, int> places = new Dictionary<string, int> { { "Rancis-AI", 1 }, { "TheSwizz", 2 }, { "Taffyta-AI", 3 }, { "Rumple-AI", 4 } };
		// Only the three rivals carry the AI-Racer tag, so the player kart is added to check all
		// four against their Position_ markers.
		List<GameObject> karts = new List<GameObject>(GameObject.FindGameObjectsWithTag("AI-Racer"));
		Assert.Equal(3, karts.Count);
		karts.Add(PlayerKart);
		foreach (GameObject kart in karts)
		{
			Assert.Equal(GameObject.Find("Position_" + places[kart.name]).transform.position, kart.transform.position);
			if (kart.tag == "AI-Racer")
			{
				Assert.Equal(Scenes.TrackGates.Length, kart.GetComponent<AIDriverController>().waypoints.Count);
			}
		}
		Assert.Equal(3, Track.NumLaps);
		Assert.Equal(4, Track.TrackData.SugarRacers.Count);
		for (int gate = 0; gate < Scenes.TrackGates.Length; gate++)
		{
			Assert.Equal(gate, GameObject.Find("WP_" + (gate + 1)).GetComponent<GateTrigger>().GateNum);
			Assert.Equal("WP_" + (gate + 1), PlayerKart.GetComponent<StuckCar>().points[gate].name);
		}
		Assert.Same(PlayerKart.transform, GameObject.Find("Cam Racer").GetComponent<SmoothFollowC>().target);
		Assert.NotNull(GameObject.Find("CameraManager").GetComponent<PlayMakerFSM>().FsmVariables.GameObjectVariables[0].Value.GetComponent<MiniMapDot>());
		// The jump prefab was set only on the reverse data, so finding its clone shows race 2 was
		// built from that data.
		Assert.NotNull(GameObject.Find("Jump(Clone)"));
		Assert.Equal(3, GameManager.Instance.NbLaps);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void CountdownReadySetGoOneSecondApartUnfreezesKartsAndStartsTimerAtGo()
	{
		BootToMainMenu();
		StartCupRace();
		AudioSource ready = GameObject.Find("startCooldownSoundPrefab(Clone)").audio;
		AudioSource go = GameObject.Find("lastStartCooldownSoundPrefab(Clone)").audio;
		// A 22050-sample clip at 44100 Hz lasts 0.5 s, so the Ready beep has stopped 0.6 s later,
		// and hearing it again at Set means it was replayed.
		ready.clip = go.clip = AudioClip.Create("Beep", 22050, 1, 44100, false, false);
		UISprite sprite = GameManager.Instance.GetReadySetGoSprite();
		GameObject ai = GameObject.FindWithTag("AI-Racer");
		CountdownToGo();
		float readyTime = Time.time;
		Assert.True(sprite.enabled);
		Assert.Equal("Ready", sprite.spriteName);
		Assert.True(ready.isPlaying);
		Player.RunFor(0.6f);
		Assert.False(ready.isPlaying);
		Assert.True(Player.RunUntil(() => sprite.spriteName == "Set", 1f));
		Assert.Equal(1f, Time.time - readyTime, 1);
		Assert.True(ready.isPlaying);
		// Until Go the player's rigidbody stays constrained, AI motors and the stuck check are
		// off, and the race timer reads zero.
		Assert.NotEqual(RigidbodyConstraints.None, PlayerKart.rigidbody.constraints);
		Assert.False(ai.GetComponent<AIDriverMotor>().enabled);
		Assert.False(PlayerKart.GetComponent<StuckCar>().enabled);
		Assert.Equal(0f, GameManager.Instance.CurrentTime);
		Assert.True(Player.RunUntil(() => sprite.spriteName == "Go", 1.1f));
		Assert.Equal(2f, Time.time - readyTime, 1);
		float goTime = Time.time;
		Assert.True(go.isPlaying);
		Assert.Equal(RigidbodyConstraints.None, PlayerKart.rigidbody.constraints);
		Assert.True(ai.GetComponent<AIDriverMotor>().enabled);
		Assert.True(PlayerKart.GetComponent<StuckCar>().enabled);
		Player.RunFor(1.5f);
		Assert.Equal(Time.time - goTime, GameManager.Instance.CurrentTime, 1);
		Assert.False(sprite.enabled);
		Assert.Equal("Lap 1/3", GameObject.Find("Driver_lap").GetComponent<UILabel>().text);
		Assert.Equal("Position_" + PlayerKart.GetComponent<Racer>().RacerInfo.PollPosition, GameObject.Find("Driver_position").GetComponent<UISprite>().spriteName);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void KartAcceleratesToItsCapSteersDriftsIntoABoostAndBrakes()
	{
		RaceUnderWay();
		GameObject kart = PlayerKart;
		NewDriving driving = kart.GetComponent<NewDriving>();
		// A Driver child with idle, Left and Right clips is built under the kart and handed to a
		// new AnimationController, whose clip states are checked while steering.
		Animation animation = Scenes.Node("Driver", kart).AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "Left", "Right" })
		{
			animation.AddClip(new AnimationClip(), clip);
		}
		kart.AddComponent<AnimationController>().Driver = Scenes.Show(animation.gameObject);
		Player.Press(KeyCode.UpArrow);
		Player.RunFor(1f);
		// Speed builds over time: 30 to 50 after one second, and maxSpeed after three, by which
		// time the kart is past z = 100.
		Assert.InRange(driving.currentSpeed, 30f, 50f);
		Player.RunFor(2f);
		Assert.Equal(driving.maxSpeed, driving.currentSpeed, 1);
		Assert.True(kart.transform.position.z > 100f);
		// Half a second of full right steer gives a 45° heading, with Right at normalized time 1,
		// Left at -1 and idle playing.
		Player.SetAxis("Horizontal", 1f);
		Player.RunFor(0.5f);
		Assert.Equal(45f, kart.transform.eulerAngles.y, 0);
		Assert.True(animation.IsPlaying("idle"));
		Assert.Equal(1f, animation["Right"].normalizedTime);
		Assert.Equal(-1f, animation["Left"].normalizedTime);
		Player.Release(KeyCode.UpArrow);
		// Braking while steering builds slideTime to 25. Throttle after release then bursts above
		// maxSpeed + 20, and three seconds of brake ends at full reverse speed.
		Player.Press(KeyCode.DownArrow);
		Player.RunFor(0.5f);
		Assert.Equal(25, driving.slideTime);
		Player.Release(KeyCode.DownArrow);
		Player.ClearAxes();
		Player.Press(KeyCode.UpArrow);
		Player.RunFor(0.3f);
		Assert.True(driving.currentSpeed > driving.maxSpeed + 20f);
		Player.Release(KeyCode.UpArrow);
		Player.Press(KeyCode.DownArrow);
		Player.RunFor(3f);
		Assert.Equal(-driving.reverseSpeed, driving.currentSpeed);
		Assert.Empty(Player.Errors);
	}

	/// <summary>A trigger box 10 units wide with component T, where the kart is now (it meets the kart on the next frame).</summary>
	static T Zone<T>(GameObject kart) where T : Component
	{
		Vector3 at = kart.transform.position;
		GameObject zone = Scenes.Node(typeof(T).Name, null, at.x, at.y, at.z);
		BoxCollider box = zone.AddComponent<BoxCollider>();
		// The box, 10 wide, 10 deep and 4 high, is a trigger, so the kart passes through it and is
		// only reported.
		box.size = new Vector3(10, 4, 10);
		box.isTrigger = true;
		T component = zone.AddComponent<T>();
		Scenes.Show(zone);
		return component;
	}

	[Fact]
	public void ZonesBoostPastTheCapThrottleGlideLevelBounceTowardTheGateAndCatchAFall()
	{
		RaceUnderWay();
		GameObject kart = PlayerKart;
		NewDriving driving = kart.GetComponent<NewDriving>();
		Player.Press(KeyCode.UpArrow);
		Player.RunFor(3f);
		// After three seconds the kart is already at its cap, so only the booster can take it 20
		// past.
		Zone<JumpBooster>(kart);
		Player.RunFor(0.4f);
		Assert.True(driving.currentSpeed > driving.maxSpeed + 20f);
		Player.RunFor(1f);
		ThrottleTrigger throttle = Zone<ThrottleTrigger>(kart);
		throttle.ThrottleMaxSpeed = 50f;
		throttle.ThrottleMinSpeed = 45f;
		Player.RunFor(1.5f);
		// The throttle zone swaps maxSpeed for its own 50 and holds speed between its minimum of
		// 45 and just over its maximum.
		Assert.Equal(50f, driving.maxSpeed);
		Assert.InRange(driving.currentSpeed, 45f, 51f);
		// Rolled 30°, up.y is about 0.87. In a sail zone it is brought back toward level (at least
		// 0.97 but not yet 1 after a second), and the cap returns to 100. A LevelCar component is
		// present meanwhile and gone about two seconds in.
		kart.transform.rotation = Quaternion.Euler(0, 0, 30);
		Zone<SailCarTrigger>(kart);
		Player.RunFor(1f);
		Assert.Equal(100f, driving.maxSpeed);
		Assert.InRange(kart.transform.up.y, 0.97f, 0.999f);
		Assert.NotNull(kart.GetComponent<LevelCar>());
		Player.RunFor(1.1f);
		Assert.Null(kart.GetComponent<LevelCar>());
		// A barrier bounces a kart on the ground, not one in the air.
		kart.transform.position = new Vector3(0, 20.5f, 60);
		kart.transform.rotation = Quaternion.Euler(0, 60, 0);
		Zone<BounceCarTrigger>(kart);
		Player.Step();
		Assert.Equal(60f, kart.transform.eulerAngles.y, 1);
		// On the ground at heading 90, the bounce turns the kart toward its next gate, ignoring
		// height, and keeps 80% of its speed.
		kart.transform.position = new Vector3(0, 0.5f, 60);
		kart.transform.rotation = Quaternion.Euler(0, 90, 0);
		kart.rigidbody.velocity = kart.transform.forward * driving.currentSpeed;
		float speed = driving.currentSpeed;
		Zone<BounceCarTrigger>(kart);
		Player.Step();
		Vector3 toGate = kart.GetComponent<Racer>().RacerInfo.nextGate.position - kart.transform.position;
		toGate.y = 0;
		Assert.InRange(Vector3.Angle(kart.transform.forward, toGate), 0f, 1f);
		Assert.Equal(0.8f * speed, kart.rigidbody.velocity.magnitude, 0);
		// The falling zone puts the kart exactly on pointToUse, at that point's 180° heading and
		// with no velocity.
		GameObject point = Scenes.Show(Scenes.Node("FallPoint", null, 60, 0.5f, 60));
		point.transform.rotation = Quaternion.Euler(0, 180, 0);
		Zone<FallingTrigger>(kart).pointToUse = point.transform;
		Player.Step();
		Assert.Equal(point.transform.position, kart.transform.position);
		Assert.Equal(180f, kart.transform.eulerAngles.y, 1);
		Assert.Equal(Vector3.zero, kart.rigidbody.velocity);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void DrivingAwayFromTheNextGateShowsWrongWayAndAFlippedKartIsPutBackAtTheNearestGate()
	{
		RaceUnderWay();
		GameObject kart = PlayerKart;
		UISprite wrongWay = GameObject.Find("spr_WrongWay").GetComponent<UISprite>();
		// Facing backwards, the wrong-way sign stays off through 2.5 s and is on by 3.5 s; turning
		// round clears it within 0.2 s.
		kart.transform.rotation = Quaternion.Euler(0, 180, 0);
		Player.Press(KeyCode.UpArrow);
		Player.RunFor(2.5f);
		Assert.False(wrongWay.enabled);
		Player.RunFor(1f);
		Assert.True(wrongWay.enabled);
		kart.transform.rotation = Quaternion.identity;
		kart.rigidbody.velocity = -kart.rigidbody.velocity;
		Player.RunFor(0.2f);
		Assert.False(wrongWay.enabled);
		Player.Release(KeyCode.UpArrow);
		kart.rigidbody.velocity = Vector3.zero;
		// Rolled 150° and stopped, the kart is upside down. It stays so through 2.9 s, and by 3.1
		// s it is upright on the gate nearest where it lay. The scan uses strict less-than, so
		// ties go to the earlier gate.
		kart.transform.rotation = Quaternion.Euler(0, 0, 150);
		Vector3 nearest = Scenes.TrackGates[0];
		foreach (Vector3 gate in Scenes.TrackGates)
		{
			nearest = Vector3.Distance(kart.transform.position, gate) < Vector3.Distance(kart.transform.position, nearest) ? gate : nearest;
		}
		Player.RunFor(2.9f);
		Assert.True(kart.transform.up.y < 0);
		Player.RunFor(0.2f);
		Assert.Equal(nearest, kart.transform.position);
		Assert.Equal(1f, kart.transform.up.y, 3);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AIKartsFollowTheirPathLapAfterLap()
	{
		RaceUnderWay();
		GameObject[] karts = GameObject.FindGameObjectsWithTag("AI-Racer");
		// Every AI must reach lap 2 within 20 s, which takes a full circuit of its waypoints.
		Assert.True(Player.RunUntil(() => Array.TrueForAll(karts, kart => kart.GetComponent<Racer>().RacerInfo.currentLap >= 2), 20f));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AIRubberBandsRespawnsWhenStuckSwitchesAvoidanceAndTakesTriggerWaypoints()
	{
		RaceUnderWay();
		GameObject ai = GameObject.Find("TheSwizz-AI");
		AIDriverController brain = ai.GetComponent<AIDriverController>();
		RacerData player = PlayerKart.GetComponent<Racer>().RacerInfo, rival = ai.GetComponent<Racer>().RacerInfo;
		// Banding that starts before the player kart is there takes it up once it appears.
		GameObject playerKart = PlayerKart;
		UnityEngine.Object.Destroy(ai.GetComponent<RubberBanding>());
		playerKart.tag = "Untagged";
		ai.AddComponent<RubberBanding>();
		Player.Step(2);
		playerKart.tag = "PlayerCar";
		Player.RunFor(1f);
		// Two laps behind the player, the rival goes FAST with a target of 115; two laps ahead, it
		// goes SLOW at 85; on the same lap, NORMAL.
		player.currentLap = 3;
		rival.currentLap = 1;
		Player.Step(3);
		Assert.Equal(AIDriverController.SPEED_STATE.FAST, brain.GetSpeedState());
		Assert.Equal(115f, brain.GetTargetSpeed(), 1);
		player.currentLap = 1;
		rival.currentLap = 3;
		Player.Step(3);
		Assert.Equal(AIDriverController.SPEED_STATE.SLOW, brain.GetSpeedState());
		Assert.Equal(85f, brain.GetTargetSpeed(), 1);
		player.currentLap = 2;
		rival.currentLap = 2;
		Player.Step(3);
		Assert.Equal(AIDriverController.SPEED_STATE.NORMAL, brain.GetSpeedState());
		// A boost raises the AI's speed to half again its target, no further.
		ai.GetComponent<AIDriverMotor>().AddBoostModifier(100);
		float top = 0f;
		// The predicate always returns false, so RunUntil runs the full two seconds while keeping
		// the peak speed.
		Player.RunUntil(() => { top = Mathf.Max(top, brain.m_currentSpeed); return false; }, 2f);
		Assert.Equal(150f, top, 1);

		Assert.False(brain.useObstacleAvoidance);
		Zone<SwitchDriveModeTrigger>(ai);
		Player.Step();
		Assert.True(brain.useObstacleAvoidance);

		// With waypointRadius at 0, only the trigger can move the AI on. Components are added
		// while the target is inactive and start when Scenes.Show activates it; the waypoint then
		// hides its renderer, and its speed of 50 becomes the AI's target.
		brain.waypointRadius = 0f;
		int index = brain.currentWaypoint;
		GameObject target = brain.GetCurrentWaypoint().gameObject;
		target.active = false;
		MeshRenderer look = target.AddComponent<MeshRenderer>();
		AIWaypoint waypoint = target.AddComponent<AIWaypoint>();
		waypoint.useTrigger = true;
		waypoint.speed = 50;
		Scenes.Show(target);
		Assert.False(look.enabled);
		Assert.Equal(50f, brain.GetTargetSpeed(), 1);
		ai.transform.position = target.transform.position;
		ai.rigidbody.velocity = Vector3.zero;
		Player.Step();
		// Reaching the trigger advances the index by one, wrapping after the last gate.
		Assert.Equal((index + 1) % Scenes.TrackGates.Length, brain.currentWaypoint);

		// With its motor off and stranded off the track, the AI stays put through 4.8 s. By 5.2 s
		// it is respawned on its current waypoint, facing the next one.
		ai.GetComponent<AIDriverMotor>().enabled = false;
		ai.rigidbody.velocity = Vector3.zero;
		ai.transform.position = new Vector3(300, 0.5f, 300);
		Player.RunFor(4.8f);
		Assert.Equal(new Vector3(300, 0.5f, 300), ai.transform.position);
		Player.RunFor(0.4f);
		Transform at = brain.GetCurrentWaypoint(), next = brain.waypoints[(brain.currentWaypoint + 1) % brain.waypoints.Count];
		Assert.Equal(at.position, ai.transform.position);
		Assert.InRange(Vector3.Angle(ai.transform.forward, next.position - at.position), 0f, 0.5f);
		Assert.Empty(Player.Errors);
	}

	static string Hud(string name)
	{
		GameObject widget = GameObject.Find(name);
		// Gives the label text when the widget has a UILabel, otherwise its UISprite's spriteName.
		return widget.GetComponent<UILabel>() ? widget.GetComponent<UILabel>().text : widget.GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void GatesCountTheLapRecordItsTimeAndTheHudShowsTimeLapAndPosition()
	{
		RaceScenes(2);
		RaceUnderWay();
		RacerData data = PlayerKart.GetComponent<Racer>().RacerInfo;
		Assert.Equal("Lap 1/2", Hud("Driver_lap"));
		// In a two-lap race the first lap time is logged on crossing the line. That moves the
		// racer to lap 2, gate 0, and the label to Final lap.
		Assert.True(DriveUntil(() => GameManager.Instance.LapTimes.Count == 1, 25f));
		Assert.Equal(2, data.currentLap);
		Assert.Equal(0, data.currentGate);
		Assert.InRange(GameManager.Instance.CurrentTime - (float)GameManager.Instance.LapTimes[0], 0f, 0.05f);
		Assert.InRange((float)GameManager.Instance.LapTimes[0], 8f, 20f);
		Assert.Equal("Final lap", Hud("Driver_lap"));
		Assert.Equal(GameManager.TimeValueToDisplay(GameManager.Instance.CurrentTime), Hud("Driver_time"));
		Assert.Equal("Position_" + data.PollPosition, Hud("Driver_position"));
		List<RacerData> order = Track.TrackData.SugarRacers;
		// SugarRacers is in race order: PollPosition is index + 1, and each racer is behind the
		// one before on lap, then gate, then is no nearer its next gate. At i = 0 the entry is
		// compared with itself, which holds.
		for (int i = 0; i < order.Count; i++)
		{
			Assert.Equal(i + 1, order[i].PollPosition);
			RacerData ahead = order[Math.Max(i - 1, 0)];
			Assert.True(ahead.currentLap > order[i].currentLap || ahead.currentLap == order[i].currentLap && (ahead.currentGate > order[i].currentGate || ahead.currentGate == order[i].currentGate && ahead.distanceToNext <= order[i].distanceToNext));
		}
		Assert.Empty(Player.Errors);
	}

	/// <summary>Puts the kart on the gate of that number (0 is the start line) and lets the gate see it.</summary>
	static void OnGate(GameObject kart, int gate)
	{
		// The kart is set 0.5 below the gate point, and one step lets the gate's trigger register
		// it.
		kart.transform.position = Scenes.TrackGates[gate] - new Vector3(0, 0.5f, 0);
		Player.Step();
	}

	[Fact]
	public void PositionsSortByLapGateAndDistanceAndBackwardsOverTheLineTakesTheLapBack()
	{
		BootToMainMenu();
		StartCupRace();
		GameObject kart = PlayerKart;
		RacerData data = kart.GetComponent<Racer>().RacerInfo;
		Dictionary<string, RacerData> racers = new Dictionary<string, RacerData>();
		// Putting every racer on lap 2, gate 1 lets the few edits below alone decide the order,
		// which one step re-ranks.
		foreach (RacerData racer in Track.TrackData.SugarRacers)
		{
			racers[racer.Identity] = racer;
			racer.currentLap = 2;
			racer.currentGate = 1;
		}
		// Rumple a lap ahead; Swizz a gate further on though far from its next gate; Rancis nearer its next gate than the player.
		racers["Rumple-AI"].currentLap = 3;
		racers["TheSwizz-AI"].currentGate = 3;
		GameObject.Find("TheSwizz-AI").transform.position = new Vector3(0, 0.5f, 100);
		Player.Step();
		Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { racers["Rumple-AI"].PollPosition, racers["TheSwizz-AI"].PollPosition, racers["Rancis-AI"].PollPosition, data.PollPosition });
		Assert.Equal(4, GameManager.Instance.PlayerPosition);

		// Lap 0 and gate -1 put the kart before the start line, so crossings after Go are counted
		// from scratch.
		data.currentLap = 0;
		data.currentGate = -1;
		CountdownToGo();
		Player.RunFor(2.1f);
		OnGate(kart, 0);
		OnGate(kart, 1);
		Assert.Equal(1, data.currentLap);
		OnGate(kart, 0);
		Assert.Equal(0, data.currentLap);
		// On backwards over the last gate takes no second lap; forward over the line gives the lap back, and the next lap ends there.
		OnGate(kart, Scenes.TrackGates.Length - 1);
		OnGate(kart, 0);
		Assert.Equal(1, data.currentLap);
		// gate % Length turns the final step into gate 0, closing one lap: lap 2 and exactly one
		// lap time.
		for (int gate = 1; gate <= Scenes.TrackGates.Length; gate++)
		{
			OnGate(kart, gate % Scenes.TrackGates.Length);
		}
		Assert.Equal(2, data.currentLap);
		Assert.Single(GameManager.Instance.LapTimes);
		Assert.Equal("Lap 2/3", Hud("Driver_lap"));
		OnGate(kart, Scenes.TrackGates.Length - 1);
		Assert.Equal(1, data.currentLap);
		OnGate(kart, 0);
		Assert.Equal(2, data.currentLap);
		Assert.Single(GameManager.Instance.LapTimes);
		Assert.Equal(2, GameManager.Instance.PlayerCurrentLap);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void LastLapFinishesWithFireworksCameraEventDrivenCopyTimesAndPositionsThenPostRace()
	{
		// With one lap, the first crossing of the line finishes the race.
		RaceScenes(1);
		BootToMainMenu();
		StartCupRace();
		CountdownToGo();
		ParticleSystem fireworks = GameObject.Find("Fireworks").particleSystem;
		Assert.False(fireworks.enableEmission);
		Assert.True(DriveUntil(() => Reactions.State == "Finished", 30f));
		float finish = Time.time;
		Assert.True(fireworks.enableEmission);
		Assert.Contains("FINISHED_RACE", GameObject.Find("CameraManager").GetComponent<PlayMakerFSM>().Fsm.EventLog);
		// Entry 0 takes position 1 and the stopped race time. Positions 1 to 4 each appear once,
		// and no time is earlier than entry 0's.
		Assert.Equal(1, GameManager.Instance.RacePositions[0]);
		Assert.Equal(new[] { 1, 2, 3, 4 }, new SortedSet<int>(GameManager.Instance.RacePositions));
		Assert.Equal(GameManager.Instance.CurrentTime, GameManager.Instance.RaceTime[0]);
		Assert.All(GameManager.Instance.RaceTime, time => Assert.True(time >= GameManager.Instance.RaceTime[0]));
		// One frame after the finish no kart is tagged PlayerCar, and an AI-driven, unconstrained
		// Taffyta-AI(Clone) is in the scene.
		Player.Step();
		Assert.Null(GameObject.FindWithTag("PlayerCar"));
		GameObject copy = GameObject.Find("Taffyta-AI(Clone)");
		Assert.True(copy.GetComponent<AIDriverMotor>().enabled);
		Assert.Equal(RigidbodyConstraints.None, copy.rigidbody.constraints);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == Scenes.PostRaceScene, 4f));
		// The post-race scene comes about 3 s after the finish, with the race marked inactive.
		Assert.Equal(3f, Time.time - finish, 1);
		Assert.False(GameManager.Instance.RaceActive);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ProtoButtonsDriveTheRaceManagerCancelLeavesForTheMainMenuAndAnyKeyForTheResults()
	{
		RaceUnderWay();
		GameObject tools = Scenes.Node("ProtoButton");
		RaceProtoDrivers driver = tools.AddComponent<RaceProtoDrivers>();
		Scenes.Show(tools);
		int position = GameManager.Instance.PlayerPosition;
		// The flag set before each click picks the action: PositionUp moves the player up one
		// place, TimerStop freezes the timer and TimerStart restarts it from zero.
		driver.PositionUp = true;
		Hands.Click(tools);
		Assert.Equal(position - 1, GameManager.Instance.PlayerPosition);
		driver.PositionUp = false;
		driver.TimerStop = true;
		Hands.Click(tools);
		float stopped = GameManager.Instance.CurrentTime;
		Player.RunFor(0.5f);
		Assert.Equal(stopped, GameManager.Instance.CurrentTime);
		driver.TimerStop = false;
		driver.TimerStart = true;
		Hands.Click(tools);
		Player.RunFor(0.5f);
		Assert.Equal(0.5f, GameManager.Instance.CurrentTime, 1);
		// CancelRace reaches the main menu on the next frame, with the race and its HUD turned
		// off.
		GameManager.Instance.CancelRace();
		Player.Step();
		Assert.Equal(Scenes.MainMenuScene, Application.loadedLevelName);
		Assert.False(GameManager.Instance.RaceActive);
		Assert.False(GameManager.Instance.RaceHUD.active);
		Assert.Empty(Player.Errors);
		// On the main menu the controller changes nothing for two frames without input; a key
		// press then loads the post-race scene.
		Scenes.Show(Scenes.Node("ProtoController")).AddComponent<RaceProtoController>();
		Player.Step(2);
		Assert.Equal(Scenes.MainMenuScene, Application.loadedLevelName);
		Player.Press(KeyCode.A);
		Player.Step();
		Assert.Equal(Scenes.PostRaceScene, Application.loadedLevelName);
	}
}
