using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new scene, built by the example's builders, with fresh PlayerPrefs in its own
/// folder and no network unless it starts the web stand-in.
/// </summary>
public abstract class Harness : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "recipe-game-" + Guid.NewGuid().ToString("N"));
    private WebApplication web;

    protected Harness()
    {
        Commands.RealTime = false;
        foreach (string setting in new[] { "http_proxy", "FB_USER_ID", "FB_FIRST_NAME", "FB_MIDDLE_NAME", "FB_LAST_NAME", "FB_CANCEL_LOGIN" })
        {
            Environment.SetEnvironmentVariable(setting, null);
        }
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        EngineHost.NewScene();
    }

    protected string Folder { get { return folder; } }

    protected void Start(Action build)
    {
        build();
        EngineHost.Play();
        Commands.Wait(0.02f);
    }

    /// <summary>Starts the game scene and plays from the opening to the level saved as LevelData.</summary>
    protected void ToLevel(int level, int coins = 10)
    {
        PlayerPrefs.SetInt("LevelData", level);
        PlayerPrefs.SetInt("CoinData", coins);
        Start(Scenes.Game);
        Run("tap Start", "wait 2", "tap Play", "wait 2");
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Execute(line);
        }
    }

    protected GameObject Find(string name) { return Commands.Find(name); }
    protected T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    protected string Text(string name) { return Get<Text>(name).text; }
    protected bool Shown(string name) { return Find(name).activeInHierarchy; }
    protected bool Logged(string line) { return EngineHost.Log.Contains(line); }
    protected string Trigger(string name) { return Get<Animator>(name).Triggers.LastOrDefault(); }

    protected GameObject[] Bank { get { return InGameScript.Instance.bankLetters; } }
    protected GameObject[] Boxes { get { return InGameScript.Instance.mysteryLetters; } }

    protected static char Letter(GameObject box)
    {
        BankLetterScript bank = box.GetComponent<BankLetterScript>();
        return bank != null ? bank.LetterText : box.GetComponentInChildren<MysteryLetterScript>().LetterText;
    }

    /// <summary>The letters in the shown answer boxes, '_' for an empty one.</summary>
    protected string Answer()
    {
        return new string(Boxes.Where(b => b.activeSelf && b.transform.GetChild(0).gameObject.activeSelf).Select(b => Letter(b) == ' ' ? '_' : Letter(b)).ToArray());
    }

    /// <summary>Taps, for each letter, the first bank tile that holds it and can be tapped.</summary>
    protected void Spell(string word)
    {
        foreach (char c in word)
        {
            Run("tap " + Bank.First(b => Letter(b) == c && b.GetComponent<Button>().interactable).name);
        }
    }

    protected void SignIn(string middleName)
    {
        Environment.SetEnvironmentVariable("FB_USER_ID", "1001");
        Environment.SetEnvironmentVariable("FB_FIRST_NAME", "Ada");
        Environment.SetEnvironmentVariable("FB_MIDDLE_NAME", middleName);
        Environment.SetEnvironmentVariable("FB_LAST_NAME", "Cook");
    }

    /// <summary>Starts the web stand-in on a free loopback port and points http_proxy at it.</summary>
    protected void StartWeb()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        web = WebStandIn.Start(port);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    /// <summary>Runs frames until the condition holds, giving the web stand-in real time to answer.</summary>
    protected void WaitFor(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 15, "timed out");
            Commands.Wait(0.02f);
            Thread.Sleep(5);
        }
    }

    public void Dispose()
    {
        EngineHost.NewScene();
        if (web != null)
        {
            web.StopAsync().Wait();
        }
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
