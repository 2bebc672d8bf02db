/*
 * Routes named events to delegates through one string-keyed table shared by every arity variant.
 * Each class casts the stored delegate to its own callback type. Adding and removing run
 * MessengerInternal hooks before and after updating the table. Broadcast calls OnBroadcasting,
 * then invokes the stored delegate when it has the matching type.
 */
using System;
using System.Collections.Generic;

public static class Messenger {
	/// <summary>
	/// Holds the dictionary referenced by MessengerInternal.eventTable, so every Messenger class
	/// reads and writes the same entries.
	/// </summary>
	static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;


	public static void AddListener(string eventType, Callback handler) {
		MessengerInternal.OnListenerAdding(eventType, handler);
		// Reading eventTable[eventType] throws if the key is absent, so an entry must exist by the
		// time OnListenerAdding returns. A null value combined with handler yields handler alone.
		eventTable[eventType] = (Callback)eventTable[eventType] + handler;
	}
	
	
	public static void RemoveListener(string eventType, Callback handler) {
		MessengerInternal.OnListenerRemoving(eventType, handler);
		// Subtraction removes the last matching occurrence of handler, and the value becomes null
		// when none remain. OnListenerRemoved runs after the table is updated.
		eventTable[eventType] = (Callback)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}
	
	
	public static void Broadcast(string eventType) {
		Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
	}
	
	
	public static void Broadcast(string eventType, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType, mode);
		
		Delegate d;
		// An absent key, or a delegate of another type, results in nothing being called.
		if (eventTable.TryGetValue(eventType, out d)) {
			Callback callback = d as Callback;
			if (callback != null) {
				callback();
			}
		}
	}
}

public static class Messenger<T> {
	static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;
	
	
	public static void AddListener(string eventType, Callback<T> handler) {
		MessengerInternal.OnListenerAdding(eventType, handler);
		// Because the table is shared, this explicit cast throws InvalidCastException if the key
		// already holds a delegate with another signature.
		eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
	}
	
	
	public static void RemoveListener(string eventType, Callback<T> handler) {
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}
	
	
	public static void Broadcast(string eventType, T arg1) {
		Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
	}
	
	
	public static void Broadcast(string eventType, T arg1, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType, mode);
		
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) {
			// A delegate of another signature makes d as Callback<T> null, so the broadcast is
			// skipped without an error.
			Callback<T> callback = d as Callback<T>;
			if (callback != null) {
				callback(arg1);
			}
		}
	}
}


public static class Messenger<T, U> {
	static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;
	
	
	public static void AddListener(string eventType, Callback<T, U> handler) {
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
	}
	
	
	public static void RemoveListener(string eventType, Callback<T, U> handler) {
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}
	
	
	public static void Broadcast(string eventType, T arg1, U arg2) {
		Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
	}
	
	
	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType, mode);
		
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) {
			// As in the lower arities, a stored delegate of a different type is skipped here.
			Callback<T, U> callback = d as Callback<T, U>;
			if (callback != null) {
				callback(arg1, arg2);
			}
		}
	}
}


public static class Messenger<T, U, V> {
	static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;
	
	
	public static void AddListener(string eventType, Callback<T, U, V> handler) {
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
	}
	
	
	public static void RemoveListener(string eventType, Callback<T, U, V> handler) {
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}
	
	
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3) {
		Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
	}
	
	
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType, mode);
		
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) {
			// Unlike the lower arities, a type mismatch here throws the exception built by
			// CreateBroadcastSignatureException.
			Callback<T, U, V> callback = d as Callback<T, U, V>;
			if (callback != null) {
				callback(arg1, arg2, arg3);
			} else {
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}
