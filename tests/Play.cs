using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from the example's scenes, as the start does, on a clean save.</summary>
static class Play
{
    public static void Launch()
    {
        UnityEngine.Random.InitState(7);
        PlayerPrefs.DeleteAll();
        NotificationManager.scheduled.Clear();
        foreach (var axis in new[] { "Horizontal", "Vertical", "Mouse X" })
            Input.SetAxis(axis, 0);
        Application.quitRequested = false;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame(.02f);
    }

    /// <summary>
    /// From the menu to level 1. Without companions, fights are the player's own: they leave, and
    /// the creatures are told, as of a death.
    /// </summary>
    public static void Level(bool companions = true)
    {
        Get<MainMenu>("MainMenu").GoToLevel(1);
        Engine.Run(.2f);
        if (!companions)
            foreach (var companion in Deaths.companions)
                Leave(companion);
    }

    public static void Leave(Companion companion)
    {
        companion.gameObject.SetActive(false);
        Deaths.CreatureDead(companion.transform, false, 0);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Text(string name) => Get<Text>(name).text;

    public static DeathManager Deaths => Get<DeathManager>("GameController");

    public static PrefsManager Prefs => Get<PrefsManager>("GameController");

    public static Transform Player => GameObject.Find("Player").transform;

    public static int Played(Component c, string clip) => c.GetComponent<AudioSource>().played.FindAll(p => p.name.StartsWith(clip)).Count;

    /// <summary>Runs frames until the condition holds, for at most that many seconds.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / .02f && !condition(); i++)
            Engine.Frame(.02f);
        return condition();
    }
}
