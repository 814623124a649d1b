// The start: loads the first scene on the engine stand-in and plays frames from typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input: each command changes the engine's input or UI state and
/// then steps one or more frames, so game time passes only while commands run.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // --platform takes the next argument as a RuntimePlatform name and ++i skips it; a bad
        // name or a missing value throws and ends the program, and unknown arguments are ignored.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
            else if (args[i] == "--offline") Application.internetReachability = NetworkReachability.NotReachable;
        }
        PlayerPrefs.path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pot-game-prefs");
        Scenes.Register();
        Engine.Load("Splash");
        // Reads until end of input; lines are trimmed, so a blank line becomes the empty command,
        // which does nothing.
        string line;
        while ((line = Console.ReadLine()) != null) Command(line.Trim());
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same in every locale; text that is not a number
    /// throws FormatException, which nothing catches.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Only active objects are searched; of those with the name, the first that carries a T wins,
    /// so a same-named object without one is skipped.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return Engine.Objects().Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public static void Command(string line)
    {
        // At most two parts: "click More Game" gives "click" and "More Game", so names may contain
        // spaces.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // Seconds become whole frames of 1/30 s: "wait 0.5" runs 15 frames, and anything
                // under 1/60 s runs none.
                Engine.Run(Number(rest));
                break;
            case "click":
                Button button = Find<Button>(rest);
                if (button == null) Console.WriteLine("no button " + rest + " on screen");
                else button.Press();
                // The frame runs even when no button was found, so a failed click still moves time
                // one step.
                Engine.Frame();
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(rest);
                if (toggle == null) Console.WriteLine("no toggle " + rest + " on screen");
                else toggle.isOn = !toggle.isOn;
                Engine.Frame();
                break;
            case "down":
            // Both set the pointer and hold it; with fewer than two numbers xy[1] throws. "down
            // 400 240" is the centre of the camera's default 800 by 480 screen.
            case "move":
                string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Engine.pointer = new Vector3(Number(xy[0]), Number(xy[1]), 0);
                Engine.pointerHeld = true;
                Engine.Frame();
                break;
            case "up":
                // Releasing keeps the last pointer position.
                Engine.pointerHeld = false;
                Engine.Frame();
                break;
            case "look":
                Look();
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: wait S, click NAME, toggle NAME, down X Y, move X Y, up, look");
                break;
        }
    }

    /// <summary>
    /// Root first, joined by slashes, e.g. "HUD/PauseScreen/Resume".
    /// </summary>
    static string PathOf(GameObject g)
    {
        Transform parent = g.transform.parent;
        return parent == null ? g.name : PathOf(parent.gameObject) + "/" + g.name;
    }

    /// <summary>The screen as text: what each active UI object shows, and where each visible item is.</summary>
    static void Look()
    {
        Console.WriteLine("scene " + Engine.loadedLevel);
        Camera camera = Camera.main;
        // Only the first matching test prints, so an object with both a Button and an Image is
        // listed as a button alone.
        foreach (GameObject g in Engine.Objects())
        {
            string path = PathOf(g);
            Button button = g.GetComponent<Button>();
            Toggle toggle = g.GetComponent<Toggle>();
            Text text = g.GetComponent<Text>();
            Image image = g.GetComponent<Image>();
            Slider slider = g.GetComponent<Slider>();
            TextMesh label = g.GetComponent<TextMesh>();
            if (button != null) Console.WriteLine("button " + path + (button.interactable ? "" : " (not interactable)"));
            else if (toggle != null) Console.WriteLine("toggle " + path + (toggle.isOn ? ": on" : ": off"));
            else if (text != null) Console.WriteLine("text " + path + ": " + text.text);
            else if (image != null) Console.WriteLine("image " + path + ": " + image.sprite.name);
            else if (slider != null) Console.WriteLine("slider " + path + ": " + slider.value.ToString(CultureInfo.InvariantCulture));
            else if (label != null) Console.WriteLine("label " + path + ": " + label.text);
            else if (g.transform is RectTransform) Console.WriteLine("screen " + path);
            else if (g.rigidbody != null && camera != null && camera.Sees(g.transform.position))
            {
                Vector3 s = camera.WorldToScreenPoint(g.transform.position);
                Console.WriteLine("item " + g.name + " at " + (int)s.x + " " + (int)s.y);
            }
        }
    }
}
