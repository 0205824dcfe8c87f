/*
 * Starts the game server and points the saved preferences at a folder. It then registers the
 * scenes and prefabs, loads the base scene and settles it. After that it reads commands until
 * "quit", the end of input or a quit request from the game.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The start: plays Unity's part for the game's scripts. Commands come from standard input, one a
// line: "Type.Method [args]", "set Type.field text", "wait SECONDS", "show", "quit".
GameServer.Start();
Engine.PrefsFolder = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.GetFullPath(Path.Combine("example", "save"));
GameHost.Register();
GameHost.BuildBase();
GameHost.Settle();
for (string line; !Engine.QuitRequested && (line = Console.ReadLine()) != null;)
{
    // Splitting drops empty entries, so runs of spaces collapse: "set T.f  a   b" sets the text "a
    // b".
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    if (words[0] == "quit")
    {
        break;
    }
    // Any failing command, such as "wait" with no number, prints one error line and the loop goes
    // on.
    try
    {
        if (words[0] == "show")
        {
            Console.Write(GameHost.Show());
        }
        else if (words[0] == "wait")
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        }
        else if (words[0] == "set")
        {
            string[] target = words[1].Split('.');
            GameHost.Set(target[0], target[1], string.Join(" ", words.Skip(2)));
        }
        else if (words[0].Split('.').Length == 2)
        {
            string[] target = words[0].Split('.');
            GameHost.Tap(target[0], target[1], words.Skip(1).ToArray());
        }
        else
        {
            Console.WriteLine("error: unknown command: " + line.Trim());
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + line.Trim() + ": " + e.Message);
    }
    // Settles after every line, failed ones too, so the next command sees finished scene changes.
    GameHost.Settle();
}
GameServer.Stop();
