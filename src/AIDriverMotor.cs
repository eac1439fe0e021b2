using UnityEngine;

/// <summary>
/// Moves an AI kart the way AIDriverController asks: turns it toward the current waypoint and sets
/// its Rigidbody's velocity along its heading each fixed step, with boost, spin-out and stick as
/// on the player's NewDriving. FreezeAI switches it off until the start.
/// </summary>
[RequireComponent(typeof(AIDriverController))]
public class AIDriverMotor : MonoBehaviour
{
	public float acceleration = 40f;
	public float braking = 80f;
	public float boostAcceleration = 120f;
	// Cap while a boost runs, as a ratio of the controller's target speed.
	public float boostSpeedRatio = 1.5f;
	// Degrees a second.
	public float turnSpeed = 120f;

	public float stickSpeedRatio = 0.3f;
	public float stickDuration = 2f;
	public float slideOutDuration = 1f;
	// Degrees a second; times slideOutDuration it is whole turns, so the kart ends facing the way it started.
	public float slideOutTurnSpeed = 720f;

	private AIDriverController controller;
	private int boostFrames = 0;
	private float stickTimer = 0f;
	private float slideOutTimer = 0f;

	void Awake()
	{
		controller = GetComponent<AIDriverController>();
	}

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		float speed = Vector3.Dot(rigidbody.velocity, transform.forward);
		float angle = controller.GetSteerAngle();

		// Sharp turns are taken slower, down to a third of the speed for a waypoint behind.
		float target = controller.GetTargetSpeed() * (1f - Mathf.Abs(angle) / 270f);
		if(boostFrames > 0)
		{
			boostFrames--;
			target = controller.GetTargetSpeed() * boostSpeedRatio;
			// Speed gained under the boost stops at its cap.
			speed = Mathf.Max(speed, Mathf.Min(target, speed + boostAcceleration * dt));
		}
		if(stickTimer > 0)
		{
			stickTimer -= dt;
			target = Mathf.Min(target, controller.GetTargetSpeed() * stickSpeedRatio);
		}

		if(slideOutTimer > 0)
		{
			// Spinning out: the kart loses speed and turns round; the last step only turns for the time left.
			transform.Rotate(0, slideOutTurnSpeed * Mathf.Min(dt, slideOutTimer), 0);
			slideOutTimer -= dt;
			speed = Mathf.MoveTowards(speed, 0, braking * dt);
		}
		else
		{
			speed = speed < target ? Mathf.Min(target, speed + acceleration * dt) : Mathf.Max(target, speed - braking * dt);
			transform.Rotate(0, Mathf.Clamp(angle, -turnSpeed * dt, turnSpeed * dt), 0);
		}

		rigidbody.velocity = transform.forward * speed;
		controller.m_currentSpeed = speed;
	}

	public void AddBoostModifier(int frames)
	{
		boostFrames += frames;
	}

	public void StartSlideOut()
	{
		slideOutTimer = slideOutDuration;
	}

	public void StartWheelStick()
	{
		stickTimer = stickDuration;
	}
}
