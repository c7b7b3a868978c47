/*
 * Drives the parents screen through its age gate and parents area in the scripted game host,
 * checking the UI state, analytics events, alerts, web-view URLs, mixer levels and scene loads
 * that each action produces. BuildScreen assembles the hierarchy the tests look up by child path,
 * and every test calls it first, directly or through PassGate. Enter reads the gate's worded
 * digits back out of its display text and clicks the matching key buttons. The fields hold the
 * mixer, screen, gate, panels and tabs shared by the helpers and test bodies, and each test builds
 * them anew.
 */
using System.IO;
using System.Linq;
using Disney.DMOAnalytics;
using Prime31;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ParentsTests : GameTest
{
    /// <summary>
    /// The expected link texts and web-view URLs are built from these same constants, and the
    /// region test expects language suffixes appended to them.
    /// </summary>
    const string Privacy = "https://example.com/privacy", Terms = "https://example.com/terms";
    /// <summary>
    /// Given to the screen so Level can read exposed parameters such as DXVolume back from it.
    /// </summary>
    readonly AudioMixer mixer = new AudioMixer();
    ParentalAccessScreen screen;
    AgeGateContainer gate;
    /// <summary>
    /// panels[i] pairs with tabs[i]; the tab test expects clicking tabs[i] to leave only panels[i]
    /// active.
    /// </summary>
    GameObject[] panels = new GameObject[5];
    Button[] tabs = new Button[5];

    // The parents scene: the screen with its age gate and its parents area, as the scene holds them.
    void BuildScreen()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var root = new GameObject("ParentalAccessScreen");
        // The root stays inactive until every field and child is set, so the screen's startup code
        // first runs at SetActive(true) with the full hierarchy in place.
        root.SetActive(false);
        screen = root.AddComponent<ParentalAccessScreen>();
        screen.m_masterMixer = mixer;
        screen.m_privacyPolicyLink = Privacy;
        screen.m_termsOfUseLink = Terms;
        screen.m_privacyPolicyTextTVOS = Make<Text>("PrivacyText", root.transform);
        screen.m_termsOfUseTextTVOS = Make<Text>("TermsText", root.transform);
        var parental = Make<ParentalContainer>("ParentalContainer", root.transform).transform;
        // The tests find ScreenPanel, ButtonPanel, TextPanel/Numbers and InputPanel/InputText by
        // name or path, so these names must stay as they are.
        var screenPanel = new GameObject("ScreenPanel").transform; screenPanel.SetParent(parental, false);
        var tabPanel = new GameObject("ButtonPanel").transform; tabPanel.SetParent(parental, false);
        for (int i = 0; i < 5; i++)
        {
            panels[i] = new GameObject("Panel" + i); panels[i].transform.SetParent(screenPanel, false);
            tabs[i] = Make<Button>("Tab" + i, tabPanel);
        }
        gate = Make<AgeGateContainer>("AgeGateContainer", root.transform);
        var keys = new GameObject("ButtonPanel").transform; keys.SetParent(gate.transform, false);
        // Keys are created in digit order, so child index d of the gate's ButtonPanel is the key
        // for digit d; Enter relies on this.
        for (int i = 0; i < 10; i++) Make<Button>("Key" + i, keys);
        Make<Text>("Numbers", Make<RectTransform>("TextPanel", gate.transform));
        Make<Text>("InputText", Make<RectTransform>("InputPanel", gate.transform));
        root.SetActive(true);
        // One frame, so the startup code of the screen and the gate runs before a test inspects
        // them.
        Host.Step();
    }

    /// <summary>
    /// The gate's challenge: four localized digit words joined by " - ".
    /// </summary>
    string Numbers => gate.transform.FindChild("TextPanel/Numbers").GetComponent<Text>().text;

    // Reads the four digits the gate shows in words and presses them (or wrong ones).
    void Enter(bool right)
    {
        // Looks up the localized word for each digit 0 to 9, so words.IndexOf turns a shown word
        // back into its digit; a word not in the list gives -1, which the following asserts
        // reject.
        var words = Enumerable.Range(0, 10).Select(d => TextLocalization.GetText("ageGate-" + new[] { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" }[d])).ToList();
        var digits = Numbers.Split(" - ").Select(w => words.IndexOf(w)).ToArray();
        Assert.Equal(4, digits.Length);
        Assert.DoesNotContain(-1, digits);
        // A wrong entry bumps only the last digit, wrapping 9 to 0; for example 3,1,4,9 becomes
        // 3,1,4,0, so the entry always differs from the shown code.
        if (!right) digits[3] = (digits[3] + 1) % 10;
        foreach (var d in digits) Click(gate.transform.FindChild("ButtonPanel").GetChild(d).gameObject);
    }

    /// <summary>
    /// Actions of the logged analytics events whose context is age_gate, in logging order; events
    /// without a context entry are skipped.
    /// </summary>
    static string[] AgeGateLogs() => DMOAnalytics.SharedAnalytics.loggedEvents
        .Where(e => e.Value.TryGetValue("context", out var c) && (string)c == "age_gate").Select(e => (string)e.Value["action"]).ToArray();

    /// <summary>
    /// Fails the test if the mixer has no exposed parameter by that name.
    /// </summary>
    float Level(string name) { Assert.True(mixer.GetFloat(name, out var v)); return v; }

    [Fact]
    public void AgeGateRightDigitsOpenParentsAreaAndCancelGoesHome()
    {
        BuildScreen();
        bool? granted = null;
        // The signal carries whether access was granted; if it never fires, granted stays null and
        // the next check fails.
        gate.signalAccessGranted.Connect(ok => granted = ok);
        // While the gate is up, DXVolume is expected at -80; after leaving the parents area it
        // must be back at 0.
        Assert.Equal(-80f, Level("DXVolume"));
        Assert.False(panels[0].activeInHierarchy);

        Enter(true);
        Assert.True(granted);
        Assert.Equal(new[] { "success" }, AgeGateLogs());
        Assert.False(gate.gameObject.activeSelf);
        Assert.True(screen.transform.FindChild("ParentalContainer").gameObject.activeSelf);
        Assert.Equal("Privacy Policy: " + Privacy, screen.m_privacyPolicyTextTVOS.text);
        Assert.Equal("Terms of Use: " + Terms, screen.m_termsOfUseTextTVOS.text);

        int loads = 0;
        SceneManager.sceneLoaded += (s, m) => loads++;
        // Cancel is held for six frames, then 2.5 seconds are run for the transition; exactly one
        // scene load, a timing event for parent_section and the restored DX level are expected.
        Input.SetButton("Cancel", true);
        Host.Run(6);
        Input.SetButton("Cancel", false);
        Host.RunFor(2.5f);
        Assert.Equal("LevelSelectScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, loads);
        Assert.Contains(DMOAnalytics.SharedAnalytics.loggedEvents, e => e.Key == "timing" && (string)e.Value["location"] == "parent_section");
        Assert.Equal(0f, Level("DXVolume"));
    }

    [Fact]
    public void AgeGateWrongEntriesRerollAndThirdGoesHome()
    {
        // Seeds the random generator so the digits drawn after a wrong entry are reproducible and
        // differ from the first set.
        Random.InitState(1);
        BuildScreen();
        var input = gate.transform.FindChild("InputPanel/InputText").GetComponent<Text>();
        var before = Numbers;
        Enter(false);
        // A wrong entry clears the typed digits and draws a new challenge, while the gate stays
        // up.
        Assert.Equal("", input.text);
        Assert.NotEqual(before, Numbers);
        Assert.Equal(new[] { "failure" }, AgeGateLogs());
        Assert.True(gate.gameObject.activeSelf);
        Enter(false);
        // After two failures the scene is still unchanged 1.1 seconds later.
        Host.RunFor(1.1f);
        Assert.NotEqual("LevelSelectScene", SceneManager.GetActiveScene().name);
        // The third failure logs a third failure event and, 1.1 seconds later, returns to the
        // level select scene.
        Enter(false);
        Assert.Equal(new[] { "failure", "failure", "failure" }, AgeGateLogs());
        Host.RunFor(1.1f);
        Assert.Equal("LevelSelectScene", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Builds the screen, enters the right digits and steps once, so the parents area has run a
    /// frame before the test inspects it.
    /// </summary>
    void PassGate() { BuildScreen(); Enter(true); Host.Step(); }

    [Fact]
    public void ParentsAreaTabsLinksStoreEulaAndCredits()
    {
        PassGate();
        Assert.Equal(new[] { true, false, false, false, false }, panels.Select(p => p.activeSelf));
        var to = new[] { "gift_this_app", "help_screen", "settings_screen", "credits_page", "more_disney" };
        // Walks the tabs from last to first so that each click switches away from a different
        // panel; each click must also log a navigation_action whose to_location matches the tab.
        for (int i = 4; i >= 0; i--)
        {
            Click(tabs[i].gameObject);
            Assert.Equal(Enumerable.Range(0, 5).Select(a => a == i), panels.Select(p => p.activeSelf));
            Assert.Equal(to[i], DMOAnalytics.SharedAnalytics.loggedEvents.Last(e => e.Key == "navigation_action").Value["to_location"]);
        }

        screen.PrivacyPolicyPressed();
        // Entry 1 of the alert strings is left out of the comparison; the rest are the title and
        // the No and Yes labels.
        Assert.Equal(new[] { "Privacy Policy", "No", "Yes" }, EtceteraAndroid.lastAlert.Where((s, i) => i != 1));
        // Answering Yes opens the link in a web view; webViewUrls records the opened URLs in
        // order.
        EtceteraAndroidManager.RaiseAlertButtonClicked("Yes");
        screen.TermsOfUsePressed();
        Assert.Equal("Terms of Use", EtceteraAndroid.lastAlert[0]);
        EtceteraAndroidManager.RaiseAlertButtonClicked("Yes");
        Assert.Equal(new[] { Privacy, Terms }, EtceteraAndroid.webViewUrls);

        var confirm = new GameObject("Confirm"); confirm.SetActive(false);
        // The gift button sits in the first panel; clicking it must show the confirmation panel
        // and hide every panel, after which OnGotoAppStore opens the store URL.
        var store = Make<Button>("GiftButton", panels[0].transform).gameObject.AddComponent<AppStoreButton>();
        store.googleURL = "https://example.com/store"; store.confirmationPanel = confirm;
        Host.Step();
        Click(store.gameObject);
        Assert.True(confirm.activeSelf);
        Assert.All(panels, p => Assert.False(p.activeSelf));
        screen.OnGotoAppStore();
        Assert.Equal("https://example.com/store", EtceteraAndroid.webViewUrls.Last());

        // Online, the EULA screen loads the web EULA into a visible web view; hiding it must
        // destroy that web view by the next frame.
        var eula = Make<EULAScreenController>("EULA");
        eula.m_webEula = "https://example.com/eula"; eula.m_streamingAssetsEula = "EULA.txt";
        eula.Show();
        var web = Object.FindObjectOfType<WebViewObject>();
        Assert.Equal(new[] { "https://example.com/eula" }, web.loadedUrls);
        Assert.True(web.visibility);
        eula.Hide();
        Host.Step();
        // A destroyed Unity object compares equal to null, so this checks that the web view was
        // destroyed, not that a reference was cleared.
        Assert.True(web == null);
        Assert.False(eula.gameObject.activeSelf);

        var credits = Make<Text>("Credits");
        // One frame later the text must hold the whole named file from the streaming assets
        // folder.
        credits.gameObject.AddComponent<RichTextLoader>().m_inputFile = "Credits.txt";
        Host.Step();
        Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Credits.txt")), credits.text);
        Assert.Contains("Credits", credits.text);
    }

    [Fact]
    public void ParentsAreaNoButtonOfflineRegionsAndReferralStore()
    {
        TextLocalization.GetText("device-okBtn"); // the texts were read at boot, before the region is known
        // The prefix is fr only while the screen is built and is reset to en before any link is
        // pressed, yet French URLs are expected below, so the screen must keep the region it saw
        // at build time.
        LocalizationUtil.m_regionPrefix = "fr";
        PassGate();
        LocalizationUtil.m_regionPrefix = "en";
        screen.PrivacyPolicyPressed();
        // Alert entry 2 declines, and the entry-3 click straight after opens nothing either, as
        // the empty URL list shows; on the next two alerts entry 3 accepts.
        EtceteraAndroidManager.RaiseAlertButtonClicked(EtceteraAndroid.lastAlert[2]);
        EtceteraAndroidManager.RaiseAlertButtonClicked(EtceteraAndroid.lastAlert[3]);
        Assert.Empty(EtceteraAndroid.webViewUrls);
        screen.PrivacyPolicyPressed();
        EtceteraAndroidManager.RaiseAlertButtonClicked(EtceteraAndroid.lastAlert[3]);
        screen.TermsOfUsePressed();
        EtceteraAndroidManager.RaiseAlertButtonClicked(EtceteraAndroid.lastAlert[3]);
        Assert.Equal(new[] { Privacy + "/privacy-policy-translations/french/", Terms + "/french/" }, EtceteraAndroid.webViewUrls);

        // Offline, each of the three link actions must show its own No Internet Connection alert
        // with an OK button instead of opening anything, and the later Yes click adds no URL.
        Application.internetReachability = NetworkReachability.NotReachable;
        int alerts = EtceteraAndroid.alerts.Count;
        screen.PrivacyPolicyPressed();
        screen.TermsOfUsePressed();
        screen.OnGotoAppStore();
        Assert.Equal(3, EtceteraAndroid.alerts.Count - alerts);
        Assert.All(EtceteraAndroid.alerts.Skip(alerts), a => Assert.Equal(new[] { "No Internet Connection", "OK" }, new[] { a[0], a[2] }));
        EtceteraAndroidManager.RaiseAlertButtonClicked("Yes");
        Assert.Equal(2, EtceteraAndroid.webViewUrls.Count);

        var eula = Make<EULAScreenController>("EULA");
        eula.m_webEula = "https://example.com/eula"; eula.m_streamingAssetsEula = "EULA.txt";
        eula.Show();
        var url = Object.FindObjectOfType<WebViewObject>().url;
        Assert.StartsWith("file://", url);
        Assert.StartsWith("End User Licence Agreement", new WWW(url).text);

        // Off Android, the referral store press must make no Java call and log no exception; on
        // Android it must log the Java openStore call.
        Application.platform = RuntimePlatform.WindowsPlayer;
        new GameObject("More").AddComponent<ReferralStorePlugin>().MoreDisneyPressed();
        Assert.DoesNotContain(Debug.Logs, l => l.Contains("AndroidJava") || l.StartsWith("Exception"));
        Application.platform = RuntimePlatform.Android;
        Object.FindObjectOfType<ReferralStorePlugin>().MoreDisneyPressed();
        Assert.Contains("AndroidJava: com.fuel.disneyreferral.ReferralStore.Instance.openStore", Debug.Logs);
    }
}
