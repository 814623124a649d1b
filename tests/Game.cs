// Builds the game as the start program does, with its own PlayerPrefs file, a fixed random seed
// and the service stand-ins' network, and reads what it printed.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Game()
    {
        Engine.Reset();
        UnityEngine.Random.rng = new System.Random(7);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Online = true;
        PlayerPrefs.path = Path.GetTempFileName();
        File.Delete(PlayerPrefs.path);
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    protected static bool Online
    {
        set { Application.internetReachability = value ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
    }

    /// <summary>What the game printed since the last call.</summary>
    protected string Printed()
    {
        string s = output.ToString();
        output.GetStringBuilder().Clear();
        return s;
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Command(c);
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static string TextOf(string parent, string name)
    {
        return Find(parent).transform.FindChild(name).GetComponent<Text>().text;
    }

    protected static bool Shown(string name) { return Find(name) != null; }

    protected static Camera GameCamera { get { return Camera.main; } }

    /// <summary>From the first run's splash, through the policy, to the menu.</summary>
    protected void ToMenu()
    {
        Engine.Load("Splash");
        Do("wait 2.1", "click Accept", "wait 0.1");
        Assert.Equal("MainMenu", Engine.loadedLevel);
    }

    protected void ToGame()
    {
        ToMenu();
        Do("click Play", "wait 0.3");
        Assert.Equal("GamePlay", Engine.loadedLevel);
    }

    protected static GameObject InView(string name)
    {
        return Engine.Objects().FirstOrDefault(g => g.name == name && g.rigidbody != null
            && GameCamera.Sees(g.transform.position) && GameCamera.WorldToScreenPoint(g.transform.position).y > 120);
    }

    /// <summary>Plays on for the seconds given, swiping the pots that come; with a name, until an
    /// item of that name is well inside the view.</summary>
    protected static GameObject Play(float seconds, string until = null)
    {
        for (int frames = (int)(seconds * 30); frames > 0; frames--)
        {
            GameObject item = until == null ? null : InView(until), pot = InView("pot");
            if (item != null) return item;
            if (pot != null && MainClass.gPlayState == MainClass.GamePlayState.GamePlay) { Swipe(pot); frames -= 2; }
            else Engine.Frame();
        }
        if (until != null) throw new Exception("no " + until + " came");
        return null;
    }

    /// <summary>Where the item will be on screen after the next frame.</summary>
    protected static Vector3 Aim(GameObject item)
    {
        Rigidbody body = item.rigidbody;
        Vector3 next = body.isKinematic ? item.transform.position : item.transform.position + (body.velocity + Rigidbody.gravity * Engine.Step) * (Engine.Step * Time.timeScale);
        return GameCamera.WorldToScreenPoint(next);
    }

    /// <summary>A swipe that ends across the item: pressed 60 px to its left, moved onto it, let go.</summary>
    protected static void Swipe(GameObject item)
    {
        Vector3 at = GameCamera.WorldToScreenPoint(item.transform.position);
        Do(string.Format("down {0} {1}", (int)at.x - 60, (int)at.y));
        at = Aim(item);
        Do(string.Format("move {0} {1}", (int)at.x, (int)at.y), "up");
    }
}
