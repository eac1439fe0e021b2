using UnityEngine;

/// <summary>The player's hands: clicks on buttons, key taps and holds, steering toward the next gate.</summary>
public static class Hands
{
	/// <summary>Clicks a button: NGUI sends OnClick to the clicked object (no frame is stepped).</summary>
	public static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
	}

	/// <summary>Clicks the active object of that name.</summary>
	public static void Click(string name)
	{
		Click(GameObject.Find(name));
	}

	/// <summary>Presses a key for one frame and releases it (GetKeyDown, then GetKeyUp).</summary>
	public static void Tap(KeyCode key)
	{
		Player.Press(key);
		Player.Step();
		Player.Release(key);
		Player.Step();
	}

	/// <summary>The gate the kart must cross next, as its race data says.</summary>
	public static Transform NextGate(GameObject kart)
	{
		RacerData data = kart.GetComponent<Racer>().RacerInfo;
		return data == null ? null : data.nextGate;
	}

	/// <summary>
	/// One frame of driving: the steering axis set toward the next gate (full lock past 30 degrees
	/// off) and the throttle key held; in a sharp turn at speed the brake key is held instead, which
	/// drifts the kart (a tighter turn that charges a boost released on the straight).
	/// </summary>
	public static void DriveTowardNextGate(GameObject kart)
	{
		Transform gate = NextGate(kart);
		float angle = 0f;
		if (gate != null)
		{
			Vector3 forward = kart.transform.forward;
			Vector3 toGate = gate.position - kart.transform.position;
			angle = Mathf.Atan2(forward.z * toGate.x - forward.x * toGate.z, forward.x * toGate.x + forward.z * toGate.z) * Mathf.Rad2Deg;
			Player.SetAxis("Horizontal", Mathf.Clamp(angle / 30f, -1f, 1f));
		}
		NewDriving driving = kart.GetComponent<NewDriving>();
		bool drift = driving != null && Mathf.Abs(angle) > 25f && driving.currentSpeed > driving.driftMinSpeed;
		Hold(drift ? KeyCode.DownArrow : KeyCode.UpArrow, drift ? KeyCode.UpArrow : KeyCode.DownArrow);
		Player.Step();
	}

	/// <summary>Holds one key and lets go of the other.</summary>
	public static void Hold(KeyCode key, KeyCode other)
	{
		if (Input.GetKey(other))
		{
			Player.Release(other);
		}
		if (!Input.GetKey(key))
		{
			Player.Press(key);
		}
	}

	/// <summary>Lets go of the wheel and the throttle.</summary>
	public static void LetGo()
	{
		Player.Release(KeyCode.UpArrow);
		Player.Release(KeyCode.DownArrow);
		Player.ClearAxes();
	}
}
