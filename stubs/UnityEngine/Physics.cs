// Stand-in for the engine (UnityEngine): colliders as world-space boxes, rays and overlap tests.
// Trigger and particle-collision messages come from the host (EngineHost), not from detection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;

		internal abstract Vector3 LocalCenter { get; }
		internal abstract Vector3 LocalSize { get; }

		// The box's eight corners taken into world space, then bounded.
		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 h = LocalSize / 2f;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = LocalCenter + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
				Vector3 w = m.MultiplyPoint3x4(corner);
				min = Vector3.Min(min, w);
				max = Vector3.Max(max, w);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		[NonSerialized] public bool isGrounded;
		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// Unity shapes this collider as a capsule, while this stub bounds a box with width and
		/// depth of twice the radius and the given height.
		/// </summary>
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }

		// Moves by the motion; a fall stops on the first collider below.
		public void Move(Vector3 motion)
		{
			isGrounded = false;
			Vector3 feet = transform.position + center - new Vector3(0, height / 2f, 0);
			if (motion.y < 0)
			{
				RaycastHit hit;
				Vector3 from = feet + new Vector3(motion.x, 0.01f, motion.z);
				if (Physics.Cast(new Ray(from, Vector3.down), out hit, 0.01f - motion.y, this))
				{
					motion.y = hit.point.y - feet.y;
					isGrounded = true;
				}
			}
			// Horizontal motion passes straight through colliders here, while Unity's
			// CharacterController slides along them.
			transform.position += motion;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Nothing in this stub simulates a Rigidbody, so gravity never moves it as it would in
		/// Unity.
		/// </summary>
		public bool useGravity = true;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders()
		{
			return EngineHost.SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		// Nearest hit first; a collider that holds the ray's origin is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(ray, out hitInfo, maxDistance, null);
		}

		internal static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, Collider ignore)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if (c == ignore) continue;
				Vector3 min, max;
				c.WorldBounds(out min, out max);
				float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
				int axis = 0;
				float sign = 1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-8f)
					{
						miss = o < min[i] || o > max[i];
						continue;
					}
					float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
					float s = -1;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
					if (t1 > tNear) { tNear = t1; axis = i; sign = s; }
					tFar = Math.Min(tFar, t2);
					miss = tNear > tFar;
				}
				if (miss || tNear < 0 || tNear > maxDistance || (found && tNear >= hitInfo.distance)) continue;
				found = true;
				Vector3 normal = Vector3.zero;
				if (axis == 0) normal.x = sign; else if (axis == 1) normal.y = sign; else normal.z = sign;
				hitInfo = new RaycastHit { point = ray.origin + ray.direction * tNear, normal = normal, distance = tNear, collider = c };
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c =>
			{
				Vector3 min, max;
				c.WorldBounds(out min, out max);
				// Every collider is tested as the world-space box around it, not as its true shape
				// as Unity does.
				Vector3 closest = Vector3.Max(min, Vector3.Min(max, position));
				return (closest - position).magnitude <= radius;
			}).ToArray();
		}
	}
}
