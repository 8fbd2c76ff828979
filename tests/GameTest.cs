// Test support: each test is a fresh app start through the Player's own code, in a data folder of its own.
using System;
using System.IO;
using HexPlayer;
using UnityEngine;

public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "hex-" + Guid.NewGuid().ToString("N"));
    protected readonly Game Game = new Game();

    protected GameTest() : this("Android")
    {
    }

    protected GameTest(string platform)
    {
        Environment.SetEnvironmentVariable("HEX_DATA", Data);
        Environment.SetEnvironmentVariable("HEX_SEED", "7");
        Environment.SetEnvironmentVariable("HEX_PLATFORM", platform);
        Game.Build();
    }

    /// <summary>One Player command, as typed; returns what it printed.</summary>
    protected string Do(string line)
    {
        return Game.Exec(line);
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        if (Game.Server != null)
        {
            Game.Server.Online = true;
        }
        Environment.SetEnvironmentVariable("HEX_PLATFORM", null);
        try
        {
            Directory.Delete(Data, true);
        }
        catch (IOException)
        {
        }
    }
}
