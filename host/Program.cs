/*
 * Drives the game from standard input. Main builds the scene with Scene.Build, runs one frame,
 * then hands each line to Execute until input ends. Execute splits a line into a command word, an
 * argument and the rest, and looks up the target among active objects through Find. Most inputs
 * then run one more frame; wait runs many frames, while ad, show and unknown commands run none.
 * Show prints the current screen, the texts of active text and input objects, and each unit's
 * state.
 */
using System;
using System.Globalization;
using System.Linq;
using AMR;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The start: builds the scene, runs the frame loop and takes one typed command a line.
public static class Program
{
    /// <summary>
    /// One frame at 30 frames per second, about 0.033 s; wait divides its seconds by this.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public static void Main()
    {
        Scene.Build();
        EngineLoop.Frame(FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line);
    }

    // An input takes one frame, as a tap on a device does.
    public static void Execute(string line)
    {
        // Splits into at most three parts, so the text after the second word keeps its inner
        // spaces in rest: "type NameField Ann Lee" gives argument NameField and rest "Ann Lee".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        string rest = words.Length > 2 ? words[2] : "";
        switch (words.FirstOrDefault())
        {
            case "click":
                Find<Button>(argument)?.Press();
                break;
            case "type":
                InputField field = Find<InputField>(argument);
                if (field != null)
                    field.text = rest;
                break;
            case "hold":
                Find<IPointerDownHandler>(argument)?.OnPointerDown(new PointerEventData());
                break;
            case "release":
                Find<IPointerUpHandler>(argument)?.OnPointerUp(new PointerEventData());
                break;
            case "stick":
                Object.FindObjectsOfType<AnalogController>().FirstOrDefault()?.Touch(new Vector2(Parse(argument), Parse(rest)));
                break;
            case "wait":
                // Rounds seconds to whole frames: wait 1 gives 1 / (1/30) = 30 frames, while wait
                // 0.01 rounds 0.3 to 0 and runs none. It returns so no extra frame follows.
                for (int frames = (int)Math.Round(Parse(argument) / FrameTime); frames > 0; frames--)
                    EngineLoop.Frame(FrameTime);
                return;
            // The second word is not checked; only the third picks the setting, and any other
            // third word falls to the default case.
            case "ad" when rest == "on" || rest == "off":
                AdNetwork.Fill = rest == "on";
                return;
            case "ad" when rest == "full" || rest == "skip":
                AdNetwork.WatchToEnd = rest == "full";
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("Unknown command: " + line);
                return;
        }
        EngineLoop.Frame(FrameTime);
    }

    static float Parse(string number)
    {
        return float.Parse(number, CultureInfo.InvariantCulture);
    }

    static T Find<T>(string name) where T : class
    {
        // Matches on the GameObject name through a Component cast, so T must be a component or an
        // interface that a component implements; when names repeat, the first match wins.
        T found = Object.FindObjectsOfType<T>().FirstOrDefault(c => (c as Component).name == name);
        if (found == null)
            Console.WriteLine("No active {0} named {1}", typeof(T).Name, name);
        return found;
    }

    static void Show()
    {
        Console.WriteLine("screen: " + UIScreenController.Instance.CurrentScreenType);
        var texts = Object.FindObjectsOfType<Text>().Select(t => (t.name, t.text))
            .Concat(Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => (t.name, t.text)))
            .Concat(Object.FindObjectsOfType<InputField>().Select(t => (t.name, t.text)));
        foreach (var (name, text) in texts)
            Console.WriteLine("  {0}: {1}", name, text.Replace("\n", " / "));
        foreach (Unit unit in GameManager.Instance.Units)
            Console.WriteLine("unit {0}: level {1}, mass {2}, at {3}, {4}", unit.name, unit.Level, unit.Mass, (Vector2)unit.transform.position, unit.IsAlive ? "alive" : "dead");
    }
}
