/// <summary>
/// Static stubs: the mute override does nothing and device volume always reads 1.
/// </summary>
public class AudioOverridePlugin {

	public static void OverrideMute() { _OverrideMute(); }
	static void _OverrideMute() {}
	public static float GetDeviceVolume() { return _GetDeviceVolume(); }
	static float _GetDeviceVolume() { return 1.0f; }

}
