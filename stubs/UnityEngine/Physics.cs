// Stand-in for Unity's physics: world-aligned box and sphere colliders, raycasts, overlap tests and a
// simple rigidbody step that moves bodies by their velocity with gravity and stops them at the first
// collider met. There is no joint solver and bodies do not turn.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Live colliders are gathered by scanning Engine.objects against a layer bit mask, and
	/// raycasts and overlaps are answered with slab tests for boxes and a quadratic for spheres.
	/// Step folds force, gravity and drag into velocity, then sweeps the body's collider, grown by
	/// its own extents, along the move. The sweep runs against the non-trigger colliders outside
	/// the body's own hierarchy, and the pairs in contact are kept from one step to the next.
	/// </summary>
	public class Collider : Component {
		public bool enabled = true;
		// Trigger colliders are found by overlap tests but stop no body.
		public bool isTrigger;
		public Vector3 center;

		public Vector3 worldCenter { get { return transform.TransformPoint(center); } }

		internal virtual Vector3 Extents { get { return Vector3.zero; } }
		internal virtual bool IsSphere { get { return false; } }

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		internal override Vector3 Extents { get { return size / 2f; } }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override Vector3 Extents { get { return new Vector3(radius, radius, radius); } }
		internal override bool IsSphere { get { return true; } }
	}

	public enum ForceMode { Force, Impulse }

	/// <summary>
	/// There is no mass or inertia tensor: forces and torques go straight into velocity and angular
	/// velocity, unlike Unity, which divides by them.
	/// </summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float drag;
		public float maxAngularVelocity = 7f;
		internal Vector3 force, torque;

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode) {
			if (mode == ForceMode.Impulse) {
				velocity += f;
			} else {
				force += f;
			}
		}

		public void AddForceAtPosition(Vector3 f, Vector3 position) {
			AddForce(f);
			torque += Vector3.Cross(position - transform.position, f);
		}

		public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode mode) {
			if (mode == ForceMode.Impulse) {
				angularVelocity += t;
			} else {
				torque += t;
			}
		}
	}

	public class CharacterJoint : Component {
		public Vector3 axis = Vector3.right;
		public Vector3 swingAxis = Vector3.up;
		public Rigidbody connectedBody;
	}

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
		public Collider otherCollider;
	}

	public class Collision {
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public static class Physics {
		public static float maxAngularVelocity = 7f;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		public static void IgnoreCollision(Collider a, Collider b) {
			ignored.Add(new KeyValuePair<Collider, Collider>(a, b));
			ignored.Add(new KeyValuePair<Collider, Collider>(b, a));
		}

		static List<Collider> Colliders(int layerMask) {
			List<Collider> found = new List<Collider>();
			foreach (GameObject g in Engine.objects) {
				if ((layerMask & (1 << g.layer)) != 0) {
					foreach (Component c in g.components) {
						if (c is Collider && ((Collider)c).Live) {
							found.Add((Collider)c);
						}
					}
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			return Cast(origin, direction.normalized, maxDistance, Colliders(layerMask), Vector3.zero, false, out hit);
		}

		// Nearest hit of a ray against colliders grown by the given extents; a ray that starts inside a
		// collider does not hit it.
		static bool Cast(Vector3 origin, Vector3 dir, float maxDistance, List<Collider> colliders, Vector3 grow, bool growSphere, out RaycastHit hit) {
			hit = new RaycastHit();
			hit.distance = float.PositiveInfinity;
			foreach (Collider c in colliders) {
				float t;
				Vector3 normal;
				if ((c.IsSphere ? RaySphere(origin, dir, c.worldCenter, c.Extents.x + Mathf.Max(grow.x, Mathf.Max(grow.y, grow.z)), out t, out normal)
						: RayBox(origin, dir, c.worldCenter, c.Extents + grow, out t, out normal)) && t <= maxDistance && t < hit.distance) {
					hit.distance = t;
					hit.normal = normal;
					hit.collider = c;
				}
			}
			hit.point = origin + dir * hit.distance;
			return hit.collider != null;
		}

		static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 normal) {
			Vector3 oc = o - c;
			float b = Vector3.Dot(oc, d), q = Vector3.Dot(oc, oc) - r * r, disc = b * b - q;
			t = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
			normal = (o + d * t - c).normalized;
			return q > 0f && disc >= 0f && t >= 0f;
		}

		static bool RayBox(Vector3 o, Vector3 d, Vector3 c, Vector3 e, out float t, out Vector3 normal) {
			float[] oo = { o.x - c.x, o.y - c.y, o.z - c.z }, dd = { d.x, d.y, d.z }, ee = { e.x, e.y, e.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(dd[i]) < 1e-8f) {
					if (oo[i] < -ee[i] || oo[i] > ee[i]) {
						near = float.PositiveInfinity;
					}
					continue;
				}
				float t1 = (-ee[i] - oo[i]) / dd[i], t2 = (ee[i] - oo[i]) / dd[i];
				if (t1 > t2) {
					float s = t1; t1 = t2; t2 = s;
				}
				if (t1 > near) {
					near = t1;
					axis = i;
				}
				far = Mathf.Min(far, t2);
			}
			t = near;
			float[] n = new float[3];
			n[axis] = dd[axis] > 0f ? -1f : 1f;
			normal = new Vector3(n[0], n[1], n[2]);
			return near >= 0f && near <= far;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, ~0); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
			return Colliders(layerMask).FindAll(c => Distance(c, position) <= radius).ToArray();
		}

		static float Distance(Collider c, Vector3 p) {
			Vector3 d = p - c.worldCenter, e = c.Extents;
			if (c.IsSphere) {
				return Mathf.Max(d.magnitude - e.x, 0f);
			}
			return new Vector3(Mathf.Max(Mathf.Abs(d.x) - e.x, 0f), Mathf.Max(Mathf.Abs(d.y) - e.y, 0f), Mathf.Max(Mathf.Abs(d.z) - e.z, 0f)).magnitude;
		}

		static readonly int nazi = LayerMask.NameToLayer("Nazi"), ignoreNazi = LayerMask.NameToLayer("IgnoreNazi");

		/// <summary>
		/// Colliders on the layers in nazi and ignoreNazi never block each other, a pair fixed in
		/// code, where Unity reads layer pairs from the project's collision matrix.
		/// </summary>
		static bool Collide(Collider a, Collider b) {
			return !b.isTrigger && !ignored.Contains(new KeyValuePair<Collider, Collider>(a, b))
				&& !(a.gameObject.layer == nazi && b.gameObject.layer == ignoreNazi || a.gameObject.layer == ignoreNazi && b.gameObject.layer == nazi);
		}

		static bool Within(Transform t, Transform root) {
			for (; t != null; t = t.parent) {
				if (t == root) {
					return true;
				}
			}
			return false;
		}

		// Moves each dynamic body by its velocity; a body that meets a collider stops there, and both
		// objects get OnCollisionEnter once for that contact.
		internal static void Step(float dt) {
			HashSet<KeyValuePair<Collider, Collider>> nowTouching = new HashSet<KeyValuePair<Collider, Collider>>();
			List<Collider> all = Colliders(~0);
			foreach (GameObject g in Engine.objects.ToArray()) {
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body == null || !g.activeInHierarchy) {
					continue;
				}
				Vector3 force = body.force, torque = body.torque;
				body.force = body.torque = Vector3.zero;
				if (body.isKinematic) {
					continue;
				}
				body.velocity += (force + (body.useGravity ? gravity : Vector3.zero)) * dt;
				body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
				body.angularVelocity += torque * dt;
				if (body.angularVelocity.magnitude > body.maxAngularVelocity) {
					body.angularVelocity = body.angularVelocity.normalized * body.maxAngularVelocity;
				}
				// Only the first collider on the body's own object is swept, unlike Unity, which
				// also moves colliders on child objects as one compound body.
				Collider mover = g.GetComponent<Collider>();
				Vector3 move = body.velocity * dt;
				RaycastHit hit;
				if (mover == null || !mover.Live || move.magnitude < 1e-6f
						|| !Cast(mover.worldCenter, move.normalized, move.magnitude, all.FindAll(c => !Within(c.transform, g.transform) && Collide(mover, c)), mover.Extents, mover.IsSphere, out hit)) {
					g.transform.position += move;
					continue;
				}
				g.transform.position += move.normalized * Mathf.Max(hit.distance - 0.001f, 0f);
				Vector3 e = mover.Extents;
				Vector3 point = hit.point - hit.normal * (Mathf.Abs(hit.normal.x) * e.x + Mathf.Abs(hit.normal.y) * e.y + Mathf.Abs(hit.normal.z) * e.z);
				Rigidbody other = hit.collider.GetComponent<Rigidbody>();
				Vector3 otherVelocity = other != null ? other.velocity : Vector3.zero, velocity = body.velocity;
				body.velocity = Vector3.zero;
				KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(mover, hit.collider);
				nowTouching.Add(pair);
				if (!touching.Contains(pair)) {
					Send(mover, hit.collider, point, hit.normal, otherVelocity - velocity);
					Send(hit.collider, mover, point, -hit.normal, velocity - otherVelocity);
				}
			}
			// Contact pairs serve only to hold back repeated Enter messages; no OnCollisionStay or
			// OnCollisionExit is ever sent, unlike Unity.
			touching = nowTouching;
		}

		static void Send(Collider self, Collider other, Vector3 point, Vector3 normal, Vector3 relativeVelocity) {
			Collision collision = new Collision();
			collision.collider = other;
			collision.relativeVelocity = relativeVelocity;
			collision.contacts = new ContactPoint[] { new ContactPoint { point = point, normal = normal, otherCollider = other } };
			foreach (Component c in self.gameObject.components.ToArray()) {
				if (c is MonoBehaviour) {
					Engine.Invoke(c, "OnCollisionEnter", collision);
				}
			}
		}
	}
}
