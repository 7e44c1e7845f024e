/*
 * Runs the game end to end as a player would and checks the printed text screen and GameManager's
 * static fields. Each test launches on a new or given PlayerPrefs file and sends typed commands
 * such as "click Start", "drag" and "wait". Steer turns the ball toward gaps frame by frame, so a
 * test can reach a score or a coin before it checks the screen. Where progress must be saved, the
 * test reads the PlayerPrefs file back, whose lines pair a key and a value with a tab.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Returns the z of every line that begins "ring N z Z", in screen order, with negatives
    /// allowed; for example, "ring 3 z -1 ..." gives -1.
    /// </summary>
    static int[] RingsZ(string screen)
    {
        return Regex.Matches(screen, @"^ring \d+ z (-?\d+)", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    [Fact]
    public void StartScreenShowsTheCoinsAndTheSelectedBall()
    {
        string screen = Play.Launch();
        Assert.Contains("start: [Start]", screen);
        Assert.Contains("coins: 2000", screen);
        Assert.Contains("ball 0 skin 0 z 0 at 270°", screen);
    }

    [Fact]
    public void StartingARunSpawnsFiveRingsThatComeAtTheBallAndAreReplaced()
    {
        Play.Launch();
        string screen = Play.Do("click Start");
        Assert.DoesNotContain("start:", screen);
        Assert.Contains("score: 0\nPause: [Pause]", screen);
        // Five rings start 25 apart from z 24.
        Assert.Equal(new[] { 24, 49, 74, 99, 124 }, RingsZ(screen));
        // Unity's overloaded == makes a destroyed Transform compare equal to null, so Steer runs
        // until this first ring has been removed.
        Transform first = GameManager.game.Helixes.transform.GetChild(0);
        Play.Steer(() => first == null);
        Assert.Equal(5, RingsZ(Player.Screen()).Length);
        // There are still five rings after the first one is removed, and one of them is at z 75.
        Assert.Contains(75, RingsZ(Player.Screen()));
        // The tube has moved back past z 0 while the run went on.
        Assert.True(GameManager.game.Tube.transform.position.z < 0);
    }

    [Fact]
    public void ADragTurnsTheBallOnlyDuringARun()
    {
        Play.Launch();
        // Before Start a drag leaves the ball at 270°; after Start the same drag of 10 turns it to
        // 281°.
        Assert.Contains("ball 0 skin 0 z 0 at 270°", Play.Do("drag 10"));
        Assert.Contains("ball 0 skin 0 z 0 at 281°", Play.Do("click Start", "drag 10"));
    }

    [Fact]
    public void EachGapRaisesTheScoreAndEveryTenthTheSpeed()
    {
        Play.Launch();
        Play.Do("click Start");
        // Steering keeps the ball alive through nine gaps; at that score timeSpawn must be 37.
        Play.Steer(() => GameManager.game.score == 9);
        Assert.Contains("score: 9", Player.Screen());
        Assert.Equal(37, GameManager.game.timeSpawn);
    }

    [Fact]
    public void ACoinComesEveryTenRingsAndIsPickedUp()
    {
        // A temp prefs file lets the test read back the saved coin count; Launch resets coin to
        // 2000, so one pickup gives 2001.
        string prefs = Path.GetTempFileName();
        Play.Launch(prefs);
        Play.Do("click Start");
        // Steer returns what was printed while it ran, and this includes the pickup sound.
        Assert.Contains("sound: coin", Play.Steer(() => GameManager.coin > 2000));
        Assert.Equal(2001, GameManager.coin);
        Assert.Contains("coin\t2001", File.ReadAllText(prefs));
    }

    [Fact]
    public void HittingARingBreaksTheBallShowsAnAdThenTheScoreAndTheBest()
    {
        string prefs = Path.GetTempFileName();
        Play.Launch(prefs);
        // With no steering, the ball hits a ring within a second, and a deadPart takes its place
        // at the same angle.
        string screen = Play.Do("click Start", "wait 1");
        Assert.Contains("deadPart skin 0 z 0 at 270°", screen);
        Assert.DoesNotContain("ball 0", screen);
        // The ad appears 1.3 s after the break, but the over panel does not. The rings then hold
        // still for 0.3 s, and the panel shows after 0.3 s more.
        screen = Play.Do("wait 1.3");
        Assert.Contains("ad: video shown", screen);
        Assert.DoesNotContain("over:", screen);
        Assert.Equal(RingsZ(screen), RingsZ(Play.Do("wait 0.3")));
        Assert.Contains("over: SCORE 0 BEST 0 [Replay]", Play.Do("wait 0.3"));
        Assert.DoesNotContain("deadPart", Player.Screen());
        Assert.Contains("Best\t0", File.ReadAllText(prefs));
    }

    [Fact]
    public void ABestScoreStaysWhenARunScoresLess()
    {
        string prefs = Path.GetTempFileName();
        // The saved best of 5 is higher than the 0 this run scores, so the best is neither shown
        // lower nor overwritten.
        File.WriteAllText(prefs, "Best\t5\n");
        Play.Launch(prefs);
        Assert.Contains("over: SCORE 0 BEST 5 [Replay]", Play.Do("click Start", "wait 3"));
        Assert.Contains("Best\t5", File.ReadAllText(prefs));
    }

    [Fact]
    public void ReplayReturnsToTheStartScreenWithANewBall()
    {
        Play.Launch();
        string screen = Play.Do("click Start", "wait 3", "click Replay");
        Assert.Contains("start: [Start]", screen);
        Assert.Contains("coins: 2000", screen);
        Assert.Contains("ball 0 skin 0 z 0 at 270°", screen);
        Assert.DoesNotContain("over:", screen);
    }

    [Fact]
    public void PauseFreezesTheRingsAndTheCoroutinesUntilPressedAgain()
    {
        Play.Launch();
        string screen = Play.Do("click Start", "click Pause");
        Assert.Contains("paused: PAUSED", screen);
        // While paused, the ring z values do not change over a second.
        Assert.Equal(RingsZ(screen), RingsZ(Play.Do("wait 1")));
        Assert.DoesNotContain("paused:", Play.Do("click Pause"));
        // The run is unpaused, then paused again before the hit. Half a second after the next
        // unpause there is still no game over, but it comes within 2 s more, so the timed steps
        // after the hit wait while the game is paused.
        Play.Do("wait 1", "click Pause", "wait 3");
        Assert.DoesNotContain("over:", Play.Do("click Pause", "wait 0.5"));
        Assert.Contains("over:", Play.Do("wait 2"));
    }

    [Fact]
    public void TheSoundToggleMutesAndUnmutes()
    {
        Play.Launch();
        // With sound toggled off, opening and closing Skins prints no sound line; toggling again
        // brings back the click.
        Assert.DoesNotContain("sound:", Play.Do("click sound", "click Skins", "click CloseSkins"));
        Assert.Contains("sound: click", Play.Do("click sound", "click Skins"));
    }

    [Fact]
    public void EscapeOpensAndClosesTheExitPanelAndQuitEndsTheProgram()
    {
        Play.Launch();
        Assert.Contains("exit: QUIT? [Quit] [Stay]", Play.Do("escape"));
        Assert.DoesNotContain("exit:", Play.Do("escape"));
        // The third escape opens the panel again, so Quit can be clicked; Run returns false once
        // the program has ended.
        Play.Do("escape");
        Assert.False(Player.Run("click Quit"));
    }
}
