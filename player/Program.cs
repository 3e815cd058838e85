// The start: does Unity's part (scene table, first scene, frame loop) and runs a player's commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.DataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "./gamedata";
        GameServer.Server server = args.Contains("--with-server") ? GameServer.Server.Start(8686) : null;
        if (server != null)
        {
            server.Log = s => { };
        }
        SceneTable.Register();
        Application.LoadLevel("Splash");
        BlockingCollection<string> commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        }) { IsBackground = true }.Start();
        string command = null;
        while (command?.Trim() != "quit")
        {
            Engine.Frame();
            if (commands.TryTake(out command, 2))
            {
                try
                {
                    Run(command.Trim());
                }
                catch (Exception e)
                {
                    Console.WriteLine(command + ": " + e.Message);
                }
            }
        }
        server?.Stop();
    }

    static void Run(string command)
    {
        string[] words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string name = words.Length > 1 ? words[1] : "";
        if (verb == "wait")
        {
            Engine.Frames(int.Parse(name));
        }
        else if (verb == "tap" || verb == "type")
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
            else
            {
                Console.WriteLine(ScreenPrinter.Type(name, words.Length > 2 ? words[2] : "") ? "typed " + name : "no input " + name);
            }
        }
        else if (verb == "scene")
        {
            Application.LoadLevel(name);
        }
        else if (verb == "screen")
        {
            Console.Write(ScreenPrinter.Print());
        }
        else if (verb != "quit" && verb != "")
        {
            Console.WriteLine("commands: wait N | tap NAME | type NAME TEXT | scene NAME | screen | quit");
        }
    }
}
