/*
 * Actions that tween a Transform (position, scale, z rotation) or an alpha over a time with an
 * EaseFunction (null is linear). A tween reads its start when it begins, so it can run again.
 * Positions are local for a RectTransform (centre-relative UI) and world for other Transforms.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bombe
{
	/// <summary>
	/// Drives property animations as IAction steps for a Script. Tween.Update calls Begin on the
	/// first frame of a run to capture a start value, calls Apply with linear progress while time
	/// remains, and on the finishing frame applies 1 and reports how much of dt it used. Subclasses
	/// only record their start in Begin and interpolate in Apply, and each applies its own ease
	/// there.
	/// </summary>
	public abstract class Tween : IAction
	{
		float _seconds, _elapsed;
		bool _running;

		protected Tween(float seconds) { _seconds = seconds; }

		protected abstract void Begin(GameObject actor);
		protected abstract void Apply(float t);

		public float Update(float dt, GameObject actor)
		{
			// _elapsed is zeroed only when a run starts, so the first frame's dt already counts
			// toward progress.
			if (!_running) { _running = true; _elapsed = 0; Begin(actor); }
			_elapsed += dt;
			if (_elapsed < _seconds) { Apply(_elapsed / _seconds); return -1; }
			_running = false;
			Apply(1);
			// Returns only the part of dt needed to finish. With seconds 1, elapsed 0.9 and dt
			// 0.3, elapsed becomes 1.2 and it returns 0.3 - 0.2 = 0.1, leaving 0.2 for the next
			// action in a Sequence.
			return dt - (_elapsed - _seconds);
		}

		protected static float Lerp(float a, float b, float p) { return a * (1 - p) + b * p; }
		protected static float Eased(EaseFunction ease, float t) { return ease != null ? ease(t) : t; }
		protected static Vector3 GetPos(Transform t) { return t is RectTransform ? t.localPosition : t.position; }

		protected static void SetPos(Transform t, Vector3 pos)
		{
			if (t is RectTransform) t.localPosition = pos; else t.position = pos;
		}
	}

	public class MoveTo : Tween
	{
		Transform _target;
		float _x, _y;
		EaseFunction _ease;
		Vector3 _from;

		public MoveTo(Transform target, float x, float y, float seconds, EaseFunction ease = null) : base(seconds)
		{
			_target = target; _x = x; _y = y; _ease = ease;
		}

		protected override void Begin(GameObject actor) { _from = GetPos(_target); }

		protected override void Apply(float t)
		{
			float p = Eased(_ease, t);
			// Only x and y are interpolated; z keeps the value captured in Begin.
			SetPos(_target, new Vector3(Lerp(_from.x, _x, p), Lerp(_from.y, _y, p), _from.z));
		}
	}

	public class MoveBy : Tween
	{
		float _x, _y;
		EaseFunction _ease;
		Transform _target;
		Vector3 _from;

		public MoveBy(float x, float y, float seconds, EaseFunction ease = null) : this(null, x, y, seconds, ease) { }

		public MoveBy(Transform target, float x, float y, float seconds, EaseFunction ease = null) : base(seconds)
		{
			_target = target; _x = x; _y = y; _ease = ease;
		}

		protected override void Begin(GameObject actor)
		{
			// With no target given, the transform of the actor running the script is moved. The
			// resolved transform stays in _target, so later runs reuse it.
			if (_target == null) _target = actor.transform;
			_from = GetPos(_target);
		}

		protected override void Apply(float t)
		{
			float p = Eased(_ease, t);
			// The offset is taken from the position captured at Begin, so each run moves a further
			// x, y from wherever it starts.
			SetPos(_target, new Vector3(Lerp(_from.x, _from.x + _x, p), Lerp(_from.y, _from.y + _y, p), _from.z));
		}
	}

	public class ScaleTo : Tween
	{
		Transform _target;
		float _x, _y;
		EaseFunction _easeX, _easeY;
		Vector3 _from;

		public ScaleTo(Transform target, float x, float y, float seconds, EaseFunction easeX = null, EaseFunction easeY = null) : base(seconds)
		{
			// When easeY is null, Y follows easeX, so a single ease argument shapes both axes.
			_target = target; _x = x; _y = y; _easeX = easeX; _easeY = easeY ?? easeX;
		}

		protected override void Begin(GameObject actor) { _from = _target.localScale; }

		protected override void Apply(float t)
		{
			_target.localScale = new Vector3(Lerp(_from.x, _x, Eased(_easeX, t)), Lerp(_from.y, _y, Eased(_easeY, t)), _from.z);
		}
	}

	public class RotateTo : Tween
	{
		Transform _target;
		float _degrees;
		EaseFunction _ease;
		Vector3 _from;

		public RotateTo(Transform target, float degrees, float seconds, EaseFunction ease = null) : base(seconds)
		{
			_target = target; _degrees = degrees; _ease = ease;
		}

		protected override void Begin(GameObject actor) { _from = _target.localEulerAngles; }

		protected override void Apply(float t)
		{
			// The Euler z is interpolated directly, so going from 350 to 10 turns back through 340
			// degrees rather than 20 degrees forward.
			_target.localEulerAngles = new Vector3(_from.x, _from.y, Lerp(_from.z, _degrees, Eased(_ease, t)));
		}
	}

	public class AlphaTo : Tween
	{
		RectTransform _rect;
		Graphic _graphic;
		CanvasGroup _group;
		float _alpha, _from;

		public AlphaTo(RectTransform target, float alpha, float seconds) : base(seconds) { _rect = target; _alpha = alpha; }

		public AlphaTo(CanvasGroup target, float alpha, float seconds) : base(seconds) { _group = target; _alpha = alpha; }

		protected override void Begin(GameObject actor)
		{
			// A RectTransform target fades the Graphic found on it, which is looked up again at
			// the start of each run.
			if (_group == null) _graphic = _rect.GetComponent<Graphic>();
			_from = _group != null ? _group.alpha : _graphic.color.a;
		}

		protected override void Apply(float t)
		{
			// Alpha is always interpolated linearly, because this tween takes no ease function.
			float a = Lerp(_from, _alpha, t);
			if (_group != null) { _group.alpha = a; return; }
			Color c = _graphic.color;
			c.a = a;
			_graphic.color = c;
		}
	}
}
