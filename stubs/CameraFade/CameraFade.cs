// Stand-in for the community CameraFade script: keeps a full-screen overlay colour (nothing is drawn) and fades it to a target colour over time.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public Color currentScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
    public Color targetScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
    Color _from;
    float _duration, _elapsed;

    public void SetScreenOverlayColor(Color color)
    {
        currentScreenOverlayColor = targetScreenOverlayColor = color;
        _duration = 0f;
    }

    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
        if (fadeDuration <= 0f) { SetScreenOverlayColor(newScreenOverlayColor); return; }
        _from = currentScreenOverlayColor;
        targetScreenOverlayColor = newScreenOverlayColor;
        _duration = fadeDuration;
        _elapsed = 0f;
    }

    void Update()
    {
        if (_duration <= 0f) return;
        _elapsed += Time.deltaTime;
        currentScreenOverlayColor = Color.Lerp(_from, targetScreenOverlayColor, _elapsed / _duration);
        if (_elapsed >= _duration) _duration = 0f;
    }
}
