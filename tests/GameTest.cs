/*
 * Base fixture for the xUnit tests below. Each test object gets its own temp data folder, seeds
 * Unity's random generator, sends console output and errors into two StringWriters, and starts
 * Host on that folder. Dispose undoes these steps in reverse. Console.SetOut and Host are
 * process-wide, so the assembly attribute turns off parallel runs. The static helpers wrap Host
 * script lines and object lookups by name.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test: a fresh world on a fresh data folder, started in the map scene by the host.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new GUID per test, so no two tests share a save file.
    /// </summary>
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter(), log = new StringWriter();
    /// <summary>
    /// Kept at construction so Dispose can put the real console back.
    /// </summary>
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;

    protected GameTest()
    {
        // A fixed seed, so anything random in the scene plays out the same in each run.
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
        Console.SetError(log);
        Host.Start(dataPath);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        // Pooled SQLite connections can keep the database file open, and that would make the
        // recursive delete below fail.
        SqliteConnection.ClearAllPools();
        Directory.Delete(dataPath, true);
    }

    protected static void Run(params string[] lines) => Host.Run(lines);
    protected static GameObject Find(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static float Scale(string name) => Find(name).transform.localScale.x;
    protected static persistGO Save => Get<persistGO>("persistObject(Clone)");

    /// <summary>One value read straight from the game's SQLite file.</summary>
    protected string Sql(string query)
    {
        using var connection = new SqliteConnection("Data Source=" + Path.Combine(dataPath, "dragonballz.db"));
        connection.Open();
        SqliteCommand command = connection.CreateCommand();
        command.CommandText = query;
        // ExecuteScalar gives the first column of the first row. The invariant culture always
        // writes reals with a dot. A null result becomes an empty string.
        return Convert.ToString(command.ExecuteScalar(), CultureInfo.InvariantCulture);
    }

    /// <summary>Loads the save, picks the opponent on its panel and starts the fight.</summary>
    protected static void Challenge(string enemy, Action beforeFight = null)
    {
        Run("wait 1", "click playerStatsPanel createData " + enemy);
        beforeFight?.Invoke();
        Run("click playerStatsPanel challengeOpponent", "wait 0.1");
    }

    protected static void WaitUntil(Func<bool> done, float seconds)
    {
        // Polls about 30 times per simulated second, stepping 0.034 s each time, and stops as soon
        // as done holds. For 120 seconds that is at most 3600 steps. The final assert fails the
        // test if the condition never came true.
        for (int i = 0; i < seconds * 30 && !done(); i++) Run("wait 0.034");
        Assert.True(done());
    }
}
