// Stand-in for Unity's physics value types: Bounds, Ray, RaycastHit, LayerMask, Collision, RigidbodyConstraints, ForceMode (headless; see README).
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		public void Encapsulate(Vector3 point)
		{
			Vector3 low = min, high = max;
			SetMinMax(new Vector3(Math.Min(low.x, point.x), Math.Min(low.y, point.y), Math.Min(low.z, point.z)),
				new Vector3(Math.Max(high.x, point.x), Math.Max(high.y, point.y), Math.Max(high.z, point.z)));
		}

		public bool Contains(Vector3 point)
		{
			Vector3 low = min, high = max;
			return point.x >= low.x && point.x <= high.x && point.y >= low.y && point.y <= high.y && point.z >= low.z && point.z <= high.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 low = min, high = max, otherLow = other.min, otherHigh = other.max;
			return low.x <= otherHigh.x && high.x >= otherLow.x && low.y <= otherHigh.y && high.y >= otherLow.y && low.z <= otherHigh.z && high.z >= otherLow.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 low = min, high = max;
			return new Vector3(Math.Clamp(point.x, low.x, high.x), Math.Clamp(point.y, low.y, high.y), Math.Clamp(point.z, low.z, high.z));
		}

		// Slab test for a ray starting outside the box: distance to the entry point and the normal of the face entered.
		internal bool RayEntry(Ray ray, out float distance, out Vector3 normal)
		{
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] low = { min.x, min.y, min.z };
			float[] high = { max.x, max.y, max.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int entryAxis = -1;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(direction[axis]) < 1e-8f)
				{
					if (origin[axis] < low[axis] || origin[axis] > high[axis])
					{
						distance = 0f;
						normal = Vector3.zero;
						return false;
					}
					continue;
				}
				float t1 = (low[axis] - origin[axis]) / direction[axis];
				float t2 = (high[axis] - origin[axis]) / direction[axis];
				if (Math.Min(t1, t2) > near)
				{
					near = Math.Min(t1, t2);
					entryAxis = axis;
				}
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			float[] faceNormal = new float[3];
			if (entryAxis >= 0)
				faceNormal[entryAxis] = direction[entryAxis] > 0f ? -1f : 1f;
			normal = new Vector3(faceNormal[0], faceNormal[1], faceNormal[2]);
			return entryAxis >= 0 && near >= 0f && near <= far;
		}

		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}

	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector3 barycentricCoordinate { get; set; }
		// Hits are on collider bounds, never on a mesh triangle.
		public int triangleIndex { get { return -1; } }
		public Collider collider { get; internal set; }
		/// <summary>
		/// Always the collider's own transform in this stub; Unity gives the transform of the
		/// attached rigidbody when there is one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct LayerMask
	{
		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { LayerMask layerMask = new LayerMask(); layerMask.m_Mask = mask; return layerMask; }
	}

	public class Collision
	{
		internal Collision(Collider other)
		{
			collider = other;
		}

		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}
}
