using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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

    /// <summary>
    /// Runs the commands; returns what they printed, then the screen.
    /// </summary>
    public static string Do(params string[] commands)
    {
        return Capture(() => commands.ToList().ForEach(c => Player.Run(c))) + Player.Screen();
    }

    /// <summary>
    /// A frame at a time, turns the ball to the nearest gap ahead, or to a coin that no ring stands
    /// beside, until done or the seconds are over; returns what was printed.
    /// </summary>
    public static string Steer(Func<bool> done, float seconds = 60)
    {
        return Capture(() =>
        {
            for (int i = 0; i < seconds / Player.Step && !done(); i++)
            {
                string screen = Player.Screen();
                Match ball = Regex.Match(screen, @"^ball .* at (\d+)°", RegexOptions.Multiline);
                var ahead = Regex.Matches(screen, @"^(ring \d+|icoin) z (-?\d+) .*?(\d+)°", RegexOptions.Multiline)
                    .Select(m => (coin: m.Groups[1].Value == "icoin", z: int.Parse(m.Groups[2].Value), angle: int.Parse(m.Groups[3].Value)))
                    .Where(t => t.z >= -1).ToList();
                var target = ahead.Where(t => !t.coin || ahead.All(r => r.coin || Math.Abs(r.z - t.z) > 2)).OrderBy(t => t.z).FirstOrDefault();
                double turn = ball.Success && ahead.Any() ? ((target.angle - int.Parse(ball.Groups[1].Value)) % 360 + 540) % 360 - 180 : 0;
                Player.Run("drag " + (turn / (UnityEngine.Mathf.Rad2Deg * Player.Step)).ToString(CultureInfo.InvariantCulture));
            }
        });
    }

    static string Capture(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        run();
        Console.SetOut(console);
        return output.ToString();
    }
}
