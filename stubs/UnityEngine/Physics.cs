// Stand-in of the Unity engine: box colliders, a character controller on a floor at y = 0, triggers and
// ray casts, written from this project's callers. Boxes are axis-aligned; they neither rotate nor scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Contains (Vector3 point)
		{
			Vector3 d = point - transform.position - center;
			return Math.Abs (d.x) <= size.x / 2f && Math.Abs (d.y) <= size.y / 2f && Math.Abs (d.z) <= size.z / 2f;
		}

		/// <summary>The distance along the ray at which it enters the box, or -1.</summary>
		internal float Cast (Vector3 origin, Vector3 direction, float maxDistance)
		{
			Vector3 c = transform.position + center;
			float near = 0f, far = maxDistance;
			for (int i = 0; i < 3; i++) {
				float o = origin [i] - c [i], d = direction [i], half = size [i] / 2f;
				if (Math.Abs (d) < 1e-6f) {
					if (Math.Abs (o) > half)
						return -1f;
					continue;
				}
				float t1 = (-half - o) / d, t2 = (half - o) / d;
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near <= far ? near : -1f;
		}
	}

	public class CharacterController : Collider
	{
		[NonSerialized] readonly HashSet<BoxCollider> inside = new HashSet<BoxCollider> ();

		/// <summary>Moves, stays on the floor, and sends OnTriggerEnter to each trigger box that the position enters.</summary>
		public void Move (Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			transform.position = new Vector3 (p.x, Math.Max (p.y, 0f), p.z);
			foreach (BoxCollider box in FindObjectsOfType<BoxCollider> (false).Where (b => b.isTrigger).ToList ())
				if (!box.Contains (transform.position))
					inside.Remove (box);
				else if (inside.Add (box))
					foreach (MonoBehaviour m in box.gameObject.GetComponents<MonoBehaviour> ())
						Engine.Send (m, "OnTriggerEnter", this);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		/// <summary>The nearest box that is not a trigger.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider> (false).Where (b => !b.isTrigger)) {
				float d = box.Cast (origin, direction, hitInfo.collider ? hitInfo.distance : maxDistance);
				if (d >= 0f)
					hitInfo = new RaycastHit { collider = box, distance = d };
			}
			return hitInfo.collider;
		}
	}
}
