/*
 * Tests the main menu scene. Each test starts with Play.Launch, which clears PlayerPrefs and the
 * scheduled notifications and loads scene 0. The test then advances time with Engine.Run or
 * Engine.Frame and checks saved prefs, the reminder, UI text and which panels are active. Some
 * tests reload scene 0 partway through to check that what the first load saved shapes the second
 * load.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstLaunchSavesDefaultsSchedulesTheReminderAndOpensTheHud()
    {
        Play.Launch();
        Assert.Equal(.7f, PlayerPrefs.GetFloat("Sound"));
        // The default of -1 makes a key that was never saved fail the check instead of passing as
        // 0.
        Assert.Equal(new[] { 0, 1, 1, 1, 0, 0 }, new[] { "Language", "Camera", "Level", "Upgrade", "QuestActive", "Skin2" }.Select(k => PlayerPrefs.GetInt(k, -1)));
        var reminder = Assert.Single(NotificationManager.scheduled);
        Assert.Equal(("It's War Time", TimeSpan.FromHours(12), true, TimeSpan.FromHours(12)), (reminder.Title, reminder.Delay, reminder.Repeat, reminder.RepeatInterval));
        var hud = (RectTransform)GameObject.Find("Hud").transform;
        // The HUD is still at -200 after .9 seconds and within one unit of 0 by 2.9 seconds, so
        // its slide starts after .9 seconds.
        Engine.Run(.9f);
        Assert.Equal(-200, hud.anchoredPosition.y);
        Engine.Run(2);
        Assert.InRange(hud.anchoredPosition.y, -1, 0);

        PlayerPrefs.SetInt("Language", 2);
        SceneManager.LoadScene(0);
        Engine.Run(2);
        // When a save already exists, loading scene 0 again keeps the same reminder object. The
        // HUD also stays at -200, so the slide happens only on a first launch.
        Assert.Same(reminder, Assert.Single(NotificationManager.scheduled));
        Assert.Equal("Jogar", Play.Text("PlayLabel"));
        Assert.Equal(-200, ((RectTransform)GameObject.Find("Hud").transform).anchoredPosition.y);
    }

    [Fact]
    public void ChangeLanguageTranslatesSavesAndReschedules()
    {
        Play.Launch();
        var menu = Play.Get<MainMenu>("MainMenu");
        menu.ChangeLanguage(3);
        Assert.Equal(menu.flags[3], menu.activeFlag.sprite);
        Assert.Equal("Играть", Play.Text("PlayLabel"));
        Assert.Equal("Запертый", menu.progress[1].text);
        Assert.Equal(3, PlayerPrefs.GetInt("Language"));
        Assert.Equal("Это военное время...", Assert.Single(NotificationManager.scheduled).Title);
    }

    [Fact]
    public void QuestCountUnlocksLevelsAndTheListOpensAndCloses()
    {
        Play.Launch();
        PlayerPrefs.SetInt("QuestActive", 20);
        SceneManager.LoadScene(0);
        Engine.Frame(.02f);
        var menu = Play.Get<MainMenu>("MainMenu");
        // With 20 quests, level one shows 15/15 and level two shows 5/15 (20 - 15). This implies
        // 15 quests per level, with levels three to five still locked.
        Assert.Equal(new[] { "15/15", "5/15", "Locked", "Locked", "Locked" }, menu.progress.Select(t => t.text));
        Assert.Equal(new[] { true, true, false, false, false }, menu.levelButtons.Select(b => b.interactable));
        Assert.Equal(new[] { false, false, true, true, true }, menu.locks.Select(l => l.activeSelf));
        Assert.Equal(menu.levelDisableds[2], menu.levelIcons[2].sprite);

        menu.StartGame();
        Assert.True(menu.levels.activeSelf && !menu.menu.activeSelf);
        Input.Press(KeyCode.Escape);
        Engine.Frame(.02f);
        Assert.True(menu.menu.activeSelf && !menu.levels.activeSelf);
    }

    [Fact]
    public void GoToLevelSavesDefaultNamesOnceAndLoadsTheLevel()
    {
        Play.Launch();
        var menu = Play.Get<MainMenu>("MainMenu");
        menu.ChangeLanguage(1);
        menu.GoToLevel(1);
        // The default names are written in the chosen language, here language 1.
        Assert.Equal(("Héroe", "Amigo"), (PlayerPrefs.GetString("Name1"), PlayerPrefs.GetString("Name3")));
        Assert.True(menu.loadingPanel.activeSelf);
        Engine.Run(.04f);
        // The loading slider rises within .04 seconds, and the GameController appears within
        // another .1 seconds.
        Assert.True(menu.loadingSlider.value > 0);
        Engine.Run(.1f);
        Assert.NotNull(GameObject.Find("GameController"));

        SceneManager.LoadScene(0);
        Play.Get<MainMenu>("MainMenu").ChangeLanguage(0);
        Play.Get<MainMenu>("MainMenu").GoToLevel(2);
        Engine.Run(.1f);
        // Name1 stays in language 1 after a later load in language 0, so names are saved only
        // once.
        Assert.Equal("Héroe", PlayerPrefs.GetString("Name1"));
    }

    [Fact]
    public void ExitSavesTheVolumeAndQuits()
    {
        Play.Launch();
        AudioListener.volume = .25f;
        Play.Get<MainMenu>("MainMenu").Exit();
        Assert.Equal(.25f, PlayerPrefs.GetFloat("Sound"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheLanguageInUseChosenAgainChangesNothing()
    {
        Play.Launch();
        var reminder = Assert.Single(NotificationManager.scheduled);
        Play.Get<MainMenu>("MainMenu").ChangeLanguage(0);
        // Choosing the current language again leaves the single reminder as the same object.
        Assert.Same(reminder, Assert.Single(NotificationManager.scheduled));
    }
}
