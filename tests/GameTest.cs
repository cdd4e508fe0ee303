using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine, the save and the sign-in are shared state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh run of the game through the scenes the example builds, with a save file of its own.
public abstract class GameTest : IDisposable
{
    protected readonly Player Player = new Player();
    protected readonly IList<string> FirstScreen;
    readonly StringWriter _Log = new StringWriter();

    protected GameTest()
    {
        // GetTempFileName creates the file. Deleting it lets the game start with no save, as a
        // first run.
        PlayerPrefs.FilePath = Path.GetTempFileName();
        File.Delete(PlayerPrefs.FilePath);
        // The store answers unpaid unless a test sets StorePays itself.
        UnityPurchasing.StorePays = false;
        // This drops any sign-in left over from an earlier test.
        FB.Reset();
        // Debug writes to stderr, so everything the game logs ends up in _Log.
        Console.SetError(_Log);
        Scenes.Register();
        FirstScreen = Player.Start();
        // An exception logged during boot fails the test before it starts.
        Assert.DoesNotContain("Exception", _Log.ToString());
    }

    protected GameData Data
    {
        get { return Archon.Instance.GameData; }
    }

    protected GameController Game
    {
        get { return Camera.main.GetComponent<GameController>(); }
    }

    // Plays the commands in turn; fails on any error the game raised or logged, and returns all they showed.
    protected List<string> Play(params string[] commands)
    {
        List<string> shown = new List<string>();
        foreach (string command in commands)
        {
            shown.AddRange(Player.Execute(command));
        }
        // "! " lines are the player's errors, such as a control that is switched off. Tests that
        // expect one call Player.Execute instead.
        Assert.DoesNotContain(shown, line => line.StartsWith("! "));
        // _Log is never cleared, so one exception fails every later Play in the same test.
        Assert.DoesNotContain("Exception", _Log.ToString());
        return shown;
    }

    // What the action wrote to stdout, where the player's pages and dialogs go.
    protected static string Stdout(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // This runs even when the action throws, so stdout is never left captured.
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public virtual void Dispose()
    {
        // StorePays is reset again because some tests turn it on.
        PlayerLoop.Reset();
        UnityPurchasing.StorePays = false;
        File.Delete(PlayerPrefs.FilePath);
    }
}
