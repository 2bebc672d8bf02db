// Stand-in for the engine's Transform and RectTransform: local and world pose through the parent chain.
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// In this stub lossyScale multiplies the parent's lossyScale by localScale axis by axis and
	/// ignores rotation, while Unity derives it from the world matrix, so the two can differ under
	/// a rotated parent that has non-uniform scale.
	/// </summary>
	public class Transform : Component {
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = new Vector3(1f, 1f, 1f);

		internal Transform() {
		}

		internal void CopyLocal(Transform other) {
			m_localPosition = other.m_localPosition;
			m_localRotation = other.m_localRotation;
			m_localScale = other.m_localScale;
		}

		public Transform parent {
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		// Keeps the world pose unless told otherwise; the object's active state follows the new parent.
		public void SetParent(Transform p, bool worldPositionStays = true) {
			if (ReferenceEquals(p, m_parent)) {
				return;
			}
			if (!(p is null) && p.m_destroyed) {
				Debug.LogError("SetParent to a destroyed transform");
				return;
			}
			for (Transform t = p; !(t is null); t = t.m_parent) {
				if (ReferenceEquals(t, this)) {
					Debug.LogError("SetParent would make '" + name + "' its own ancestor");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (!(m_parent is null)) {
				m_parent.m_children.RemoveAt(Engine.IndexOfRef(m_parent.m_children, this));
			}
			m_parent = p;
			if (!(p is null)) {
				p.m_children.Add(this);
			}
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				m_localScale = p is null ? worldScale : Divide(worldScale, p.lossyScale);
			}
			if (!(p is null) && p.gameObject.isPrefab) {
				Engine.MarkPrefab(gameObject);
			}
			Engine.SyncTree(gameObject);
		}

		public Vector3 localPosition {
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation {
			get { return m_localRotation; }
			set { m_localRotation = Normalize(value); }
		}

		public Vector3 localScale {
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position {
			get { return m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set {
				Quaternion q = Normalize(value);
				m_localRotation = m_parent is null ? q : Normalize(Quaternion.Inverse(m_parent.rotation) * q);
			}
		}

		// Degrees, engine order Z, X, Y; read back in 0..360.
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles {
			get { return m_localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return m_parent is null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 right {
			get { return rotation * new Vector3(1f, 0f, 0f); }
		}

		public Vector3 up {
			get { return rotation * new Vector3(0f, 1f, 0f); }
		}

		public Vector3 forward {
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		public void LookAt(Transform target) {
			if (!(target is null)) {
				LookAt(target.position);
			}
		}

		// Turns forward toward the point with the world up as up.
		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f) {
				return;
			}
			rotation = Quaternion.LookRotation(dir);
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 inParent = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent is null ? inParent : m_parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = m_parent is null ? p : m_parent.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition), m_localScale);
		}

		public Transform root {
			get {
				Transform t = this;
				while (!(t.m_parent is null)) {
					t = t.m_parent;
				}
				return t;
			}
		}

		// A zero quaternion (as in new Quaternion(0, 0, 0, 0)) stands for no turn.
		static Quaternion Normalize(Quaternion q) {
			double n = System.Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
			if (n < 1e-6) {
				return Quaternion.identity;
			}
			return new Quaternion((float)(q.x / n), (float)(q.y / n), (float)(q.z / n), (float)(q.w / n));
		}

		static Vector3 Divide(Vector3 v, Vector3 s) {
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}
	}

	/// <summary>
	/// In this stub sizeDelta is a plain field that changes nothing else, whereas in Unity it is a
	/// property that resizes the rect relative to its anchors.
	/// </summary>
	public sealed class RectTransform : Transform {
		public Vector2 sizeDelta;

		internal RectTransform() {
		}
	}
}
