// Stand-in for the engine's physics queries and camera: Ray, RaycastHit, Bounds, Physics.Raycast against box colliders, Collider, BoxCollider, Camera.
using System;

namespace UnityEngine {

	public struct Ray {
		Vector3 m_origin;
		Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction) {
			m_origin = origin;
			m_direction = direction.normalized;
		}

		public Vector3 origin { get { return m_origin; } }
		public Vector3 direction { get { return m_direction; } }

		public Vector3 GetPoint(float distance) {
			return m_origin + m_direction * distance;
		}

		public override string ToString() {
			return "Origin: " + m_origin + ", Dir: " + m_direction;
		}
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	// An axis-aligned box in world space.
	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

	}

	public static class Physics {
		// The nearest enabled BoxCollider on an object active in the hierarchy that the ray enters
		// within maxDistance. A ray that starts inside a box does not hit that box.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) {
			hitInfo = new RaycastHit();
			bool found = false;
			float nearest = maxDistance;
			foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider))) {
				BoxCollider box = o as BoxCollider;
				if (box == null || !box.enabled || !box.gameObject.activeInHierarchy) {
					continue;
				}
				float t;
				if (box.Intersect(ray, out t) && t <= nearest) {
					nearest = t;
					hitInfo.point = ray.GetPoint(t);
					hitInfo.distance = t;
					hitInfo.collider = box;
					found = true;
				}
			}
			return found;
		}
	}

	public class Collider : Component {
		bool m_enabled = true;

		public bool enabled {
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		// The world axis-aligned box around the collider.
		public virtual Bounds bounds {
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	// A box given in the object's local space (center, size), so it turns and scales with the transform.
	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				Vector3 half = size * 0.5f;
				for (int i = 0; i < 8; i++) {
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					Vector3 p = transform.TransformPoint(corner);
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// Distance along the ray to where it enters the box. The ray is taken into local space, where
		// the box is axis-aligned; that mapping is affine, so the ray's parameter stays the world distance.
		internal bool Intersect(Ray ray, out float distance) {
			distance = 0f;
			Vector3 scale = transform.lossyScale;
			if (scale.x == 0f || scale.y == 0f || scale.z == 0f) {
				return false;
			}
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 half = size * 0.5f;
			Vector3 lo = center - half;
			Vector3 hi = center + half;
			double tEnter = double.NegativeInfinity;
			double tExit = double.PositiveInfinity;
			if (!Slab(o.x, d.x, lo.x, hi.x, ref tEnter, ref tExit) || !Slab(o.y, d.y, lo.y, hi.y, ref tEnter, ref tExit) || !Slab(o.z, d.z, lo.z, hi.z, ref tEnter, ref tExit)) {
				return false;
			}
			if (tEnter < 0 || tEnter > tExit) {
				return false;
			}
			distance = (float)tEnter;
			return true;
		}

		static bool Slab(float o, float d, float lo, float hi, ref double tEnter, ref double tExit) {
			if (Math.Abs(d) < 1e-12f) {
				return o >= lo && o <= hi;
			}
			double t1 = (lo - o) / (double)d;
			double t2 = (hi - o) / (double)d;
			if (t1 > t2) {
				double swap = t1;
				t1 = t2;
				t2 = swap;
			}
			tEnter = Math.Max(tEnter, t1);
			tExit = Math.Min(tExit, t2);
			return tEnter <= tExit;
		}
	}

	// A perspective camera looking along its transform's forward (Z).
	public class Camera : Behaviour {
		// Vertical field of view in degrees.
		public float fieldOfView = 60f;

		// The enabled Camera on the first active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) {
						return c;
					}
				}
				return null;
			}
		}

		// From the camera's position through a screen point in pixels (0, 0 bottom left); the
		// screen's centre gives the camera's forward.
		public Ray ScreenPointToRay(Vector3 position) {
			float w = Screen.width;
			float h = Screen.height;
			float tanHalf = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			float nx = position.x / w * 2f - 1f;
			float ny = position.y / h * 2f - 1f;
			Vector3 local = new Vector3(nx * tanHalf * (w / h), ny * tanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
