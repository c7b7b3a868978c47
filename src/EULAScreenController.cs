/*
 * Shows the EULA in a native web view. Show activates this object and creates a WebViewObject with
 * screen-relative margins. It loads m_webEula when a network is reachable, or else the
 * streaming-assets copy. Hide destroys the view and deactivates the object.
 */
using UnityEngine;
using com.bravavel;

public class EULAScreenController : MonoBehaviour
{
    public string m_webEula;
    public string m_streamingAssetsEula;

    // Use this for initialization
    public void Start()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // posX is 1% of screen width and posY 15% of height, e.g. 1920x1080 gives 19 and 162
        // pixels.
        int posX = Mathf.FloorToInt(Screen.width * 0.01f);
        int posY = Mathf.FloorToInt(Screen.height * 0.15f);

        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init(null);
        webViewObject.SetMargins(posX, posY, posX, posX);

        // internetReachability only reports that a network route exists, not that the page will
        // load.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            webViewObject.LoadURL(m_webEula);
        }
        else
        {
            webViewObject.LoadURL(StreamingAssetsHelper.GetRealFilePath(m_streamingAssetsEula));
        }

        webViewObject.SetVisibility(true);
    }
    public void Hide()
    {
        if (webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
            webViewObject = null;
        }
        gameObject.SetActive(false);
    }

    private WebViewObject webViewObject;
}
