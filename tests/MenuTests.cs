/*
 * Exercises the menus through typed clicks: the skin shop, the challenge level list with its
 * unlock panel, the coin store, the game link, and saved progress across launches. Buttons inside
 * a list are addressed by index, as "3/buy" or "2". Owned skins have no [buy] button, and playable
 * levels carry a colour suffix after their number. Coin costs are checked against the 2000 coins
 * that Play.Launch starts with, or against a balance written into the prefs file first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void ASkinIsBoughtForFiftyCoinsAndTheSelectedOneSpawns()
    {
        Play.Launch();
        string screen = Play.Do("click Skins");
        // All ten skins are listed; Ball 0 is owned, so it has no [buy] and Ball 1 does.
        Assert.Equal(10, Regex.Matches(screen, @"Ball \d \[select\]").Count);
        Assert.Contains("Ball 0 [select] Ball 1 [select] [buy]", screen);
        // Buying skin 3 takes 50 coins, 2000 to 1950, and removes its [buy].
        screen = Play.Do("click 3/buy");
        Assert.Contains("coins: 1950", screen);
        Assert.Contains("Ball 3 [select] Ball 4", screen);
        // Selecting a skin closes the panel and respawns the ball with that skin.
        screen = Play.Do("click 3/select");
        Assert.DoesNotContain("skins:", screen);
        Assert.Contains("ball 3 skin 3", screen);
    }

    [Fact]
    public void ShortOfCoinsBuyingASkinOrUnlockingALevelOpensTheStore()
    {
        string prefs = Path.GetTempFileName();
        // A balance of 40 is below both the 50 skin price and the 100 unlock price, so each
        // attempt opens the store, and nothing is bought or unlocked.
        File.WriteAllText(prefs, "coin\t40\n");
        Play.Launch(prefs);
        string screen = Play.Do("click Skins", "click 1/buy");
        Assert.Contains("store:", screen);
        Assert.Contains("Ball 1 [select] [buy]", screen);
        screen = Play.Do("click CloseStore", "click CloseSkins", "click Challenge", "click 2", "click Unlock");
        Assert.Contains("store:", screen);
        Assert.Contains("coins: 40", screen);
    }

    [Fact]
    public void TheChallengeListPlaysLevelOneAndOffersTheOthersForUnlocking()
    {
        Play.Launch();
        string screen = Play.Do("click Challenge");
        Assert.DoesNotContain("start:", screen);
        // The pattern counts 39 level entries shown as "[n] nn".
        Assert.Equal(39, Regex.Matches(screen, @"\[\d+\] \d\d").Count);
        // Only level 1 has a colour suffix; level 2 does not, because it is still locked.
        Assert.Contains("[1] 01#FFEB04 [2] 02 [3]", screen);
        screen = Play.Do("click 2");
        // Clicking a locked level swaps the level list for the unlock panel; CloseUnlock brings
        // the list back.
        Assert.Contains("unlock: [CloseUnlock] 02 [Unlock]", screen);
        Assert.DoesNotContain("levels:", screen);
        Assert.Contains("levels:", Play.Do("click CloseUnlock"));
        screen = Play.Do("click CloseLevels");
        Assert.Contains("start: [Start]", screen);
        Assert.Contains("ball 0 skin 0", screen);
    }

    [Fact]
    public void UnlockingALevelCostsAHundredCoinsAndMakesItPlayable()
    {
        string prefs = Path.GetTempFileName();
        Play.Launch(prefs);
        // Unlocking costs 100 coins, 2000 to 1900. Level 5 takes a colour, and the unlocked set is
        // saved comma-separated under "levels".
        string screen = Play.Do("click Challenge", "click 5", "click Unlock");
        Assert.DoesNotContain("unlock:", screen);
        Assert.Contains("coins: 1900", screen);
        Assert.Contains("[1] 01#FFEB04", screen);
        Assert.Contains("[5] 05#F06161", screen);
        Assert.Contains("levels\t1,5", File.ReadAllText(prefs));
        // Playing a level puts its number in the score line in place of a score.
        Assert.Contains("score: LEVEL 05", Play.Do("click 5"));
    }

    [Fact]
    public void ALevelWonAtItsFinishLineUnlocksTheNext()
    {
        Play.Launch();
        Assert.Contains("score: LEVEL 01", Play.Do("click Challenge", "click 1"));
        // Every ring that appears during the level is collected, because rings are removed once
        // passed.
        HashSet<Transform> seen = new HashSet<Transform>();
        Play.Steer(() =>
        {
            seen.UnionWith(GameManager.game.Helixes.transform.Cast<Transform>());
            return GameManager.game.win;
        });
        Assert.True(GameManager.game.win);
        // Level 1 takes its rings from row 1 of leveldata: 5 at the start, 24 more, then the finish.
        Assert.Equal(29, seen.Count(t => Regex.IsMatch(t.gameObject.name, "^ring [5-9]$")));
        // There is one object besides the 29 rings, which makes 30 in all.
        Assert.Equal(30, seen.Count);
        // After the win, a drag no longer moves the ball.
        string ball = Regex.Match(Player.Screen(), "^ball .*", RegexOptions.Multiline).Value;
        Assert.Contains(ball, Play.Do("drag 10"));
        // Two seconds after the win, the list is back, and level 2 now has its colour.
        string screen = Play.Do("wait 2");
        Assert.Contains("levels:", screen);
        Assert.Contains("[1] 01#FFEB04 [2] 02#F06161", screen);
    }

    [Fact]
    public void ARingHitInALevelReturnsToTheListWithNothingUnlocked()
    {
        Play.Launch();
        // With no steering the ball hits a ring, and after 3.5 s the list is back with level 2
        // still locked.
        string screen = Play.Do("click Challenge", "click 1", "wait 3.5");
        Assert.Contains("levels:", screen);
        Assert.Contains("[1] 01#FFEB04 [2] 02 [3]", screen);
    }

    [Fact]
    public void TheCoinStoreShowsTheLocalPricesAndCloses()
    {
        Play.Launch();
        // The store lists its three prices as formatted strings before its close button.
        Assert.Contains("store: $0.99 $1.99 $4.99 [CloseStore]", Play.Do("click Store"));
        Assert.DoesNotContain("store:", Play.Do("click CloseStore"));
    }

    [Fact]
    public void TheGameLinkOpensTheUrl()
    {
        Play.Launch();
        // Clicking the link prints the URL it opens, in quotes.
        Assert.Contains("open url: \"\"", Play.Do("click Link"));
    }

    [Fact]
    public void ProgressIsThereAtTheNextLaunch()
    {
        string prefs = Path.GetTempFileName();
        Play.Launch(prefs);
        // The "quit" command ends the process, so the next Launch on the same prefs file must load
        // everything from disk; the expected balance is 2000 − 50 − 100 = 1850.
        Play.Do("click Skins", "click 3/buy", "click 3/select", "click Challenge", "click 5", "click Unlock", "click CloseLevels", "quit");
        string screen = Play.Launch(prefs);
        Assert.Contains("coins: 1850", screen);
        Assert.Contains("ball 3 skin 3", screen);
        Assert.Contains("Ball 3 [select] Ball 4", Play.Do("click Skins"));
        Assert.Contains("[5] 05#F06161", Play.Do("click CloseSkins", "click Challenge"));
    }
}
