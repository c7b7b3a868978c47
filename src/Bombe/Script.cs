/*
 * IAction: a step updated each frame; Update returns -1 while unfinished, else the seconds it used
 * of this frame's dt. Script: a component that updates every running action from its own Update
 * with Time.deltaTime; Run returns a handle whose Dispose stops that run. Sequence, Delay,
 * CallFunction and Repeat combine actions; each resets when it finishes so it can run again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bombe
{
	public interface IAction
	{
		float Update(float dt, GameObject actor);
	}

	public class Script : MonoBehaviour
	{
		class Handle : Disposable
		{
			public IAction action;
			public void Dispose() { action = null; }
		}

		List<Handle> _runs = new List<Handle>();
		bool _destroyOnComplete;

		public Disposable Run(IAction action)
		{
			Handle h = new Handle { action = action };
			_runs.Add(h);
			return h;
		}

		public void StopAll()
		{
			foreach (Handle h in _runs) h.Dispose();
			_runs.Clear();
		}

		public Script DestroyOnComplete()
		{
			_destroyOnComplete = true;
			return this;
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (Handle h in _runs.ToArray())
				if (h.action != null && h.action.Update(dt, gameObject) >= 0) h.action = null;
			_runs.RemoveAll(h => h.action == null);
			if (_destroyOnComplete && _runs.Count == 0) Destroy(this);
		}
	}

	public class Sequence : IAction
	{
		List<IAction> _actions = new List<IAction>();
		int _index;

		public Sequence(params IAction[] actions) { _actions.AddRange(actions); }

		public void Add(IAction action) { _actions.Add(action); }

		public float Update(float dt, GameObject actor)
		{
			float left = dt;
			for (; _index < _actions.Count; _index++) {
				float used = _actions[_index].Update(left, actor);
				if (used < 0) return -1;
				left = Math.Max(0, left - used);
			}
			_index = 0;
			return dt - left;
		}
	}

	public class Delay : IAction
	{
		float _seconds, _elapsed;

		public Delay(float seconds) { _seconds = seconds; }

		public float Update(float dt, GameObject actor)
		{
			_elapsed += dt;
			if (_elapsed < _seconds) return -1;
			float over = _elapsed - _seconds;
			_elapsed = 0;
			return dt - over;
		}
	}

	public class CallFunction : IAction
	{
		Action _fn;

		public CallFunction(Action fn) { _fn = fn; }

		public float Update(float dt, GameObject actor)
		{
			_fn();
			return 0;
		}
	}

	public class Repeat : IAction
	{
		IAction _action;
		int _count, _done;

		public Repeat(IAction action, int count = -1) { _action = action; _count = count; }

		public float Update(float dt, GameObject actor)
		{
			float left = dt;
			while (true) {
				float used = _action.Update(left, actor);
				if (used < 0) return -1;
				left = Math.Max(0, left - used);
				if (_count >= 0 && ++_done >= _count) {
					_done = 0;
					return dt - left;
				}
				if (used <= 0 && _count < 0) return -1;
			}
		}
	}
}
