// Test harness: the server stand-in on a free loopback port and the game started through the player's scene table.
using System;
using System.IO;
using System.Linq;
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

    // The device the world's user belongs to logs in past the finished tutorial and lands on the Farm.
    public void LogIn()
    {
        Server.World.User["device_id"] = SystemInfo.deviceUniqueIdentifier;
        Scene("Login", 6000);
        RunUntil(() => IntroManager.Instance != null, 300, "IntroManager");
        if (Find<PopupConfirmSetting>() != null)
        {
            Tap("PopupConfirmSetting/okButton");
        }
        Tap("btnStart");
        // the agreement, and the prompt to log in with the account this device already has
        string[] prompts = { "PopupAgreement/agreeButton", "messageBoxYesNo/buttonYes" };
        for (int i = 0; i < 6000 && Application.loadedLevelName == "Login"; i++)
        {
            Frames(1);
            foreach (string button in prompts.Where(b => Find(b) != null))
            {
                Tap(button);
            }
        }
        Scene("Farm", 6000);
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

    // A player looks at the screen a moment before tapping it.
    public void Tap(string name, int maxFrames = 300)
    {
        RunUntil(() => Find(name) != null, maxFrames, "object " + name);
        Frames(45);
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
