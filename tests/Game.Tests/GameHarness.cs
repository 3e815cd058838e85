// Test harness: the server stand-in on a free loopback port and the game started through the player's scene table.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

public sealed class GameHarness : IDisposable
{
    static GameServer.Server server;

    public GameServer.Server Server { get { return server; } }
    public string DataFolder { get; }

    public GameHarness(string firstScene = "Splash")
    {
        if (server == null)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = GameServer.Server.Start(port);
            server.Log = s => { };
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        }
        server.World = GameServer.World.Load();
        DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataFolder);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataFolder);
        Engine.Reset();
        Engine.DataFolder = DataFolder;
        SceneTable.Register();
        Application.LoadLevel(firstScene);
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
    }

    public void RunUntil(Func<bool> cond, int maxFrames = 3000, string what = "the condition")
    {
        for (int i = 0; i < maxFrames && !cond(); i++)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
        if (!cond())
        {
            throw new XunitException("No " + what + " after " + maxFrames + " frames in scene " + Application.loadedLevelName + ". Screen:\n" + Screen());
        }
    }

    public GameObject Find(string name)
    {
        return ScreenPrinter.Find(name);
    }

    public T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public void Tap(string name, int maxFrames = 300)
    {
        RunUntil(() => Find(name) != null, maxFrames, "object " + name);
        UICamera.Tap(Find(name));
        Engine.Frame();
    }

    public void Type(string name, string text, int maxFrames = 300)
    {
        RunUntil(() => ScreenPrinter.Type(name, text), maxFrames, "input " + name);
        Engine.Frame();
    }

    public void Load(string name)
    {
        Application.LoadLevel(name);
        Engine.Frame();
    }

    public void Scene(string name, int maxFrames = 3000)
    {
        RunUntil(() => Application.loadedLevelName == name, maxFrames, "scene " + name);
    }

    public string Screen()
    {
        return ScreenPrinter.Print();
    }

    public void Dispose()
    {
        Engine.Reset();
        try
        {
            Directory.Delete(DataFolder, true);
        }
        catch (IOException)
        {
        }
    }
}
