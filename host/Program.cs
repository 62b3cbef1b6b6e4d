// The start: boots the game on the stand-ins, starts the game-server stand-in at SaveInServer's
// address, then reads typed commands from standard input, one a line, until the input ends.
//   Host [Scene] [--site URL] [--award "id;amount;desc"]... [--prefs FILE]
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    public const string DefaultSite = "http://localhost:1202/";

    public static int Main(string[] args)
    {
        string scene = "Intro";
        string site = Environment.GetEnvironmentVariable("RUNNER_SITE") ?? DefaultSite;
        List<string> awards = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--site" && i + 1 < args.Length) site = args[++i];
            else if (args[i] == "--award" && i + 1 < args.Length) awards.Add(args[++i]);
            else if (args[i] == "--prefs" && i + 1 < args.Length) PlayerPrefs.FilePath = args[++i];
            else scene = args[i];
        }
        Scenes.SiteAddress = site;
        using (GameServer server = new GameServer(site, Encryptor.Encrypt, awards, Encryptor.Decrypt))
        {
            try
            {
                server.Start();
                Console.WriteLine("[server] game server stand-in at " + server.Prefix);
            }
            catch (Exception ex)
            {
                Console.WriteLine("[server] not started: " + ex.Message);
            }
            Engine.SceneLoaded += name => Console.WriteLine("[scene] " + name);
            Runner.Boot(scene);
            string line;
            int calls = 0;
            do
            {
                // What the game asked of Android (ads, store pages) through the bridge stand-in.
                for (; calls < AndroidJavaObject.Calls.Count; calls++) Console.WriteLine("[android] " + AndroidJavaObject.Calls[calls]);
                line = Console.ReadLine();
                if (line != null) Console.WriteLine("> " + line);
            }
            while (line != null && Runner.Run(line));
            // The engine writes the preferences when the application quits.
            PlayerPrefs.Save();
        }
        return 0;
    }
}
