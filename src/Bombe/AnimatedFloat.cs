/*
 * EaseFunction maps progress 0..1 to eased progress; Ease holds the curves in use. AnimatedFloat is
 * a Value<float> that AnimateTo moves to a target over time as Update is called, emitting changed
 * with each step; assigning _ directly sets the value at once and stops the animation.
 */
using System;

namespace Bombe
{
	public delegate float EaseFunction(float t);

	public static class Ease
	{
		public static float Linear(float t) { return t; }
		public static float QuadIn(float t) { return t * t; }
		public static float QuadOut(float t) { return t * (2 - t); }
		public static float BackOut(float t) { t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1; }
	}

	public class AnimatedFloat : Value<float>
	{
		float _from, _to, _seconds, _elapsed;
		EaseFunction _ease;
		bool _animating;

		public AnimatedFloat(float value, Action<float,float> listener = null) : base(value, listener) {}

		public override float _
		{
			get { return _value; }
			set { _animating = false; base._ = value; }
		}

		public void AnimateTo(float to, float seconds, EaseFunction ease)
		{
			_from = _value;
			_to = to;
			_seconds = seconds;
			_elapsed = 0;
			_ease = ease ?? Ease.Linear;
			_animating = true;
		}

		public void Update(float dt)
		{
			if (!_animating) return;
			_elapsed += dt;
			if (_elapsed >= _seconds) {
				_animating = false;
				base._ = _to;
				return;
			}
			float p = _ease(_elapsed / _seconds);
			base._ = _from * (1 - p) + _to * p;
		}
	}
}
