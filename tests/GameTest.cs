// What every test starts from: a fresh engine and game, preferences in a file of its own, a fixed
// random seed, an unpaid store, and the errors the game logs collected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly List<string> Errors = new List<string>();
    protected readonly List<string> Logs = new List<string>();
    protected GameServer Server;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        Application.LogWriter = null;
        Application.logMessageReceived += Collect;
        PlayerPrefs.FilePath = prefs;
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        BillingStore.SetPaidForTests(false);
        Scenes.SiteAddress = "http://127.0.0.1:9/";
    }

    void Collect(string message, string stack, LogType type)
    {
        Logs.Add(message);
        if (type == LogType.Error || type == LogType.Exception) Errors.Add(message);
    }

    /// <summary>Starts the game-server stand-in on a free port of this machine and points the game at it.</summary>
    protected GameServer StartServer(params string[] awards)
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Scenes.SiteAddress = "http://127.0.0.1:" + port + "/";
        Server = new GameServer(Scenes.SiteAddress, Encryptor.Encrypt, awards, Encryptor.Decrypt);
        Server.Start();
        return Server;
    }

    /// <summary>Runs frames until the condition holds (or the seconds run out); true if it held.</summary>
    protected static bool WaitFor(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0; t < seconds; t += Runner.Frame)
        {
            if (condition()) return true;
            Engine.Step(Runner.Frame);
        }
        return condition();
    }

    /// <summary>From the splash to the menu.</summary>
    protected void ToMenu()
    {
        Runner.Boot("Intro");
        Assert.True(WaitFor(() => Engine.ActiveScene == "Start", 5));
        Runner.Wait(1);
    }

    /// <summary>Straight into a mission's run from the map, with the help panel already seen.</summary>
    protected void StartMission(int index, bool skipHelp = true)
    {
        if (skipHelp) PlayerPrefs.SetInt("showHelp", 0);
        Runner.Boot("Main");
        Runner.Wait(0.2f);
        Toggle(index);
        Assert.True(Runner.Click("BtnPlay"));
        Assert.True(WaitFor(() => Engine.ActiveScene == "Play" && gp.Instance != null, 3));
        Runner.Wait(0.2f);
    }

    protected static void Toggle(int mission)
    {
        UnityEngine.UI.Toggle t = ((ML)UnityEngine.Object.FindObjectOfType<ML>()).MapsProprties[mission].MissionObject;
        if (!t.isOn) Assert.True(Runner.Click(t.name));
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Collect;
        Engine.Reset();
        Server?.Dispose();
        if (File.Exists(prefs)) File.Delete(prefs);
    }
}
