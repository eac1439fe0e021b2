using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's kart: the Vertical axis accelerates, brakes and reverses, the Horizontal axis
/// steers. The kart is driven by setting its Rigidbody's velocity along its heading each fixed step,
/// so anything that changes that velocity (bounces, explosions, respawns) changes its speed too.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class NewDriving : MonoBehaviour
{
	public delegate void BoostActivationHandler(bool isBoosting);
	public static event BoostActivationHandler onBoost;

	// Signed speed along the kart's heading; negative when reversing.
	public float currentSpeed = 0f;
	public float maxSpeed = 100f;
	// Cap while a boost runs, 1.5 times maxSpeed by default.
	public float MaxExtrem = 150f;

	public float acceleration = 40f;
	public float braking = 80f;
	public float deceleration = 20f;
	public float reverseSpeed = 20f;
	public float boostAcceleration = 120f;
	// Degrees a second at full lock once the kart moves at driftMinSpeed or faster.
	public float turnSpeed = 90f;

	// Drift meter: fixed frames spent braking while steering at speed, up to MaxBoost; released,
	// it turns into as many frames of boost.
	public int slideTime = 0;
	public int MaxBoost = 60;
	public float driftMinSpeed = 30f;
	public float driftTurnFactor = 1.5f;

	// While sticking the kart slows toward stickSpeedRatio of maxSpeed.
	public bool IsSticking = false;
	public float stickSpeedRatio = 0.3f;
	public float stickDuration = 2f;

	public float slideOutDuration = 1f;
	// Degrees a second; times slideOutDuration it is whole turns, so the kart ends facing the way it started.
	public float slideOutTurnSpeed = 720f;

	// Ground is looked for down to this far below the kart's origin; layer 3 (the karts) is not hit.
	public float groundDistance = 1.5f;

	private int boostFrames = 0;
	private float stickTimer = 0f;
	private float slideOutTimer = 0f;
	private List<AudioSource> pausedSources = new List<AudioSource>();

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		float throttle = Input.GetAxis("Vertical");
		float steer = Input.GetAxis("Horizontal");

		currentSpeed = Vector3.Dot(rigidbody.velocity, transform.forward);
		float startSpeed = currentSpeed;

		bool drifting = slideOutTimer <= 0 && throttle < 0 && Mathf.Abs(steer) > 0.5f && currentSpeed > driftMinSpeed;
		if(drifting)
		{
			slideTime = Mathf.Min(slideTime + 1, MaxBoost);
		}
		else if(slideTime > 0)
		{
			AddBoostModifier(slideTime);
			slideTime = 0;
		}

		float cap = maxSpeed;
		if(boostFrames > 0)
		{
			cap = MaxExtrem;
			currentSpeed += boostAcceleration * dt;
			boostFrames--;
			if(boostFrames == 0 && onBoost != null)
			{
				onBoost(false);
			}
		}

		if(slideOutTimer > 0)
		{
			// Spinning out: no control, the kart loses speed and turns round; the last step only turns for the time left.
			Turn(slideOutTurnSpeed * Mathf.Min(dt, slideOutTimer));
			slideOutTimer -= dt;
			currentSpeed = Mathf.MoveTowards(currentSpeed, 0, braking * dt);
			steer = 0;
		}
		else if(throttle > 0)
		{
			currentSpeed += acceleration * throttle * dt;
		}
		else if(throttle < 0 && !drifting)
		{
			// Brakes while rolling forward, then reverses.
			currentSpeed += (currentSpeed > 0 ? braking : acceleration) * throttle * dt;
		}
		else
		{
			currentSpeed = Mathf.MoveTowards(currentSpeed, 0, deceleration * dt);
		}

		if(stickTimer > 0)
		{
			stickTimer -= dt;
			if(stickTimer <= 0)
			{
				IsSticking = false;
			}
		}
		if(IsSticking || stickTimer > 0)
		{
			cap = Mathf.Min(cap, maxSpeed * stickSpeedRatio);
		}

		// Speed gained this step stops at the cap; a kart already above it brakes down to it.
		if(currentSpeed > cap)
		{
			currentSpeed = Mathf.Max(cap, Mathf.Min(currentSpeed, startSpeed - braking * dt));
		}
		currentSpeed = Mathf.Max(currentSpeed, -reverseSpeed);

		// Steering needs speed, and turns the other way when reversing.
		Turn(steer * turnSpeed * (drifting ? driftTurnFactor : 1f) * Mathf.Clamp(currentSpeed / driftMinSpeed, -1f, 1f) * dt);

		rigidbody.velocity = transform.forward * currentSpeed;
	}

	private void Turn(float degrees)
	{
		// FreezeCar locks the yaw during the countdown.
		if((rigidbody.constraints & RigidbodyConstraints.FreezeRotationY) == 0)
		{
			transform.Rotate(0, degrees, 0);
		}
	}

	public void AddBoostModifier(int frames)
	{
		if(boostFrames == 0 && frames > 0 && onBoost != null)
		{
			onBoost(true);
		}
		boostFrames += frames;
	}

	public bool IsGrounded()
	{
		// The ray starts half a unit above the origin so ground right under the wheels is hit.
		return Physics.Raycast(transform.position + transform.up * 0.5f, -transform.up, groundDistance + 0.5f, -9);
	}

	public void StartSlideOut()
	{
		slideOutTimer = slideOutDuration;
		slideTime = 0;
	}

	public void StartWheelStick()
	{
		stickTimer = stickDuration;
		IsSticking = true;
	}

	public void PauseSounds(bool pause)
	{
		if(pause)
		{
			pausedSources.Clear();
			foreach(AudioSource source in GetComponentsInChildren<AudioSource>())
			{
				if(source.isPlaying)
				{
					source.Pause();
					pausedSources.Add(source);
				}
			}
		}
		else
		{
			// Only the sources this paused play again.
			foreach(AudioSource source in pausedSources)
			{
				if(source)
				{
					source.Play();
				}
			}
			pausedSources.Clear();
		}
	}
}
