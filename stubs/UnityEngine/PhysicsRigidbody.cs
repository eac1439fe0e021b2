// Stand-in for Unity's UnityEngine.Rigidbody (headless; see README).
using System;

namespace UnityEngine
{
	// Velocity moves the body each fixed step (no gravity, no contact forces); constraints freeze world axes.
	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public bool isKinematic;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// Forces are turned into a velocity change over one fixed step at once.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				velocity = velocity + VelocityChange(force, mode);
		}

		// Pushes away from the explosion, whose centre is lowered by upwardsModifier (which lifts the body);
		// the force falls off linearly to nothing at explosionRadius (a radius of 0 reaches everywhere).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			Vector3 centre = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
			Vector3 direction = (transform.position - centre).normalized;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce(direction * (explosionForce * falloff), mode);
		}

		private Vector3 VelocityChange(Vector3 amount, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return amount * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
				case ForceMode.Impulse: return amount * (1f / mass);
				default: return amount;
			}
		}

		// One fixed step of motion.
		internal void Simulate(float deltaTime)
		{
			if (isKinematic)
				return;
			velocity = velocity * Math.Max(0f, 1f - drag * deltaTime);
			angularVelocity = angularVelocity * Math.Max(0f, 1f - angularDrag * deltaTime);
			velocity = Freeze(velocity, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
			angularVelocity = Freeze(angularVelocity, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
			if (velocity.x != 0f || velocity.y != 0f || velocity.z != 0f)
				transform.position = transform.position + velocity * deltaTime;
			float speed = angularVelocity.magnitude;
			if (speed > 0f)
			{
				// Turn about the world axis of angularVelocity by speed * deltaTime radians.
				Vector3 axis = angularVelocity * (1f / speed);
				float half = speed * deltaTime * 0.5f;
				float sine = (float)Math.Sin(half);
				Quaternion turn = new Quaternion(axis.x * sine, axis.y * sine, axis.z * sine, (float)Math.Cos(half));
				transform.rotation = turn * transform.rotation;
			}
		}

		private Vector3 Freeze(Vector3 value, RigidbodyConstraints freezeX, RigidbodyConstraints freezeY, RigidbodyConstraints freezeZ)
		{
			return new Vector3((constraints & freezeX) != 0 ? 0f : value.x, (constraints & freezeY) != 0 ? 0f : value.y, (constraints & freezeZ) != 0 ? 0f : value.z);
		}
	}
}
