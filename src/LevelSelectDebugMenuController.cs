/*
 * Debug menu for the level-select screen. Clicks inside a 0.4 s window open it and pause game time
 * through GlobalSettings.timeScale, and Cancel closes it. ClearPlayerPrefs wipes saved progress
 * and reloads the scene.
 */
using UnityEngine;

public class LevelSelectDebugMenuController : MonoBehaviour {

    private int _mouseClicks;
    private bool _mouseClicksStarted;
    private GameObject _menu;
    private float _mouseTimerLimit = 0.4f;

	// Use this for initialization
	void Start () {
        _menu = transform.FindChild("Menu").gameObject;
        HideMenu();
	}

    public void ShowMenu()
    {
        _menu.SetActive(true);
        GlobalSettings.timeScale._ = 0f;
    }

    public void HideMenu()
    {
        _menu.SetActive(false);
        GlobalSettings.timeScale._ = 1f;
    }

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();

        // The in-memory GameInfo is replaced too, so the reloaded scene does not read progress
        // still held in the static field.
        GlobalSettings.m_gameInfo = new GameInfo();

        Preloader.Goto("LevelSelectScene");
    }

    public void OnClick()
    {
        _mouseClicks++;

        // Only the first click arms the check; later clicks in the window just raise the count, so
        // two or more open the menu and one only logs.
        if (_mouseClicksStarted)
            return;
        _mouseClicksStarted = true;
        Invoke("checkMouseDoubleClick", _mouseTimerLimit);
    }

	private void checkMouseDoubleClick()
    {
        if (_mouseClicks < 2)
            Debug.Log("Debug menu single clicked");
        else
            ShowMenu();

        _mouseClicksStarted = false;
        _mouseClicks = 0;
    }

	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Cancel"))
			HideMenu();
	}
}
