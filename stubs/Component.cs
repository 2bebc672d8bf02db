// Stand-in for the engine's Component, Behaviour and MonoBehaviour, with coroutines (YieldInstruction, WaitForSeconds, Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Component : Object {
		internal GameObject m_gameObject;

		public GameObject gameObject {
			get { return m_gameObject; }
		}

		public Transform transform {
			get { return m_gameObject is null ? null : m_gameObject.transform; }
		}

		public string tag {
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public override string name {
			get { return m_gameObject is null ? base.name : m_gameObject.name; }
			set {
				if (m_gameObject is null) {
					base.name = value;
				} else {
					m_gameObject.name = value;
				}
			}
		}

		public T GetComponent<T>() {
			return m_gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return m_gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName) {
			m_gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			m_gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component {
		internal bool m_enabled = true;

		// OnEnable or OnDisable follow at once when the object is active in the hierarchy.
		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) {
					return;
				}
				m_enabled = value;
				if (this is MonoBehaviour) {
					Engine.SyncBehaviour((MonoBehaviour)this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool onEnableCalled;
		internal bool started;
		internal List<Coroutine> m_coroutines;

		// The first step runs at once; the rest after the Updates of each later frame.
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) {
				throw new ArgumentNullException("routine");
			}
			if (m_destroyed || m_gameObject is null || !m_gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			if (m_coroutines == null) {
				m_coroutines = new List<Coroutine>();
			}
			m_coroutines.Add(c);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		// Stops only the coroutine started with this same enumerator.
		public void StopCoroutine(IEnumerator routine) {
			// This stub offers only the enumerator overload, whereas Unity can also stop a
			// coroutine by its Coroutine handle or by method name, and can start one by method
			// name.
			if (m_coroutines == null) {
				return;
			}
			foreach (Coroutine c in m_coroutines.ToArray()) {
				if (ReferenceEquals(c.routine, routine)) {
					c.Stop();
				}
			}
		}

		public void StopAllCoroutines() {
			if (m_coroutines == null) {
				return;
			}
			foreach (Coroutine c in m_coroutines.ToArray()) {
				c.Stop();
			}
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class YieldInstruction {
	}

	// Waits the given seconds of scaled time.
	public class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// A running coroutine: a stack of enumerators, the top one stepped once per frame.
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int lastFrame = -1;
		double waitUntil = double.NegativeInfinity;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		internal void Stop() {
			done = true;
			if (owner.m_coroutines != null) {
				owner.m_coroutines.Remove(this);
			}
		}

		internal bool Ready {
			get {
				if (waitFor != null && !waitFor.done) {
					return false;
				}
				return Time.exactTime >= waitUntil - 1e-6;
			}
		}

		internal void Step() {
			lastFrame = Time.frameCount;
			waitFor = null;
			waitUntil = double.NegativeInfinity;
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done) {
					return;
				}
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) {
						Stop();
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) {
					stack.Push((IEnumerator)current);
					continue;
				}
				if (current is Coroutine) {
					if (!((Coroutine)current).done) {
						waitFor = (Coroutine)current;
						return;
					}
					continue;
				}
				if (current is WaitForSeconds) {
					waitUntil = Time.exactTime + ((WaitForSeconds)current).seconds;
				}
				return;
			}
		}
	}
}
