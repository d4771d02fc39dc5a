// The result view's rewarded ad after a win; no network, no ad ready, and NOAD.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.Advertisements;
using Xunit;
using static GameRun;

/// <summary>
/// Each fact wins stage 1 through the game and then checks what the result view's ad button pays.
/// </summary>
public class ResultAdTests
{
    const string R = "StateFinalView/ShowPart/";

    // Wins the save's stage: plays until all enemies have spawned, then kills them through the game.
    // Returns the coins the win itself added (the enemies' coins left out).
    static int Win(params string[] save)
    {
        Start(save);
        Run("click MenuView/ShowPart/MainPart/PlayButton", "wait 56");
        // Coins for the enemies still alive, counted as enemies × EnemyCoin, are added to the
        // starting sum so the difference is the win's own coins. For example, 3 left at 2 coins
        // each adds 6.
        int before = Saved("PalyerCoin") + UnityEngine.Object.FindObjectsOfType<Enemy>().Length * ConfigManager.Instance.EnemyCoin;
        // The kill skips playing out the fight; the following second lets the result view open and
        // pay.
        EnemyManager.TestKillAll();
        Run("wait 1");
        return Saved("PalyerCoin") - before;
    }

    static int PassReward(string look)
    {
        // The group holds the digits after PassRewardText; if that text is missing, int.Parse of
        // the empty value throws.
        return int.Parse(Regex.Match(look, R + "PassReward/PassRewardText: \"(\\d+)\"").Groups[1].Value);
    }

    [Fact]
    public void AdAddsTwiceTheWinsCoins()
    {
        int won = Win("TrueGameState=1", "CurrentGameState=1");
        int bonus = PassReward(Run("look"));
        Assert.True(bonus > 0);
        // The coins the win added equal the reward the view shows.
        Assert.Equal(bonus, won);
        int coins = Saved("PalyerCoin");
        string look = Run("click " + R + "AdsButton", "wait 1", "look");
        // The ad adds twice the reward on top of the coins held before the click.
        Assert.Equal(coins + 2 * bonus, Saved("PalyerCoin"));
        Assert.Contains(R + "AdsButton: [button watch ad] [button off]", look);
        Assert.Contains(R + "AdsButton/AdDone/TripleReward2: \"" + 2 * bonus + "\"", look);
        // After the ad the offer is gone, and the tip tells the amount gained.
        Assert.DoesNotContain("AdOffer", look);
        Assert.Contains(R + "TipsView/Tips: \"你获得了\"", look);
        Assert.Contains(R + "TipsView/Tips2: \"" + 2 * bonus + "\"", look);
    }

    [Fact]
    public void NoNetworkOrNoAdShowsATipAndAddsNothing()
    {
        Win("TrueGameState=1", "CurrentGameState=1");
        int coins = Saved("PalyerCoin");
        // OFFLINE is set only around this click, and finally clears it, even on failure, so later
        // facts run online.
        Environment.SetEnvironmentVariable("OFFLINE", "1");
        string look;
        try
        {
            look = Run("click " + R + "AdsButton", "wait 1", "look");
        }
        finally
        {
            Environment.SetEnvironmentVariable("OFFLINE", null);
        }
        Assert.Contains(R + "TipsView/Tips: \"请打开网络连接\"", look);

        // no network has an ad ready
        typeof(OneWaySDK).GetField("ready", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        // Vungle's ready field is a set, and an empty set means no placement is ready.
        typeof(Vungle).GetField("ready", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new HashSet<string>());
        typeof(Advertisement).GetField("ready", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        look = Run("click " + R + "AdsButton", "wait 1", "look");
        Assert.Contains(R + "TipsView/Tips: \"没有广告,请稍后再试\"", look);
        // Neither failed try changed the coins.
        Assert.Equal(coins, Saved("PalyerCoin"));
        // Unlike after a watched ad, the button stays on.
        Assert.Contains(R + "AdsButton: [button watch ad] [button]", look);
    }

    [Fact]
    public void NoAdGivesTheDoubleCoinsWithoutTheAd()
    {
        int won = Win("TrueGameState=1", "CurrentGameState=1", "NOAD=1");
        string look = Run("look");
        int bonus = PassReward(look);
        Assert.True(bonus > 0);
        // With NOAD the win pays the reward plus the doubled share at once (3 × reward), and the
        // button is switched off.
        Assert.Equal(3 * bonus, won);
        Assert.Contains(R + "AdsButton: [button watch ad] [button off]", look);
        Assert.Contains(R + "AdsButton/AdDone/TripleReward2: \"" + 2 * bonus + "\"", look);
    }
}
