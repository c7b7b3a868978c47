/*
 * Fades the screen to a colour, loads a scene, then fades back, using a persistent object that
 * carries CameraFade and this component. The static isLoading flag stays true for the whole
 * sequence, which lasts about twice the duration plus a frame.
 */
using UnityEngine;
using System.Collections;

public class TransitionWithFade : MonoBehaviour
{
    static bool _isLoading = false;
    public static bool isLoading { get { return _isLoading; } }
	
    public static void transitionWithFade( string sSceneName, Color startColor, Color fadeColor, float nDuration = 1.0f )
    {
        GameObject oFaderGO = new GameObject("Fade");
        oFaderGO.AddComponent<CameraFade>();
        oFaderGO.AddComponent<TransitionWithFade>();
        // The object must survive the scene change so the coroutine can run the fade back in.
        DontDestroyOnLoad (oFaderGO);
		
        oFaderGO.GetComponent<TransitionWithFade>().StartCoroutine(oFaderGO.GetComponent<TransitionWithFade>().doFade(sSceneName, startColor, fadeColor, nDuration));
    }

    public IEnumerator doFade( string sSceneName, Color startColor, Color fadeColor, float nDuration )
    {
        _isLoading = true;

        GetComponent<CameraFade>().SetScreenOverlayColor( startColor );
        GetComponent<CameraFade>().StartFade( fadeColor, nDuration );

        yield return new WaitForSeconds( nDuration );

		Preloader.Goto( sSceneName );

        // Waits one frame after starting the load before fading back in.
        yield return null;
		
        GetComponent<CameraFade>().StartFade( startColor, nDuration );		

        yield return new WaitForSeconds( nDuration );

        _isLoading = false;

        DestroyObject(gameObject);
    }
}
