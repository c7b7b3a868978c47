/*
 * Disposable and SignalConnection, and the signals that hold the connections of Utilities.cs
 * in a list linked through _next. Connect appends a connection (or puts it first when prioritized);
 * Emit calls the listeners in list order and disposes the one-shot ones. Connects and disconnects
 * made during an emit are queued as Task nodes and applied when the outermost emit ends; a
 * disconnected connection is not called again, not even later in the same emit.
 */
using System;

namespace Bombe
{
	/// <summary>
	/// Delivers events to listeners held in a singly linked list per signal; the three Signal
	/// classes differ only in how many arguments a listener takes. Connect and Disconnect route
	/// their list edits through SignalBase.Defer, which runs an edit at once when no emit is in
	/// progress and otherwise queues it on a Task chain that EndEmit drains. Disconnect also nulls
	/// the listener immediately, and that is how Emit skips a connection that is still linked. The
	/// connection classes call back into Disconnect from their Dispose.
	/// </summary>
	public interface Disposable
	{
		void Dispose();
	}

	public interface SignalConnection : Disposable
	{
		SignalConnection Once();
	}

	public abstract class SignalBase
	{
		Task _deferred;
		/// <summary>
		/// Depth of nested Emit calls on this signal. Defer queues only while it is above zero, so
		/// a listener that emits the same signal again still has its edits held until the outermost
		/// emit returns.
		/// </summary>
		int _emitting;

		protected void Defer(Action fn)
		{
			if (_emitting == 0) { fn(); return; }
			Task t = new Task(fn);
			if (_deferred == null) { _deferred = t; return; }
			Task p = _deferred;
			while (p.next != null) p = p.next;
			p.next = t;
		}

		protected void BeginEmit() { _emitting++; }

		protected void EndEmit()
		{
			if (--_emitting > 0) return;
			// By now _emitting is zero, so any Defer called from a drained task runs at once
			// instead of queueing.
			for (; _deferred != null; _deferred = _deferred.next) _deferred.fn();
		}
	}

	public class Signal : SignalBase
	{
		SignalConnectionBase _head;

		public Signal(Action listener = null) { if (listener != null) Connect(listener); }

		public SignalConnection Connect(Action listener, bool prioritize = false)
		{
			SignalConnectionBase c = new SignalConnectionBase(this, listener);
			Defer(() => {
				// A prioritized connection goes to the head, ahead of earlier ones. Otherwise it
				// is appended after a walk to the tail, so listeners fire in the order they
				// connected.
				if (prioritize || _head == null) { c._next = _head; _head = c; return; }
				SignalConnectionBase p = _head;
				while (p._next != null) p = p._next;
				p._next = c;
			});
			return c;
		}

		public void Disconnect(SignalConnectionBase c)
		{
			// Nulling the listener takes effect at once, even mid-emit, while the unlink waits
			// until the emit ends.
			c._listener = null;
			Defer(() => {
				if (_head == c) { _head = c._next; return; }
				for (SignalConnectionBase p = _head; p != null; p = p._next)
					if (p._next == c) { p._next = c._next; return; }
			});
		}

		public void Emit()
		{
			BeginEmit();
			// The finally makes EndEmit run even if a listener throws, so _emitting does not stay
			// raised and queued edits are not stranded.
			try {
				for (SignalConnectionBase c = _head; c != null; c = c._next) {
					if (c._listener == null) continue;
					c._listener();
					// A one-shot connection is disposed right after its call. Its unlink is
					// deferred because an emit is running, so c._next stays intact for the loop to
					// continue.
					if (!c.stayInList) c.Dispose();
				}
			} finally { EndEmit(); }
		}
	}

	public class Signal<T> : SignalBase
	{
		SignalConnectionBase<T> _head;

		public Signal(Action<T> listener = null) { if (listener != null) Connect(listener); }

		public SignalConnection Connect(Action<T> listener, bool prioritize = false)
		{
			SignalConnectionBase<T> c = new SignalConnectionBase<T>(this, listener);
			Defer(() => {
				if (prioritize || _head == null) { c._next = _head; _head = c; return; }
				SignalConnectionBase<T> p = _head;
				while (p._next != null) p = p._next;
				p._next = c;
			});
			return c;
		}

		public void Disconnect(SignalConnectionBase<T> c)
		{
			c._listener = null;
			Defer(() => {
				if (_head == c) { _head = c._next; return; }
				for (SignalConnectionBase<T> p = _head; p != null; p = p._next)
					if (p._next == c) { p._next = c._next; return; }
			});
		}

		public void Emit(T arg)
		{
			BeginEmit();
			try {
				for (SignalConnectionBase<T> c = _head; c != null; c = c._next) {
					if (c._listener == null) continue;
					c._listener(arg);
					if (!c.stayInList) c.Dispose();
				}
			} finally { EndEmit(); }
		}
	}

	public class Signal<T,U> : SignalBase
	{
		SignalConnectionBase<T,U> _head;

		public Signal(Action<T,U> listener = null) { if (listener != null) Connect(listener); }

		public SignalConnection Connect(Action<T,U> listener, bool prioritize = false)
		{
			SignalConnectionBase<T,U> c = new SignalConnectionBase<T,U>(this, listener);
			Defer(() => {
				if (prioritize || _head == null) { c._next = _head; _head = c; return; }
				SignalConnectionBase<T,U> p = _head;
				while (p._next != null) p = p._next;
				p._next = c;
			});
			return c;
		}

		public void Disconnect(SignalConnectionBase<T,U> c)
		{
			c._listener = null;
			Defer(() => {
				if (_head == c) { _head = c._next; return; }
				for (SignalConnectionBase<T,U> p = _head; p != null; p = p._next)
					if (p._next == c) { p._next = c._next; return; }
			});
		}

		public void Emit(T arg1, U arg2)
		{
			BeginEmit();
			try {
				for (SignalConnectionBase<T,U> c = _head; c != null; c = c._next) {
					if (c._listener == null) continue;
					c._listener(arg1, arg2);
					if (!c.stayInList) c.Dispose();
				}
			} finally { EndEmit(); }
		}
	}
}
