/*
 * Pulses the target's alpha in a ping-pong loop, cancelling any pulse still running first.
 */
using UnityEngine;
using UnityEngine.UI;
using lannevan;

public class ImagePulse : MonoBehaviour 
{
	private LTDescr _tween;
	public RectTransform m_target;
	public int m_numberOfPulses = 1;
	public float m_pulseDuration = 0.5f;

	public void Pulse()
	{
		if (_tween != null)
		{
			LeanTween.cancel(_tween.id);
			_tween = null;
		}

		// The repeat count is twice m_numberOfPulses, so 3 pulses request 6 ping-pong repeats.
		_tween = LeanTween.alpha(m_target, 1.0f, m_pulseDuration).
			setLoopType(LeanTweenType.pingPong).
			setRepeat(m_numberOfPulses * 2).
			setUseEstimatedTime(true);
	}
}
