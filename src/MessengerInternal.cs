/*
 * Keeps one combined delegate per event name in a static table shared by all callers, and checks
 * each change to it. Adding needs the stored delegate to be null or of the exact same runtime
 * type. Removing needs the key and a stored delegate of that type. OnListenerRemoved then drops a
 * key whose delegate has become null. OnBroadcasting throws only when the mode is REQUIRE_LISTENER
 * and the key is absent.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The event table that every Messenger arity shares, and the checks run around adding, removing
/// and broadcasting.
/// </summary>
public static class MessengerInternal {
	readonly public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	/// <summary>
	/// With this default, broadcasting an event that nobody listens to passes OnBroadcasting
	/// without an exception.
	/// </summary>
	static public readonly MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;


	/// <summary>
	/// Adds the key on first use; a handler of another signature than the one already stored is
	/// refused.
	/// </summary>
	static public void OnListenerAdding(string eventType, Delegate listenerBeingAdded) {
		if (!eventTable.ContainsKey(eventType)) {
			// The null placeholder lets the first listener of any delegate type pass the check
			// below.
			eventTable.Add(eventType, null);
		}

		Delegate d = eventTable[eventType];
		// Exact runtime types are compared, so two distinct delegate types with the same
		// parameters still count as inconsistent.
		if (d != null && d.GetType() != listenerBeingAdded.GetType()) {
			throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
		}
	}


	static public void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved) {
		if (!eventTable.ContainsKey(eventType)) {
			throw new ListenerException(string.Format("Attempting to remove listener for type {0} but Messenger doesn't know about this event type.", eventType));
		}

		Delegate d = eventTable[eventType];
		if (d == null) {
			throw new ListenerException(string.Format("Attempting to remove listener with for event type {0} but current listener is null.", eventType));
		} else if (d.GetType() != listenerBeingRemoved.GetType()) {
			throw new ListenerException(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
		}
	}


	static public void OnListenerRemoved(string eventType) {
		// The indexer throws KeyNotFoundException for an unknown key, so this relies on the key
		// still being present, which OnListenerRemoving checks beforehand.
		if (eventTable[eventType] == null) {
			eventTable.Remove(eventType);
		}
	}


	static public void OnBroadcasting(string eventType, MessengerMode mode) {
		if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType)) {
			throw new BroadcastException(string.Format("Broadcasting message {0} but no listener found.", eventType));
		}
	}


	static public BroadcastException CreateBroadcastSignatureException(string eventType) {
		return new BroadcastException(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", eventType));
	}


	public class BroadcastException : Exception {
		public BroadcastException(string msg)
			: base(msg) {
		}
	}


	public class ListenerException : Exception {
		public ListenerException(string msg)
			: base(msg) {
		}
	}
}
