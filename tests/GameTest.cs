using System;
using System.IO;
using Assets.Core;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.MainCityModule;
using Assets.GameLogic.GameStates;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with fresh static state, its own player prefs and a new game
/// server.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        RemoteGameServer.Instance = new RemoteGameServer();
    }

    /// <summary>Starts (or restarts) the game through the host, as a player would.</summary>
    protected void Start()
    {
        StateManager.Instance = new StateManager();
        LoginState.bShowAccountLogin = false;
        MainCityModule.Instance = null;
        DungeonModule.Instance = null;
        UICamera.hoveredObject = null;
        Host.Boot(Prefs);
    }

    /// <summary>Restarts the game with these accounts saved, as an earlier run leaves them.</summary>
    protected void StartWithSaved(params string[] names)
    {
        Engine.Reset(Prefs);
        for (int i = 0; i < names.Length; ++i)
            new GameAccount { Index = i, AccountName = names[i], Uin = names[i] }.SaveToPrefs();
        PlayerPrefs.SetInt("act_count", names.Length);
        PlayerPrefs.Save();
        Start();
    }

    protected static string Run(string command) { return Host.Run(command); }

    /// <summary>Starts the game on the current server and answers the main city's screen.</summary>
    protected static string Play()
    {
        Assert.Contains("LoginUI/State/Text: \"Entering the game\"", Run("send LoginUI/Main OnStartClick"));
        return Run("screen");
    }

    protected static string Answer(string target, string method, string button)
    {
        Assert.Contains("MsgBox/BtnYes", Run("send " + target + " " + method));
        return Run("send Boot/MsgCenter/MsgBox " + button);
    }

    /// <summary>What the game logs while the action runs.</summary>
    protected static string Log(Action action)
    {
        var log = new StringWriter();
        Console.SetOut(log);
        action();
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        return log.ToString();
    }

    protected static GameOnlineManager Online { get { return GameOnlineManager.Instance; } }

    protected static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }

    public virtual void Dispose()
    {
        Engine.Reset(Prefs);
        File.Delete(Prefs);
    }
}
