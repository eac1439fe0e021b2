// Stand-in for Unity's colliders: Collider, BoxCollider, MeshCollider, WheelCollider (headless; see README).
using System;

namespace UnityEngine
{
	// Every collider is reduced to its world-space axis-aligned bounds.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The Rigidbody on this object or the nearest one above it.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform current = transform; current != null; current = current.parent)
				{
					Rigidbody body = current.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		internal bool TakesPart { get { return enabled && gameObject != null && gameObject.active; } }

		// World bounds of a local box: its eight corners through the transform (rotation and scale of every parent).
		protected Bounds WorldBounds(Vector3 localCenter, Vector3 localSize)
		{
			Vector3 half = localSize * 0.5f;
			Bounds world = new Bounds(transform.TransformPoint(localCenter - half), Vector3.zero);
			for (int corner = 1; corner < 8; corner++)
			{
				Vector3 offset = new Vector3((corner & 1) != 0 ? half.x : -half.x, (corner & 2) != 0 ? half.y : -half.y, (corner & 4) != 0 ? half.z : -half.z);
				world.Encapsulate(transform.TransformPoint(localCenter + offset));
			}
			return world;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		public override Bounds bounds { get { return WorldBounds(center, size); } }
	}

	// The host gives the shape as sharedMesh (its local bounds: Mesh.bounds, or the box around Mesh.vertices).
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		public override Bounds bounds { get { return sharedMesh == null ? base.bounds : WorldBounds(sharedMesh.bounds.center, sharedMesh.bounds.size); } }
	}

	public class WheelCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 1f;
		public float suspensionDistance = 0.3f;

		public override Bounds bounds { get { return WorldBounds(center, new Vector3(radius * 2f, radius * 2f, radius * 2f)); } }
	}
}
