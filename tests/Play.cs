using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the player as a user would: a launch, typed commands, and what they print.
/// </summary>
public static class Play
{
    /// <summary>
    /// A launch on the given PlayerPrefs file, else on a new one; returns the first screen.
    /// </summary>
    public static string Launch(string prefs = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs ?? Path.GetTempFileName());
        // A new process starts from the field's initial value.
        GameManager.coin = 2000;
        Player.Launch();
        return Player.Screen();
    }
}
