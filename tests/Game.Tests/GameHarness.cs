// Test harness: the server stand-in on a free loopback port and the game started through the player's scene table.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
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
    public bool KeepData { get; set; }

    // dataFolder: the folder of an earlier run to start again on (its PlayerPrefs, caches and saved data).
    public GameHarness(string firstScene = "Splash", string dataFolder = null)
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
        DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataFolder);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataFolder);
        Engine.Reset();
        ResetStatics();
        Engine.DataFolder = DataFolder;
        SceneTable.Register();
        Application.LoadLevel(firstScene);
    }

    // Each test starts the program anew: the game's, NGUI's and the plug-ins' static fields get back the values they had
    // before the first test ran (a type's initializer runs only once in a process, so they are kept from then).
    static List<(FieldInfo field, object value)> statics;

    static void ResetStatics()
    {
        if (statics == null)
        {
            statics = new List<(FieldInfo, object)>();
            HashSet<Type> types = new HashSet<Type>();
            foreach (Assembly assembly in new[] { typeof(IntroManager).Assembly, typeof(UILabel).Assembly, typeof(iTween).Assembly })
            {
                foreach (Type type in assembly.GetTypes())
                {
                    for (Type t = type; t != null && t.Assembly != typeof(object).Assembly; t = t.BaseType)
                    {
                        types.Add(t);
                    }
                }
            }
            foreach (Type type in types.Where(t => !t.ContainsGenericParameters && t.Assembly != typeof(UnityEngine.Object).Assembly))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        statics.Add((f, Copy(f.GetValue(null))));
                    }
                }
            }
        }
        foreach ((FieldInfo field, object value) in statics)
        {
            field.SetValue(null, Copy(value));
        }
    }

    static object Copy(object value)
    {
        if (value == null || value is string || value is Delegate || value is Type || value.GetType().IsValueType || value is UnityEngine.Object)
        {
            return value;
        }
        if (value is Array array)
        {
            return array.Clone();
        }
        if (value is System.Collections.IEnumerable)
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
    }

    // The device the world's user belongs to logs in past the finished tutorial and lands on the Farm.
    public void LogIn(string landing = "Farm")
    {
        Server.World.User["device_id"] = SystemInfo.deviceUniqueIdentifier;
        PressStart();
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
        Scene(landing, 6000);
    }

    // The login screen, past the graphics-setting advice, to the start button's tap.
    public void PressStart()
    {
        Scene("Login", 6000);
        RunUntil(() => IntroManager.Instance != null, 300, "IntroManager");
        if (Find<PopupConfirmSetting>() != null)
        {
            Tap("PopupConfirmSetting/okButton");
        }
        Tap("btnStart");
    }

    // The server goes down and comes back on the same address, with the same world.
    public void StopServer()
    {
        server.Stop();
    }

    public void StartServer()
    {
        GameServer.World world = server.World;
        server = GameServer.Server.Start(server.Port);
        server.World = world;
        server.Log = s => { };
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
    }

    // The condition may read the server's world: it is read while the server answers nothing.
    public void RunUntil(Func<bool> condition, int maxFrames = 3000, string what = "the condition")
    {
        Func<bool> cond = () =>
        {
            lock (server.World)
            {
                return condition();
            }
        };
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
            if (!KeepData)
            {
                Directory.Delete(DataFolder, true);
            }
        }
        catch (IOException)
        {
        }
    }
}
