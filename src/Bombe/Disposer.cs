/*
 * Disposer: a component that keeps disposables (connections, script runs) and disposes them all on
 * Dispose or when it is destroyed. Pool<T>: reuses objects made by its allocator; Dispose hands the
 * pooled ones to the deallocator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bombe
{
	public class Disposer : MonoBehaviour, Disposable
	{
		List<Disposable> _disposables = new List<Disposable>();

		public void Add(Disposable disposable) { _disposables.Add(disposable); }

		public SignalConnection Connect(Signal signal, Action listener)
		{
			SignalConnection c = signal.Connect(listener);
			Add(c);
			return c;
		}

		public SignalConnection Connect<T>(Signal<T> signal, Action<T> listener)
		{
			SignalConnection c = signal.Connect(listener);
			Add(c);
			return c;
		}

		public SignalConnection Connect<T,U>(Signal<T,U> signal, Action<T,U> listener)
		{
			SignalConnection c = signal.Connect(listener);
			Add(c);
			return c;
		}

		public void Dispose()
		{
			List<Disposable> list = _disposables;
			_disposables = new List<Disposable>();
			foreach (Disposable d in list) d.Dispose();
		}

		public virtual void OnDestroy() { Dispose(); }
	}

	public class Pool<T> : Disposable
	{
		Func<T> _allocator;
		Stack<T> _free = new Stack<T>();
		public Action<T> deallocator;

		public Pool(Func<T> allocator) { _allocator = allocator; }

		public T Take() { return _free.Count > 0 ? _free.Pop() : _allocator(); }

		public void Put(T obj) { _free.Push(obj); }

		public void Dispose()
		{
			if (deallocator != null) foreach (T obj in _free) deallocator(obj);
			_free.Clear();
		}
	}
}
