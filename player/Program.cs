// The start: does Unity's part (scene table, first scene, frame loop) and runs a player's commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Sets the data folder and scene table, loads Splash, then runs frames on this thread while a
    /// background reader thread queues standard-input lines; each pass runs one frame and at most
    /// one command.
    /// </summary>
    public static void Main(string[] args)
    {
        // When GAME_DATA_DIR is unset, the relative path "./gamedata" is used, so it resolves
        // against the working directory.
        Engine.DataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "./gamedata";
        // The server starts on port 8686 only if one argument is exactly "--with-server";
        // otherwise server stays null and the final Stop is skipped.
        GameServer.Server server = args.Contains("--with-server") ? GameServer.Server.Start(8686) : null;
        if (server != null)
        {
            // The log handler drops every message, so the server writes nothing through it.
            server.Log = s => { };
        }
        // Scenes, array sizes, prefabs and the ComponentAdded handlers are registered before the
        // first LoadLevel, so that load can already use them.
        SceneTable.Register();
        Application.LoadLevel("Splash");
        // Only the reader thread calls Console.ReadLine, so a blocking read never holds up the
        // frame loop.
        BlockingCollection<string> commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            // At end of input a "quit" is queued after the remaining lines, so closing standard
            // input ends the loop once the earlier commands have run.
            commands.Add("quit");
        }) { IsBackground = true }.Start();
        string command = null;
        // command starts null, and a failed TryTake sets it back to null, so the loop only stops
        // after a taken "quit" line, which Run ignores.
        while (command?.Trim() != "quit")
        {
            // TryTake waits at most 2 ms, so frames keep advancing while no command is waiting.
            Engine.Frame();
            if (commands.TryTake(out command, 2))
            {
                try
                {
                    Run(command.Trim());
                }
                catch (Exception e)
                {
                    // A failing command prints its text and the exception message, and the loop
                    // goes on.
                    Console.WriteLine(command + ": " + e.Message);
                }
            }
        }
        server?.Stop();
    }

    static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        // For "tap" the name is everything after the verb, so it may hold spaces: "tap OK Button"
        // gives "OK Button"; other verbs take only the second word.
        string name = verb == "tap" ? command.Substring(3).Trim() : words.Length > 1 ? words[1] : "";
        // Each word after the verb becomes one float, with 0 for an unparseable word, so n.Length
        // counts words: "touch 10 abc" gives [10, 0] and passes the length check.
        float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f).ToArray();
        string args = string.Join(" ", words.Skip(1));
        if (verb == "wait")
        {
            // int.Parse throws on a missing or non-integer count, and Main prints that error.
            Engine.Frames(int.Parse(name));
        }
        else if ((verb == "touch" || verb == "doubletouch") && n.Length == 2)
        {
            FingerGestures.RaiseTap(new Vector2(n[0], n[1]), verb == "doubletouch");
            Console.WriteLine((verb == "touch" ? "touched " : "double-touched ") + args);
        }
        else if (verb == "drag" && n.Length == 4)
        {
            FingerGestures.RaiseDrag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
            Console.WriteLine("dragged " + args);
        }
        else if (verb == "swipe" && Enum.TryParse(name, true, out FingerGestures.SwipeDirection direction))
        {
            FingerGestures.RaiseSwipe(new Vector2(Screen.width / 2, Screen.height / 2), direction, 1f);
            Console.WriteLine("swiped " + name);
        }
        else if (verb == "shake" && n.Length == 1)
        {
            // The float is truncated, so "shake 2.9" shakes 2.
            Engine.Shake((int)n[0]);
            Console.WriteLine("shaken " + name);
        }
        else if (verb == "back")
        {
            Engine.PressKey(KeyCode.Escape);
            Console.WriteLine("pressed back");
        }
        else if (verb == "tap" || verb == "type" || (verb == "slide" && n.Length == 2) || (verb == "scroll" && n.Length == 3))
        {
            GameObject go = ScreenPrinter.Find(name);
            if (go == null)
            {
                Console.WriteLine("no object " + name);
            }
            else if (verb == "tap")
            {
                UICamera.Tap(go);
                Console.WriteLine("tapped " + name);
            }
            else if (verb == "slide")
            {
                Console.WriteLine(ScreenPrinter.Slide(name, n[1]) ? "slid " + name : "no slider " + name);
            }
            else if (verb == "scroll")
            {
                Console.WriteLine(ScreenPrinter.Scroll(name, new Vector2(n[1], n[2])) ? "scrolled " + name : "no scroll view " + name);
            }
            else
            {
                // Splitting into at most three parts keeps the inner spaces of the text; with no
                // text an empty string is typed.
                Console.WriteLine(ScreenPrinter.Type(name, command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? "") ? "typed " + name : "no input " + name);
            }
        }
        else if (verb == "scene")
        {
            Application.LoadLevel(name);
        }
        else if (verb == "screen")
        {
            // Write, not WriteLine, because Print already ends every line.
            Console.Write(ScreenPrinter.Print());
        }
        else if (verb != "quit" && verb != "")
        {
            Console.WriteLine("commands: wait N | tap NAME | type NAME TEXT | touch X Y | doubletouch X Y | drag X1 Y1 X2 Y2 | swipe left|right|up|down"
                + " | shake N | back | slide NAME VALUE | scroll NAME DX DY | scene NAME | screen | quit");
        }
    }
}
