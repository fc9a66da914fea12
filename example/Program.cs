using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start, doing the host's part: registers the scenes, loads the menu, then reads the player's
/// touches and keys as commands from standard input, one a line, until the input ends or the game
/// quits. Blank lines and lines starting with # are skipped.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame(0.02f);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 3);
            if (words[0].Length == 0 || words[0].StartsWith("#"))
                continue;
            try
            {
                Command(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("Bad value in: " + line.Trim());
            }
        }
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "press" when words.Length == 2:
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "axis" when words.Length == 3:
                Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "wait" when words.Length == 2:
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show" when words.Length == 1:
                Show();
                break;
            default:
                if (words.Length == 1)
                    Console.WriteLine("Unknown command: " + words[0]);
                else
                    Touch(words[0], words[1], words.Length == 3 ? words[2] : null);
                break;
        }
    }

    /// <summary>A touch on a UI control wired to that method, as Unity's event system calls it; a frame follows.</summary>
    static void Touch(string objectName, string methodName, string arg)
    {
        var target = GameObject.Find(objectName);
        if (target == null)
        {
            Console.WriteLine("Unknown object: " + objectName);
            return;
        }
        var calls = target.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods()
            .Where(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1)).Select(m => (c, m)));
        if (!calls.Any())
        {
            Console.WriteLine("Unknown method: " + objectName + " " + methodName);
            return;
        }
        var (component, method) = calls.First();
        var parameters = method.GetParameters();
        try
        {
            method.Invoke(component, arg == null ? null : new[] { Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
        Engine.Frame(0.02f);
    }

    /// <summary>The screen: texts, buttons, sliders, and where the player and the walkers are.</summary>
    static void Show()
    {
        foreach (var c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            if (c is Text text)
                Console.WriteLine($"{text.name}: {text.text}");
            else if (c is Button button)
                Console.WriteLine($"{button.name}: {(button.interactable ? "on" : "off")}");
            else if (c is Slider slider)
                Console.WriteLine($"{slider.name}: {slider.value:0.##}");
            else if (c is Transform t && (t.GetComponent<NavMeshAgent>() != null || t.tag == "Player"))
                Console.WriteLine($"{t.name} ({t.position.x:0.0}, {t.position.z:0.0})");
        }
    }
}
