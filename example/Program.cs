// The host's start: builds the "Main" scene, then runs the frame loop and reads typed commands,
// one a line, that stand in for a player's fingers (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Simulation.Run counts seconds, as the wait command does, so the Main scene's scripts have
    /// had a full second of frames before the first command is read.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Simulation.LoadScene("Main");
        Simulation.Run(1);

        string line;
        // ReadLine gives null only at end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops gaps left by repeated spaces, so a blank line gives no
            // words and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0) Command(words);
        }
    }

    public static void Command(string[] words)
    {
        switch (words[0])
        {
            case "tap": Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
            case "touch": Input.Press(Number(words[1])); break;
            case "drag": Input.Drag(Number(words[1])); break;
            case "release": Input.Release(); break;
            case "wait": Simulation.Run(Number(words[1])); break;
            case "show": Show(); break;
            default: Console.WriteLine("Commands: tap NAME [N], touch X, drag X, release, wait SECONDS, show"); break;
        }
    }

    /// <summary>
    /// InvariantCulture makes "0.5" parse as one half whatever the machine's decimal separator.
    /// </summary>
    private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>Presses a button: calls the public method on the Nth active behaviour that has it.</summary>
    private static void Tap(string method, int n)
    {
        // Only public, parameterless instance methods match, and N counts matches in the order
        // FindObjectsOfType returns them.
        var targets = Object.FindObjectsOfType<MonoBehaviour>()
            .Where(b => b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes) != null).ToArray();
        if (targets.Length < n)
        {
            Console.WriteLine("Nothing to tap: " + method);
            return;
        }
        try
        {
            targets[n - 1].GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes).Invoke(targets[n - 1], null);
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps whatever the method throws; logging the inner exception shows the
            // game's own error and keeps the command loop reading.
            Debug.LogException(e.InnerException);
        }
    }

    private static void Show()
    {
        foreach (Text text in Object.FindObjectsOfType<Text>()) Console.WriteLine(text.name + ": " + text.text);
        foreach (Toggle toggle in Object.FindObjectsOfType<Toggle>()) Console.WriteLine(toggle.name + ": " + (toggle.isOn ? "on" : "off"));
        foreach (PlayerModelController model in Object.FindObjectsOfType<PlayerModelController>()) Console.WriteLine("Avatar: " + model.name);
        // Only parentless objects are listed, so this names the roots the built scenes left, such
        // as SceneParent and Managers.
        Console.WriteLine("Scenes: " + string.Join(", ", Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.name)));
    }
}
