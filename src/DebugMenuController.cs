/*
 * Debug overlay. A double-click opens a menu and pauses game time through
 * GlobalSettings.timeScale; Escape hides it and sets time back to 1. A toggle shows Dory's live
 * position, and text fields write Dory's speed and the scrolling camera's default speed into their
 * singletons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DebugMenuController : MonoBehaviour {

    public Toggle m_coordsToggle;

    public Text m_txtDoryCoordinates;

    public InputField m_txtDorySpeed;
    public InputField m_txtCameraSpeed;

    private int _mouseClicks;
    private GameObject _menu;
    private bool _showCoords;
    private GameObject _debugPropGrid;

    /// <summary>
    /// Seconds allowed between the two clicks of a double-click.
    /// </summary>
    private float _mouseTimerLimit = 0.35f;
	void Start () {
        Destroy(this.gameObject);
        _menu = transform.FindChild("Menu").gameObject;
        _debugPropGrid = transform.FindChild("DebugPropGrid").gameObject;

        _debugPropGrid.SetActive(false);

        m_txtDoryCoordinates.gameObject.SetActive(false);

        m_coordsToggle.onValueChanged.AddListener
        ((value) =>
        {
            _showCoords = value;
            m_txtDoryCoordinates.gameObject.SetActive(value);
        });

        HideMenu();
	}

    public void ShowMenu()
    {
        // During the intro only the prop grid is shown; the menu stays hidden and time is not
        // paused.
        if (GlobalSettings.m_playingIntro)
        {
            _debugPropGrid.SetActive(true);
            return;
        }

        // Outside Scroller mode the camera speed field is hidden, and nothing here shows it again,
        // so the next check then skips filling its text.
        if (Singleton<GameManager>.Instance.m_currentGameType != GameManager.GameType.Scroller)
            m_txtCameraSpeed.gameObject.SetActive(false);

        if (m_txtCameraSpeed.gameObject.activeSelf)
            m_txtCameraSpeed.text = "" + Singleton<ScrollingCameraManager>.Instance.m_defaultCameraSpeed;

        _menu.SetActive(true);
        GlobalSettings.timeScale._ = 0f;
    }

    public void HideMenu()
    {
        _debugPropGrid.SetActive(false);
        _menu.SetActive(false);
        GlobalSettings.timeScale._ = 1f;
    }

    public void SetDorySpeed(string speed)
    {
        Debug.Log("SetDorySpeed: " + speed);
        // float.Parse throws on empty or non-numeric text and reads the decimal separator from the
        // current culture.
        SetDorySpeed(float.Parse(speed));
    }

    public void SetDorySpeed(float speed)
    {
        Singleton<DoryController>.Instance.m_speed = speed;
    }

    public void SetCameraSpeed(string speed)
    {
        SetCameraSpeed(float.Parse(speed));
    }

    public void SetCameraSpeed(float speed)
    {
        Singleton<ScrollingCameraManager>.Instance.m_defaultCameraSpeed = speed;
    }

    public void OnClick()
    {
        // The first click arms a timer that zeroes the count after 0.35 s; a second click inside
        // it opens the menu, while a third finds no matching branch and does nothing.
        _mouseClicks++;

        if (_mouseClicks == 1)
            Invoke("MouseDoubleClickTimerExpired", _mouseTimerLimit);
        else if (_mouseClicks == 2)
        {
            ShowMenu();
        }
    }

    void MouseDoubleClickTimerExpired()
    {
        _mouseClicks = 0;
    }

	// Update is called once per frame
	void Update () {
        // GetKey is true every frame the key is held, so the menu keeps hiding and time stays at 1
        // while Escape is down.
        if (Input.GetKey(KeyCode.Escape))
            HideMenu();

        // Each axis is rounded to one decimal, e.g. (12.345, -3.06) shows as "(12.3, -3.1)".
        if (_showCoords)
            m_txtDoryCoordinates.text = "(" + Singleton<DoryController>.Instance.gameObject.transform.position.x.ToString("F1") + ", " + Singleton<DoryController>.Instance.gameObject.transform.position.y.ToString("F1") + ")";

	}
}
