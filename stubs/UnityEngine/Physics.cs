// Stand-in for Unity's UnityEngine.Physics (headless; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The least that delivers contacts: bodies move by their velocity, colliders are world-space boxes.
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		// Pairs touching after the last step; the value says whether it is a trigger contact.
		private static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

		// Called by the frame loop after FixedUpdate: moves the bodies, then sends the contact messages.
		internal static void Simulate()
		{
			foreach (Rigidbody body in new List<Rigidbody>(Object.AllLive<Rigidbody>()))
				if (body.gameObject.active)
					body.Simulate(Time.fixedDeltaTime);

			List<Collider> colliders = Participants();
			Bounds[] bounds = new Bounds[colliders.Count];
			Rigidbody[] bodies = new Rigidbody[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				bounds[i] = colliders[i].bounds;
				bodies[i] = colliders[i].attachedRigidbody;
			}
			List<(string, Collider, Collider)> messages = new List<(string, Collider, Collider)>();
			Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider first = colliders[i], second = colliders[j];
					// As in Unity: a contact needs a Rigidbody, and the colliders of one body never meet each other.
					if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j]))
						continue;
					bool trigger = first.isTrigger || second.isTrigger;
					if (!trigger && !((bodies[i] != null && !bodies[i].isKinematic) || (bodies[j] != null && !bodies[j].isKinematic)))
						continue;
					if (!bounds[i].Intersects(bounds[j]))
						continue;
					(Collider, Collider) pair = (first, second);
					bool before = contacts.ContainsKey(pair);
					if (!before && contacts.ContainsKey((second, first)))
					{
						pair = (second, first);
						before = true;
					}
					touching[pair] = trigger;
					if (trigger)
						messages.Add((before ? "OnTriggerStay" : "OnTriggerEnter", pair.Item1, pair.Item2));
					else if (!before)
						messages.Add(("OnCollisionEnter", pair.Item1, pair.Item2));
				}
			}
			// Pairs that parted while both still take part; a destroyed or switched-off collider is dropped silently, as in Unity.
			HashSet<Collider> present = new HashSet<Collider>(colliders);
			foreach (KeyValuePair<(Collider, Collider), bool> contact in contacts)
				if (contact.Value && !touching.ContainsKey(contact.Key) && present.Contains(contact.Key.Item1) && present.Contains(contact.Key.Item2))
					messages.Add(("OnTriggerExit", contact.Key.Item1, contact.Key.Item2));
			contacts = touching;

			foreach ((string message, Collider first, Collider second) in messages)
			{
				bool collision = message == "OnCollisionEnter";
				Deliver(first, message, collision ? new Collision(second) : (object)second);
				Deliver(second, message, collision ? new Collision(first) : (object)first);
			}
		}

		// To the collider's object, and to its Rigidbody's object when that is another (parent) object.
		private static void Deliver(Collider receiver, string message, object argument)
		{
			if (receiver.gameObject == null)
				return;
			receiver.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = receiver.attachedRigidbody;
			if (body != null && body.gameObject != receiver.gameObject)
				body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}

		private static List<Collider> Participants()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Collider collider in Object.AllLive<Collider>())
				if (collider.TakesPart)
					colliders.Add(collider);
			return colliders;
		}

		// Wheels are rays of their own in Unity: queries never return them.
		private static bool Queryable(Collider collider, int layerMask)
		{
			return !(collider is WheelCollider) && (layerMask & (1 << collider.gameObject.layer)) != 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in Participants())
			{
				// Layer 2 (Ignore Raycast) is never hit; a ray starting inside a collider does not hit it.
				if (collider.gameObject.layer == 2 || !Queryable(collider, layerMask))
					continue;
				float entry;
				Vector3 normal;
				if (collider.bounds.RayEntry(ray, out entry, out normal) && entry <= distance)
				{
					distance = entry;
					hitInfo = new RaycastHit();
					hitInfo.point = ray.GetPoint(entry);
					hitInfo.normal = normal;
					hitInfo.distance = entry;
					hitInfo.collider = collider;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hitInfo;
			return Raycast(ray, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hitInfo;
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		// Colliders whose bounds touch the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider collider in Participants())
			{
				if (!Queryable(collider, layerMask))
					continue;
				Vector3 offset = collider.bounds.ClosestPoint(position) - position;
				if (offset.sqrMagnitude <= radius * radius)
					found.Add(collider);
			}
			return found.ToArray();
		}
	}
}
