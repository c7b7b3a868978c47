/*
 * Provides small shared building blocks: a Task node that pairs an action with a next link,
 * connection objects that tie a listener to a Signal with zero, one or two arguments, an
 * observable Value<T>, and PlayFabric, which runs a Fabric sound event as a polled action. Each
 * connection has a _next link and a stayInList flag. Once clears the flag so the connection is
 * dropped after it is emitted, and Dispose detaches it from its signal. Value<T> emits (new, old)
 * through its changed signal only when an assignment differs from the stored value. PlayFabric
 * posts its event on the first Update and returns -1 until Fabric no longer reports the event as
 * active.
 */
using UnityEngine;
using System;
using Fabric;

namespace Bombe
{
	#region Utilities
	/////////////////////////////////////////////////////////////////////////////
	/// Helpful Utility Stuff	
	/////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Object - > Pipeline Task
	/// </summary>
	public class Task
	{
		/// <summary>
		/// Action Function
		/// </summary>
		public Action fn;
		/// <summary>
		/// Next
		/// </summary>
		public Task next;

		/// <summary>
		/// Task
		/// </summary>
		/// <param name="fn">Fn.</param>
		public Task(Action fn)
		{
			// The next link is not set here, so a new task starts alone until something assigns
			// next.
			this.fn = fn;
		}
	}	
	
	#endregion
	#region SignalConnection
	/////////////////////////////////////////////////////////////////////////////
	/// SignalConnection 
	/////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Common interface for disconnecting signal connections.
	/// </summary>
	public class SignalConnectionBase : Disposable, SignalConnection
	{
		/// <summary>
		/// Don't remove this connection from the connection list when it is emitted.
		/// </summary>
		public bool stayInList;
		/// <summary>
		/// Next Connection
		/// </summary>
		public SignalConnectionBase _next;
		/// <summary>
		/// Connected Listener
		/// </summary>
		public System.Action _listener;
		/// <summary>
		/// Attached Signal
		/// </summary>
		protected Signal _signal;

		/// <summary>
		/// Basic Connection
		/// </summary>
		/// <param name="signal">Signal.</param>
		/// <param name="listener">Listener.</param>
		public SignalConnectionBase(Signal signal, Action listener)
		{
			// A new connection stays connected across emits by default; only Once or Dispose
			// changes that.
			_signal = signal;
			_listener = listener;
			stayInList = true;
		}

		/// <summary>
		/// Listen once and then remove it from the list
		/// </summary>
		public SignalConnection Once()
		{
			// Returns the connection itself so a call can be chained onto Connect, as in
			// Connect(handler).Once(), which makes a one-shot listener.
			stayInList = false;
			return this;
		}

		/// <summary>
		/// Don't Listen Anymore
		/// </summary>
		public virtual void Dispose()
		{
			// _signal is cleared after disconnecting, so a second Dispose does nothing.
			if (_signal != null) {
				_signal.Disconnect (this);
				_signal = null;
			}
		}
	}
	
	/// <summary>
	/// Common interface for disconnecting signal connections.
	/// </summary>
	public class SignalConnectionBase<T> : Disposable, SignalConnection
	{
		/// <summary>
		/// Don't remove this connection from the connection list when it is emitted.
		/// </summary>
		public bool stayInList;
		/// <summary>
		/// Next Connection
		/// </summary>
		public SignalConnectionBase<T> _next;
		/// <summary>
		/// Connected Listener
		/// </summary>
		public System.Action<T> _listener;
		/// <summary>
		/// Attached Signal
		/// </summary>
		protected Signal<T> _signal;

		/// <summary>
		/// Basic Connection
		/// </summary>
		/// <param name="signal">Signal.</param>
		/// <param name="listener">Listener.</param>
		public SignalConnectionBase(Signal<T> signal, System.Action<T> listener)
		{
			// Follows the same default, one-shot and dispose rules as the parameterless
			// connection, but the listener takes one argument of type T.
			_signal = signal;
			_listener = listener;
			stayInList = true;
		}

		/// <summary>
		/// Listen once and then remove it from the list
		/// </summary>
		public SignalConnection Once()
		{
			// Clearing the flag makes this connection one-shot, and returning the connection
			// allows chaining onto Connect.
			stayInList = false;
			return this;
		}

		/// <summary>
		/// Don't Listen Anymore
		/// </summary>
		public void Dispose()
		{
			// Clearing _signal makes repeated Dispose calls harmless.
			if (_signal != null) {
				_signal.Disconnect (this);
				_signal = null;
			}
		}
	}
	/// <summary>
	/// Common interface for disconnecting signal connections.
	/// </summary>
	public class SignalConnectionBase<T,U> : Disposable, SignalConnection
	{
		/// <summary>
		/// Don't remove this connection from the connection list when it is emitted.
		/// </summary>
		public bool stayInList;
		/// <summary>
		/// Next Connection
		/// </summary>
		public SignalConnectionBase<T,U> _next;
		/// <summary>
		/// Connected Listener
		/// </summary>
		public System.Action<T,U> _listener;
		/// <summary>
		/// Attached Signal
		/// </summary>
		protected Signal<T,U> _signal;

		/// <summary>
		/// Basic Connection
		/// </summary>
		/// <param name="signal">Signal.</param>
		/// <param name="listener">Listener.</param>
		public SignalConnectionBase(Signal<T,U> signal, System.Action<T,U> listener)
		{
			// Follows the same rules again, for listeners that take two arguments, which Value<T>
			// uses to pass the new value and then the old one.
			_signal = signal;
			_listener = listener;
			stayInList = true;
		}

		/// <summary>
		/// Listen once and then remove it from the list
		/// </summary>
		public SignalConnection Once()
		{
			// Marks the two-argument connection as one-shot and returns it for chaining.
			stayInList = false;
			return this;
		}

		/// <summary>
		/// Don't Listen Anymore
		/// </summary>
		public void Dispose()
		{
			// Disconnects only once, because _signal is null after the first call.
			if (_signal != null) {
				_signal.Disconnect (this);
				_signal = null;
			}
		}
	}
	#endregion

	#region Value
	/////////////////////////////////////////////////////////////////////////////
	/// Value 
	/////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// A value that dispatches change signals when set.
	/// </summary>
	public class Value<T>
	{
		/// <summary>
		/// Backing Value
		/// </summary>
		protected T _value;
		/// <summary>
		/// Stays null unless the constructor gets a listener or the changed property is read, so
		/// values nobody watches create no signal.
		/// </summary>
		Signal<T,T> _changed;	// lazily created on request
		/// <summary>
		/// Initializes a new instance of the <see cref="Bombe.Value`1"/> class.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="listener">Listener.</param>
		public Value (T value, System.Action<T,T> listener = null)
		{
			_value = value;
			// A listener passed here becomes the first subscriber of a new signal.
			_changed = (listener != null) ? new Signal<T,T>(listener) : null;
		}

        /// <summary>
        /// Retrieve and set the current value
        /// </summary>
        public virtual T _
        {
			get { return _value; }
			set {
				T old = _value;
				// Assigning a value equal to the current one emits nothing; null compares as a value.
				if (!Equals (value, old)) {
					// The field is updated before the emit, so a listener that reads _ already
					// sees the new value. For example, changing 3 to 5 emits (5, 3).
					_value = value;
					if (_changed != null)
						_changed.Emit (value, old);
				}
			}
        }

		/// <summary>
		/// Exposes the complete signal for subscribing to change events.
		/// </summary>
		public Signal<T,T> changed
		{
			get {
				// Creates the signal with no listener on first access, so subscribers can attach
				// to a Value that was built without one.
				if (_changed == null) {
					_changed = new Signal<T,T>(null);
				}
				return _changed;
			}
			set{}
		}

		/// <summary>
		/// Calls the function with the current value, and registers the slot to be called when the value changes.
		/// </summary>
		public Disposable Watch (System.Action<T,T> listener) {
			// The listener first runs once with (current, current) so it can apply the starting
			// state, and then it is connected for later changes. Disposing the returned connection
			// stops the watch.
			listener(_value, _value);
			return changed.Connect(listener);
		}
		#region Object implementation
		public override string ToString()
		{
			// Concatenating with an empty string gives an empty string when _value is null,
			// instead of throwing.
			return string.Empty + _value;
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Handles Sound FX via Fabric.
	/// </summary>
	public class PlayFabric : IAction, Disposable
	{
		/// <summary>
		/// The Fabric event this action posts, stops and polls.
		/// </summary>
		string _fabricEventName;
		bool _finished;
		/// <summary>
		/// Becomes true after the first Update posts the event. Update resets it when the event
		/// ends, so the instance can run again.
		/// </summary>
		bool _started;
		/// <summary>
		/// The notification type that OnFabricNotify treats as the end of the event. Its default is
		/// OnFinished.
		/// </summary>
		EventNotificationType _stopEvent;
		EventAction _eventAction;

		#region Constructor
		/// <summary>
		/// Creates a Fabric event actions.
		/// </summary>
		/// <param name="fabricEventName">Fabric event name.</param>
		/// <param name="eventAction">Event action. Defaults to play.</param>
		/// <param name="stopEvent">Stop event.</param>
		public PlayFabric(string fabricEventName, EventAction eventAction = EventAction.PlaySound, EventNotificationType stopEvent = EventNotificationType.OnFinished)
		{
			_fabricEventName = fabricEventName;
			_eventAction = eventAction;
			_stopEvent = stopEvent;
		}
		#endregion
		#region Private Methods

		/// <summary>
		/// Called when [fabric notify].
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="name">Name.</param>
		/// <param name="info">Info.</param>
		/// <param name="gameObj">Game object.</param>
		private void OnFabricNotify(EventNotificationType type, string name, object info, GameObject gameObj)
		{
			UnityEngine.Debug.Log("OnFabricNotify: " + type + " Event: " + _fabricEventName);
			// Any other notification type is only logged.
			if (type == _stopEvent) {
				_finished = true;
			}
		}
		#endregion
		/// <summary>
		/// Starts the event on the first call and reports whether it is still playing.
		/// </summary>
		/// <param name="dt">Dt.</param>
		/// <param name="actor">Actor.</param>
		public float Update (float dt, GameObject actor)
		{
			// The event is posted only on the first call after a start or reset. Later calls just
			// poll it.
			if (!_started) {
				_started = true;
				
				UnityEngine.Debug.Log("Fabric Start: " + _fabricEventName + " action: " + _eventAction);
				bool result = EventManager.Instance.PostEvent (_fabricEventName, _eventAction);
				// A failed post is logged and marked finished.
				if (result == false) {
					UnityEngine.Debug.LogError ("Fabric PostEvent Failed: " + _fabricEventName);
					_finished = true;
				}
			}
			
			// _finished is recomputed on every call from whether Fabric still reports the event as
			// active.
			_finished = !EventManager.Instance.IsEventActive(_fabricEventName, null);

			if (_finished)
			{
				// On finishing, the event is stopped and both flags are cleared, so the next
				// Update posts it again. A return of 0 means done and -1 means still playing.
				Dispose ();
				_finished = false;
                _started = false;
                return 0;
			}
			return -1;
		}
        

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
		{
			// The stop is posted only when a FabricManager instance exists.
			if (FabricManager.Instance != null)
			{
				EventManager.Instance.PostEvent(_fabricEventName, EventAction.StopSound);
			}
		}
	}
}
