using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game as the player does: the first scene is HeadScene, then the loop runs for the
/// number of seconds of game time given (60 by default), printing the log.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
        Scenes.Register();
        Engine.SceneStarted += name => Console.WriteLine(name + " shows: " + string.Join(" | ", Object.FindObjectsOfType<UnityEngine.UI.Text>()
            .Where(t => t.text.Length > 0).Select(t => t.text)));
        Engine.LoadScene("HeadScene");
        Engine.Run(seconds);
        Engine.Quit();
        Console.WriteLine("Ran " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s in scene " + Engine.ActiveScene
            + "; exceptions: " + Engine.ExceptionCount);
        return 0;
    }
}
