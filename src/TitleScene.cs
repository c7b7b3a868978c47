/*
 * Sets up the title screen and handles quitting. Start finds the intro voice-over and shows the
 * play button only if the title intro was seen. It starts music and ambience and mutes mixer
 * groups whose saved volume is zero. On first run it shows an Android alert. Cancel opens a quit
 * dialog and freezes time and the voice-over. OnDialogClose quits on the yes label and resumes
 * otherwise; regaining focus also resumes. Play logs analytics, stops the intro music and fades to
 * the given scene.
 */
using UnityEngine;
using Fabric;
using Prime31;
using UnityEngine.Audio;

public class TitleScene : MonoBehaviour
{
    public GameObject m_btnPlay;
    public AudioMixer m_audioMixer;

    public GameObject m_lowVolumePrompt;

    private AudioComponent _introVO;

    public void Start()
    {
        _introVO = GameObject.Find("Audio/Audio_Dialog_Hub/InitialGreeting-Long").GetComponent<Fabric.AudioComponent>();

        GlobalSettings.m_debug = false;
        Application.targetFrameRate = 60;
        m_btnPlay.SetActive(GlobalSettings.m_gameInfo.m_seenTitleIntro);

        Fabric.EventManager.Instance.PostEvent("MX/Music_AppIntro");
        Fabric.EventManager.Instance.PostEvent("SFX/Ambis/ReefAmbiLoop");

        DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.HOME_SCREEN);
        DMOAnalyticsWrapper.StartTiming();

        if (GlobalSettings.m_gameInfo.m_bgVolume == 0)
            m_audioMixer.SetFloat("MXVolume", -80);

        if (GlobalSettings.m_gameInfo.m_volume == 0)
            m_audioMixer.SetFloat("SFXVolume", -80);

        if (!GlobalSettings.m_gameInfo.m_seenTitleIntro)
            EtceteraAndroid.showAlert(TextLocalization.GetText("ad_msg_title"), TextLocalization.GetText("ad_msg_desc"), TextLocalization.GetText("device-okBtn"));

        // The prompt shows only when the device volume reads exactly 0.
        m_lowVolumePrompt.SetActive(AudioOverridePlugin.GetDeviceVolume() == 0);
    }

    public void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            EtceteraAndroid.showAlert(TextLocalization.GetText("device-quitApp-title"), TextLocalization.GetText("device-quitApp-desc"), TextLocalization.GetText("device-noBtn"), TextLocalization.GetText("device-yesBtn"));
            // Removing before adding keeps one subscription however often Cancel is pressed, so
            // OnDialogClose runs once per answer.
            EtceteraAndroidManager.alertButtonClickedEvent -= OnDialogClose;
            EtceteraAndroidManager.alertButtonClickedEvent += OnDialogClose;
            _introVO.Pause(true);
            // Sets Unity's Time.timeScale directly, unlike the GlobalSettings.timeScale used by
            // the debug menus.
            Time.timeScale = 0.0f;
        }
    }

    private void OnDestroy()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= OnDialogClose;
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        // Any return of focus resumes the voice-over and time, whether or not the quit dialog has
        // been answered.
        if (focusStatus)
        {
            _introVO.Pause(false);
            Time.timeScale = 1.0f;
        }
    }

    private void OnDialogClose(string text)
    {
        // Detaches itself first, so each dialog is handled once.
        EtceteraAndroidManager.alertButtonClickedEvent -= OnDialogClose;
        // The button text is matched against the same localized yes label passed to showAlert.
        if (text == TextLocalization.GetText("device-yesBtn"))
        {
            Debug.Log("******* QUITTING APP ************");
            DMOAnalyticsWrapper.LogPageTiming(DMOAnalyticsWrapper.HOME_SCREEN);
            Application.Quit();
        }
        else
        {
            _introVO.Pause(false);
            Time.timeScale = 1.0f;
        }
    }

    public void PlayButtonClickedHandler(string scene)
    {
        DMOAnalyticsWrapper.LogPageTiming(DMOAnalyticsWrapper.HOME_SCREEN);

        DMOAnalyticsWrapper.LogNavigation(DMOAnalyticsWrapper.HOME_SCREEN, DMOAnalyticsWrapper.LEVEL_SELECT_SCREEN, "Level Select Button");
        // Only the intro music is stopped; the ambience loop keeps playing.
        Fabric.EventManager.Instance.PostEvent("MX/Music_AppIntro", Fabric.EventAction.StopSound);
        TransitionWithFade.transitionWithFade(scene, Color.clear, Color.black, 1.0f);
    }
}
