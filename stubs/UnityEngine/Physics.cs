// Stand-in for the Unity engine's physics and cameras, kept plain: axis-aligned box colliders,
// triggers, a character controller that lands on colliders, rigidbodies without gravity, and rays.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Bounds {
		public Vector3 center, extents;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Intersects(Bounds o) {
			for (int i = 0; i < 3; i++) if (min[i] >= o.max[i] || o.min[i] >= max[i]) return false;
			return true;
		}
	}

	public class Collider : Component {
		public Vector3 center, size = Vector3.one;
		public bool isTrigger;
		/// <summary>
		/// These bounds ignore rotation, while Unity's world bounds enclose the rotated box.
		/// </summary>
		public Bounds bounds => new() { center = transform.position + Vector3.Scale(center, transform.localScale), extents = Vector3.Scale(size, transform.localScale) / 2 };
	}

	public class CharacterController : Collider {
		public bool isGrounded;
		// Moving down onto a collider that is not a trigger stops on top of it.
		public void Move(Vector3 motion) {
			var b = bounds;
			var moved = b;
			moved.center += motion;
			isGrounded = false;
			if (motion.y < 0)
				foreach (var c in Engine.All<Collider>()) {
					var o = c.bounds;
					if (c == this || c.isTrigger || !moved.Intersects(o) || b.min.y < o.max.y - 1e-3f) continue;
					motion.y += o.max.y - moved.min.y;
					moved.center = b.center + motion;
					isGrounded = true;
				}
			transform.position += motion;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		internal Vector3 force;
		public void AddForce(Vector3 f) => force += f;
	}

	public class ConstantForce : Component {
		public Vector3 relativeForce;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public Transform transform => collider.transform;
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new();

		// The nearest collider on a layer in the mask that the ray enters.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = default;
			foreach (var c in Engine.All<Collider>()) {
				if ((layerMask >> c.gameObject.layer & 1) == 0) continue;
				Bounds b = c.bounds;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					float o = ray.origin[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-9f) { if (o < b.min[i] || o > b.max[i]) exit = -1; continue; }
					float t0 = (b.min[i] - o) / d, t1 = (b.max[i] - o) / d;
					enter = Math.Max(enter, Math.Min(t0, t1));
					exit = Math.Min(exit, Math.Max(t0, t1));
				}
				if (enter >= 0 && enter <= exit && enter <= maxDistance) {
					maxDistance = enter;
					hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * enter };
				}
			}
			return hit.collider != null;
		}

		// One physics step: forces change velocities, velocities move bodies, and colliders that start
		// to overlap, either of them a trigger, are told with OnTriggerEnter.
		internal static void Step() {
			float dt = Time.deltaTime;
			foreach (var r in Engine.All<Rigidbody>()) {
				var f = r.GetComponent<ConstantForce>() is ConstantForce k ? r.transform.rotation * k.relativeForce : Vector3.zero;
				r.velocity += (r.force + f) / r.mass * dt;
				r.force = Vector3.zero;
				r.transform.position += r.velocity * dt;
			}
			var all = Engine.All<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					// Unity sends trigger messages only when one of the pair has a Rigidbody, and
					// also sends OnTriggerStay and OnTriggerExit. Here any overlapping pair that
					// includes a trigger gets OnTriggerEnter once, on the step the overlap starts.
					if (!(a.isTrigger || b.isTrigger) || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
			touching = now;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		Matrix4x4? projection;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => Engine.objects.Find(o => o.tag == "MainCamera")?.camera;

		// Perspective from the field of view until a matrix is set.
		public Matrix4x4 projectionMatrix {
			get {
				if (projection is Matrix4x4 p) return p;
				float f = 1 / MathF.Tan(fieldOfView * Mathf.PI / 360), n = nearClipPlane, r = farClipPlane;
				var m = new Matrix4x4();
				m[0] = f / aspect;
				m[5] = f;
				m[10] = -(r + n) / (r - n);
				m[11] = -1;
				m[14] = -2 * r * n / (r - n);
				return m;
			}
			set => projection = value;
		}

		// World to camera space, where the camera looks down -z.
		public Matrix4x4 worldToCameraMatrix {
			get {
				Quaternion q = transform.rotation;
				Vector3 r = q * new Vector3(1, 0, 0), u = q * Vector3.up, f = q * Vector3.forward, p = transform.position;
				return new Matrix4x4 { m = new(r.x, r.y, r.z, -Vector3.Dot(r, p), u.x, u.y, u.z, -Vector3.Dot(u, p), -f.x, -f.y, -f.z, Vector3.Dot(f, p), 0, 0, 0, 1) };
			}
		}

		public Ray ScreenPointToRay(Vector3 s) {
			var inv = (projectionMatrix * worldToCameraMatrix).inverse;
			float x = 2 * s.x / Screen.width - 1, y = 2 * s.y / Screen.height - 1;
			Vector3 near = inv.MultiplyPoint(new(x, y, -1)), far = inv.MultiplyPoint(new(x, y, 1));
			return new Ray(near, far - near);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = worldToCameraMatrix.MultiplyPoint(p), s = projectionMatrix.MultiplyPoint(c);
			return new((s.x + 1) * Screen.width / 2, (s.y + 1) * Screen.height / 2, -c.z);
		}
	}
}
