// Stand-in for the Unity engine: colliders used as triggers (axis-aligned world boxes, rotation ignored).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Triggers compare axis-aligned world boxes; unlike Unity, rotation is ignored and a sphere
	/// counts as a cube of its largest scaled radius.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// World centre and half extents.
		internal virtual (Vector3, Vector3) WorldBox() => (transform.position, Vector3.zero);

		internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }

		internal override (Vector3, Vector3) WorldBox()
		{
			Vector3 s = transform.lossyScale;
			return (transform.position + Vector3.Scale(center, s), Vector3.Scale(size, Abs(s)) / 2f);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }

		internal override (Vector3, Vector3) WorldBox()
		{
			Vector3 s = Abs(transform.lossyScale);
			float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
			return (transform.position + Vector3.Scale(center, transform.lossyScale), new Vector3(r, r, r));
		}
	}

	public class Collision { }
}
