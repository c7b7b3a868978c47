/*
 * Exercises the profile select scene: creating a profile in an empty slot, deleting one with
 * confirmation, and keeping names, achievements and badges across a quit and restart. BuildScene
 * creates the scene component and assigns its four slot buttons, overlays, name field and dialog
 * text. Persistence is checked by quitting, resetting the host and restarting the game, then
 * either rebuilding the scene or reading ProfileUser from storage by slot index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ProfileTests : GameTest
{
    ProfileSelectScene scene;
    Text[] names;

    // ProfileSelectScene with its four slots, overlays, buttons and name field.
    void BuildScene()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        scene = Make<ProfileSelectScene>("ProfileSelectScene");
        scene.m_profiles = Enumerable.Range(0, 4).Select(i => Make<Button>("Profile" + i).gameObject).ToArray();
        // Each slot gets an Image and a child Text; names[i] is the label of slot i.
        names = scene.m_profiles.Select(p => { p.AddComponent<Image>(); return Make<Text>("Text", p.transform); }).ToArray();
        scene.m_deleteButton = Make<Button>("Delete").gameObject;
        scene.m_playButton = Make<Button>("Play").gameObject;
        scene.m_deleteOverlay = new GameObject("DeleteOverlay");
        scene.m_newProfileOverlay = new GameObject("NewProfileOverlay");
        scene.m_newPlayerSelectButton = Make<InputField>("NameField", scene.m_newProfileOverlay.transform).gameObject;
        scene.m_newPlayerDoneButton = Make<Button>("Done", scene.m_newProfileOverlay.transform).gameObject;
        scene.m_deleteYesButton = Make<Button>("Yes", scene.m_deleteOverlay.transform).gameObject;
        scene.m_deleteNoButton = Make<Button>("No", scene.m_deleteOverlay.transform).gameObject;
        scene.m_dialogText = Make<Text>("DialogText").gameObject;
        Host.Step();
    }

    InputField Field => scene.m_newPlayerSelectButton.GetComponent<InputField>();

    [Fact]
    public void ProfileCreateShowAndDelete()
    {
        BuildScene();
        // A fresh game shows empty labels and has no stored name in slots 0 to 3.
        Assert.All(names, t => Assert.Equal("", t.text));
        Assert.All(Enumerable.Range(0, 4), i => Assert.Null(ProfileUser.GetUserName(i)));

        // Clicking an empty slot opens the new-profile overlay and selects the name field.
        Click(scene.m_profiles[1]);
        Assert.True(scene.m_newProfileOverlay.activeSelf);
        Assert.Same(Field.gameObject, EventSystem.current.currentSelectedGameObject);
        Field.text = "Marlin";
        Click(scene.m_newPlayerDoneButton);
        Assert.False(scene.m_newProfileOverlay.activeSelf);
        Assert.Equal("Marlin", names[1].text);
        Assert.Equal("Marlin", ProfileUser.GetUserName(1));
        // Once a profile exists, the play and delete buttons show.
        Assert.True(scene.m_playButton.activeSelf && scene.m_deleteButton.activeSelf);

        Click(scene.m_profiles[2]);
        Field.text = "Squirt";
        // Return in the field must finish the entry the same way the Done button does.
        Input.PressKey(KeyCode.Return);
        Host.Step();
        Assert.Equal("Squirt", new ProfileUser(2).m_userName);

        // Quit, reset and restart make a full relaunch, after which the rebuilt scene must show
        // the names from storage.
        Application.Quit();
        Host.Reset();
        RestartGame();
        BuildScene();
        Assert.Equal(new[] { "", "Marlin", "Squirt", "" }, names.Select(t => t.text));
        // A filled slot goes straight to play and delete instead of the overlay.
        Click(scene.m_profiles[1]);
        Assert.False(scene.m_newProfileOverlay.activeSelf);
        Assert.True(scene.m_playButton.activeSelf && scene.m_deleteButton.activeSelf);
        Click(scene.m_deleteButton);
        // Declining keeps the profile; confirming clears its label and stored name and hides the
        // overlay and the play button, after which the slot opens the new-profile overlay again.
        Click(scene.m_deleteNoButton);
        Assert.Equal("Marlin", ProfileUser.GetUserName(1));
        Click(scene.m_deleteButton);
        Click(scene.m_deleteYesButton);
        Assert.False(scene.m_deleteOverlay.activeSelf || scene.m_playButton.activeSelf);
        Assert.Equal("", names[1].text);
        Assert.Null(ProfileUser.GetUserName(1));
        Click(scene.m_profiles[1]);
        Assert.True(scene.m_newProfileOverlay.activeSelf);
    }

    [Fact]
    public void ProfileAchievementsAndBadgesSurviveRestart()
    {
        BuildScene();
        Click(scene.m_profiles[0]);
        // Quotes and backslashes in the name check that saving and loading keep it unchanged.
        Field.text = "Dory \"D\" \\o/";
        Click(scene.m_newPlayerDoneButton);
        var a = ProfileUser.GetCurrentUser().m_achievementManager;
        a.GotAchievement(Achievements.ACHIEVEMENT_03);
        Assert.True(a.HasAchievementNew(Achievements.ACHIEVEMENT_03));
        Assert.True(a.SetLevel2Badge(AwardBadge.SILVER));
        // A badge lower than the one held is refused with false, and SILVER must still be stored
        // after the restart.
        Assert.False(a.SetLevel2Badge(AwardBadge.BRONZE));
        // Saved explicitly before quitting; the restart then reads slot 0 from storage.
        ProfileUser.SaveCurrentUser();
        Application.Quit();

        Host.Reset();
        RestartGame();
        var user = new ProfileUser(0);
        Assert.Equal("Dory \"D\" \\o/", user.m_userName);
        Assert.True(user.m_achievementManager.HasAchievement(Achievements.ACHIEVEMENT_03));
        Assert.False(user.m_achievementManager.HasAchievement(Achievements.ACHIEVEMENT_00));
        // The achievement itself survives the restart, but its new flag is expected to be gone.
        Assert.False(user.m_achievementManager.HasAchievementNew(Achievements.ACHIEVEMENT_03));
        Assert.Equal(AwardBadge.SILVER, user.m_achievementManager.GetLevel2Badge());
        Assert.Equal(AwardBadge.NONE, user.m_achievementManager.GetLevel0Badge());
        // A slot that was never created has no name after the restart.
        Assert.Null(new ProfileUser(3).m_userName);
    }
}
