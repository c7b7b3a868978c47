/*
 * Playback: what SndMan hands back for a played Sound (DummyPlayback and NormalPlayback in Sound.cs).
 */
using Bombe;

namespace com.bravavel.util
{
	public interface Playback : Disposable
	{
		Sound sound { get; }
		AnimatedFloat volume { get; }
		Value<bool> paused { get; }
		Value<bool> complete { get; }
		Playback DontPauseOnGamePause();
	}
}
