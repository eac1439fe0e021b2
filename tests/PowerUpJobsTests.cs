/*
 * Exercises power-ups during a cup race: picking up and using them, what each attack does to
 * karts, the factory's ids, the HUD's search, flash and hold cycle, and when AI karts use theirs.
 * Attacks links each attack component's class name to its HUD sprite and to the name of what it
 * leaves on the track. Held uses it to find what a kart carries, and Use uses it to find what a
 * power-up left behind. Race starts every test on a running cup race.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PowerUpJobsTests : World
{
	// Attack component -> HUD sprite and what the key leaves on the track (null: a boost).
	static readonly Dictionary<string, string[]> Attacks = new Dictionary<string, string[]>
	{
		{ "MissileAttack", new[] { "HUD_Missile", "Missile(Clone)" } },
		{ "SeekFirstMissileAttack", new[] { "HUD_Missile", "Missile(Clone)" } },
		{ "SpeedBoost", new[] { "HUD_Boost", null } },
		{ "StickyAttack", new[] { "HUD_Sticky", "StickyBomb(Clone)" } },
		{ "SlipperyAttack", new[] { "HUD_Slippery", "SlipperyBomb(Clone)" } },
		{ "BombAttack", new[] { "HUD_Bomb", "Bomb(Clone)" } },
	};

	/// <summary>
	/// Looked up by tag on each call, so it always reads the current scene.
	/// </summary>
	static HUDPowerUP Hud { get { return GameObject.FindWithTag("HUD-PowerUp").GetComponent<HUDPowerUP>(); } }
	static UISprite HudSprite { get { return GameObject.FindWithTag("PowerUps").GetComponent<UISprite>(); } }

	static void Race()
	{
		BootToMainMenu();
		StartCupRace();
		CountdownToGo();
		// One step after GO so the karts are already driving.
		Player.Step();
	}

	static List<MonoBehaviour> Held(GameObject kart)
	{
		// Only components whose class name is a key of Attacks count as held.
		return new List<MonoBehaviour>(Array.FindAll(kart.GetComponents<MonoBehaviour>(), component => Attacks.ContainsKey(component.GetType().Name)));
	}

	[Fact]
	public void PickupGivesOnePowerUpAndTheKeyUsesIt()
	{
		Race();
		GameObject kart = GameObject.FindWithTag("PlayerCar");
		GameObject[] boxes = GameObject.FindGameObjectsWithTag("CollectBoost");
		// DriveUntil keeps driving until the kart picks up a power-up, for at most 30 s.
		Assert.True(DriveUntil(() => kart.GetComponent<HasPowerUp>().m_HasAPowerUp, 30f));
		float pickedAt = Time.time;
		// The box that was driven through is the one now inactive; it is null if none is.
		GameObject box = Array.Find(boxes, b => !b.active);
		MonoBehaviour held = Assert.Single(Held(kart));
		string[] expected = Attacks[held.GetType().Name];
		// A pickup first puts the HUD into SEARCH, and the kart shows one model.
		Assert.Equal(HUDPowerUP.STATE_POWER_UP.SEARCH, Hud.GetStatePowerUp());
		Assert.Single(ShownModels(kart));
		Assert.NotNull(box);
		Assert.True(DriveUntil(() => box.active, 11f));
		// The box comes back 10 s after the pickup, within 0.05 s.
		Assert.InRange(Time.time - pickedAt, 9.95f, 10.05f);
		Assert.True(DriveUntil(() => Hud.GetStatePowerUp() == HUDPowerUP.STATE_POWER_UP.FLASHING, 1f));
		Assert.Equal(expected[0], HudSprite.spriteName);
		NewDriving driving = kart.GetComponent<NewDriving>();
		Hands.Tap(GameManager.powerUpKey);
		// Speed is read right after the tap and compared five steps later.
		float speed = driving.currentSpeed;
		Player.Step(5);
		Assert.Empty(Held(kart));
		Assert.Empty(ShownModels(kart));
		Assert.False(kart.GetComponent<HasPowerUp>().m_HasAPowerUp);
		Assert.Equal(HUDPowerUP.STATE_POWER_UP.EMPTY, Hud.GetStatePowerUp());
		Assert.Equal("HUD_Empty", HudSprite.spriteName);
		// Off the throttle the kart only speeds up on a boost.
		Assert.True(expected[1] == null ? driving.currentSpeed > speed : GameObject.Find(expected[1]) != null);
		Assert.Empty(Player.Errors);
	}

	static GameObject Target(HomingMissile missile)
	{
		// Reads the private targetObject field by reflection.
		return (GameObject)typeof(HomingMissile).GetField("targetObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(missile);
	}

	/// <summary>The power-up models shown over the kart.</summary>
	static List<string> ShownModels(GameObject kart)
	{
		List<string> shown = new List<string>();
		// The models are the children of the Cart child; only active ones are listed.
		foreach (Transform model in kart.transform.FindChild("Cart"))
		{
			if (model.gameObject.active)
			{
				shown.Add(model.name);
			}
		}
		return shown;
	}

	static int Count(string name)
	{
		// Counts only objects that carry a MeshRenderer with this name.
		return Array.FindAll((MeshRenderer[])UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)), renderer => renderer.name == name).Length;
	}

	/// <summary>The kart is given the attack as a pickup would, and the player presses the key; returns the newest thing it left.</summary>
	static GameObject Use(GameObject kart, string attack)
	{
		kart.AddComponent(attack);
		kart.GetComponent<HasPowerUp>().m_HasAPowerUp = true;
		Player.Step();
		Hands.Tap(GameManager.powerUpKey);
		Assert.False(kart.GetComponent<HasPowerUp>().m_HasAPowerUp);
		// Takes the last match FindObjectsOfType returns, and throws if nothing with that name
		// exists.
		return Array.FindLast((MeshRenderer[])UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)), renderer => renderer.name == Attacks[attack][1]).gameObject;
	}

	static GameObject Collider(RacerData racer)
	{
		// The missiles target the first child of the racer's Colliders object.
		return GameObject.Find(racer.Identity).transform.FindChild("Colliders").GetChild(0).gameObject;
	}

	[Fact]
	public void AttacksHitKarts()
	{
		Race();
		GameObject kart = GameObject.FindWithTag("PlayerCar");
		NewDriving driving = kart.GetComponent<NewDriving>();
		List<RacerData> order = Find<RacetrackManager>().TrackData.SugarRacers;
		int position = kart.GetComponent<Racer>().RacerInfo.PollPosition;
		// Starting third or lower keeps the kart ahead distinct from the leader. SugarRacers is in
		// grid order, so with position 4, index 2 is the kart in third place.
		Assert.True(position > 2);
		// Still on the grid: the missile homes on the kart ahead, the seeking one on the leader.
		HomingMissile missile = Use(kart, "MissileAttack").GetComponent<HomingMissile>();
		Assert.Equal(Collider(order[position - 2]), Target(missile));
		HomingMissile seeking = Use(kart, "SeekFirstMissileAttack").GetComponent<HomingMissile>();
		Assert.Equal(Collider(order[0]), Target(seeking));
		// Destroyed Unity objects compare as false, so this waits for both missiles to be gone.
		Assert.True(Player.RunUntil(() => !missile && !seeking, 4f));
		Assert.Equal(2, Count("Explosion(Clone)"));
		Assert.Equal(2, Count("BurnedRoad(Clone)"));
		// Both karts that were hit get -2 in lastTimeToReachNextWP.
		Assert.Equal(-2f, GameObject.Find(order[position - 2].Identity).GetComponent<AIRespawnController>().lastTimeToReachNextWP);
		Assert.Equal(-2f, GameObject.Find(order[0].Identity).GetComponent<AIRespawnController>().lastTimeToReachNextWP);
		// The kart's rigidbody constraints are cleared within 3 s.
		Assert.True(Player.RunUntil(() => kart.rigidbody.constraints == RigidbodyConstraints.None, 3f));
		// A slick lands behind on the road, grows, and spins the kart backing onto it round to its heading.
		GameObject slick = Use(kart, "SlipperyAttack");
		Player.Step(30);
		// After 30 steps the slick lies at road height and has grown to scale 2.
		Assert.Equal(0f, slick.transform.position.y, 2);
		Assert.Equal(2f, slick.transform.localScale.x, 2);
		Quaternion heading = kart.transform.rotation;
		Player.SetAxis("Vertical", -1);
		Assert.True(Player.RunUntil(() => !slick, 3f));
		Player.RunFor(0.3f);
		// Shortly after the slick is gone, the kart has turned more than 90° and stopped. A
		// further 0.7 s brings it back within 1° of its heading.
		Assert.True(Quaternion.Angle(heading, kart.transform.rotation) > 90f);
		Assert.Equal(0f, driving.currentSpeed, 1);
		Player.RunFor(0.7f);
		Assert.InRange(Quaternion.Angle(heading, kart.transform.rotation), 0f, 1f);
		// A sticky trap holds the kart under 30% of its top speed for two seconds.
		GameObject sticky = Use(kart, "StickyAttack");
		Assert.True(Player.RunUntil(() => driving.IsSticking, 3f));
		Player.SetAxis("Vertical", 1);
		float fastest = 0f;
		// The top speed is tracked only while the kart is stuck.
		Assert.True(Player.RunUntil(() => { fastest = driving.IsSticking ? Mathf.Max(fastest, driving.currentSpeed) : fastest; return !driving.IsSticking; }, 3f));
		// Held to maxSpeed * stickSpeedRatio, to one decimal place.
		Assert.Equal(driving.maxSpeed * driving.stickSpeedRatio, fastest, 1);
		Assert.False(sticky);
		Player.RunFor(1f);
		// Once free, the kart gains more than 10 in one second.
		Assert.True(driving.currentSpeed > fastest + 10f);
		Player.SetAxis("Vertical", -1);
		// Brakes to a stop before the bomb is dropped.
		Assert.True(Player.RunUntil(() => driving.currentSpeed <= 0f, 2f));
		// A bomb blows the kart that runs into it away.
		GameObject bomb = Use(kart, "BombAttack");
		Assert.True(Player.RunUntil(() => !bomb, 3f));
		Assert.Equal(3, Count("Explosion(Clone)"));
		Assert.Equal(3, Count("BurnedRoad(Clone)"));
		// The blast pushes the kart faster than MaxExtrem.
		Assert.True(kart.rigidbody.velocity.magnitude > driving.MaxExtrem);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void FactoryIdsGivePowerUpsHudSpritesAndModels()
	{
		Race();
		HUDPowerUP hud = Hud;
		// With no search time, SEARCH resolves on the next step.
		hud.m_TimeOfSearch = 0f;
		GameObject kart = GameObject.FindWithTag("PlayerCar");
		// Ids 0 to 6. Ids 4 and 6 are both a bomb, and the seeking missile at id 5 uses the
		// missile model.
		string[] attacks = { "MissileAttack", "SpeedBoost", "StickyAttack", "SlipperyAttack", "BombAttack", "SeekFirstMissileAttack", "BombAttack" };
		string[] models = { "MissileAttack", "SpeedBoost", "StickyBomb", "SlipperyBomb", "Bomb", "MissileAttack", "Bomb" };
		for (int id = 0; id < attacks.Length; id++)
		{
			// GetAIPowerUp leaves the HUD EMPTY; GetPowerUp starts SEARCH.
			Assert.Equal(attacks[id], PowerUpFactory.GetAIPowerUp(id));
			Assert.Equal(HUDPowerUP.STATE_POWER_UP.EMPTY, hud.GetStatePowerUp());
			Assert.Equal(attacks[id], PowerUpFactory.GetPowerUp(id));
			Assert.Equal(HUDPowerUP.STATE_POWER_UP.SEARCH, hud.GetStatePowerUp());
			Player.Step();
			Assert.Equal(Attacks[attacks[id]][0], HudSprite.spriteName);
			Assert.Equal(new[] { "Model_" + models[id] + "(Clone)" }, ShownModels(kart));
			// Clears the model and the HUD so the next id starts out empty.
			PowerUpOnPlayer.Instance.Deactivate();
			hud.UsePowerUp();
			Player.Step();
		}
		// A pickup draws among the five power-ups.
		HashSet<int> drawn = new HashSet<int>();
		// A random check: 200 draws must cover 0 to 4 and nothing else.
		for (int i = 0; i < 200; i++)
		{
			drawn.Add(PowerUpSelector.GetPowerUpAny());
		}
		Assert.Equal(new HashSet<int> { 0, 1, 2, 3, 4 }, drawn);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void HudSearchesFlashesHoldsAndEmpties()
	{
		Race();
		HUDPowerUP hud = Hud;
		UISprite sprite = HudSprite;
		// SEARCH lasts 2 s, FLASHING lasts 4 s, and ON holds for 3 s before flashing again.
		hud.m_TimeOfSearch = 2f;
		hud.m_TimeOfFlash = 4f;
		hud.m_flashReminder = 3f;
		// TestHUD turns number keys into HUD power-ups.
		new GameObject("TestHUD").AddComponent<TestHUD>();
		Hands.Tap(KeyCode.Alpha4);
		Assert.Equal(HUDPowerUP.STATE_POWER_UP.SEARCH, hud.GetStatePowerUp());
		float from = Time.time;
		HashSet<string> searched = new HashSet<string>();
		// Collects every sprite shown while searching; it must take 2 s and cycle through all four
		// sprites.
		Assert.True(Player.RunUntil(() => { searched.Add(sprite.spriteName); return hud.GetStatePowerUp() != HUDPowerUP.STATE_POWER_UP.SEARCH; }, 3f));
		Assert.Equal(2f, Time.time - from, 1);
		Assert.True(searched.SetEquals(new[] { "HUD_Missile", "HUD_Boost", "HUD_Sticky", "HUD_Slippery" }));
		Assert.Equal(HUDPowerUP.STATE_POWER_UP.FLASHING, hud.GetStatePowerUp());
		Assert.Equal("HUD_Sticky", sprite.spriteName);
		// A key other than E does nothing once a power-up is held.
		Hands.Tap(KeyCode.Alpha1);
		from = Time.time;
		float dimmest = 1f, brightest = 0f;
		// Flashing lasts 4 s, with alpha swinging from near 0 to near 1.
		Assert.True(Player.RunUntil(() => { dimmest = Mathf.Min(dimmest, sprite.alpha); brightest = Mathf.Max(brightest, sprite.alpha); return hud.GetStatePowerUp() == HUDPowerUP.STATE_POWER_UP.ON; }, 5f));
		Assert.Equal(4f, Time.time - from, 1);
		Assert.InRange(dimmest, 0f, 0.05f);
		Assert.InRange(brightest, 0.95f, 1f);
		float held = sprite.alpha;
		Assert.InRange(held, 0.95f, 1f);
		Assert.Equal("HUD_Sticky", sprite.spriteName);
		from = Time.time;
		// ON holds a steady alpha for 3 s and then flashes again as a reminder.
		Assert.True(Player.RunUntil(() => hud.GetStatePowerUp() == HUDPowerUP.STATE_POWER_UP.FLASHING || sprite.alpha != held, 4f));
		Assert.Equal(HUDPowerUP.STATE_POWER_UP.FLASHING, hud.GetStatePowerUp());
		Assert.Equal(3f, Time.time - from, 1);
		// E uses the power-up and empties the HUD at once.
		Hands.Tap(KeyCode.E);
		Assert.Equal(HUDPowerUP.STATE_POWER_UP.EMPTY, hud.GetStatePowerUp());
		Assert.Equal("HUD_Empty", sprite.spriteName);
		// With no search time, a new power-up shows its sprite straight away.
		hud.m_TimeOfSearch = 0f;
		Hands.Tap(KeyCode.Alpha3);
		Assert.Equal("HUD_Slippery", sprite.spriteName);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AiKartsUseTheirsAfterTheirDelays()
	{
		Race();
		// The first three AI karts each get one attack.
		GameObject[] karts = GameObject.FindGameObjectsWithTag("AI-Racer");
		string[] attacks = { "SpeedBoost", "MissileAttack", "SlipperyAttack" };
		// For each attack, the earliest and latest number of seconds after the start at which the
		// AI may use it.
		float[] earliest = { 7f, 9f, 25f }, latest = { 15f, 20f, 50f }, used = new float[3];
		bool[] cleared = new bool[3];
		float from = Time.time;
		for (int i = 0; i < attacks.Length; i++)
		{
			karts[i].AddComponent(attacks[i]);
			karts[i].GetComponent<HasPowerUp>().m_HasAPowerUp = true;
		}
		Assert.True(Player.RunUntil(() =>
		{
			for (int i = 0; i < attacks.Length; i++)
			{
				// A zero time means not used yet; use is detected when the attack component is
				// removed.
				if (used[i] == 0f && karts[i].GetComponent(attacks[i]) == null)
				{
					used[i] = Time.time - from;
					cleared[i] = !karts[i].GetComponent<HasPowerUp>().m_HasAPowerUp;
				}
			}
			// Runs until all three attacks have been used, for at most 50 s.
			return Array.TrueForAll(used, time => time > 0f);
		}, 50f));
		for (int i = 0; i < attacks.Length; i++)
		{
			Assert.InRange(used[i], earliest[i], latest[i]);
			Assert.True(cleared[i]);
		}
		// Power-ups used by AI karts never touch the player's HUD.
		Assert.Equal(HUDPowerUP.STATE_POWER_UP.EMPTY, Hud.GetStatePowerUp());
		Assert.Empty(Player.Errors);
	}
}
