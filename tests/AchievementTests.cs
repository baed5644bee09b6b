/*
 * Checks when achievements are awarded. After login, the career checks send Award_Achievement only
 * for achievements the backend account lacks, and an award earned during a Google Play login
 * becomes exactly one Play Games unlock.
 */
using System.Linq;
using GameSparks.Core;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
    /// <summary>
    /// Ten owned cars earn Cars_10, and Coins_100 is already held, so 100 coins add nothing. With 0
    /// no level matches the loop index, so all 50 get their top score and Cones_All is awarded too;
    /// with 50 the last level is one short, leaving only Cars_10.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { "Cars_10", "Cones_All" })]
    [InlineData(50, new[] { "Cars_10" })]
    public void CareerChecksAwardOnlyWhatTheAccountLacks(int levelBelowTop, string[] awarded)
    {
        for (int i = 1; i <= 10; i++)
        {
            GSBackend.AddGood("Car_" + i, "Car " + i, "car", currency6Cost: 1);
            GSBackend.OwnedGoods["Car_" + i] = 1;
        }
        SeedCatalogue();
        GSBackend.Currency[1] = 100;
        GSBackend.Achievements.Add("Coins_100");
        StartGame();
        // The shipped thumbnails stand for two cars; the other eight are given theirs here.
        GameManager.Instance.Resources.AvailableItems.AddRange(Enumerable.Range(1, 10).Select(i => "Car-" + i));
        for (int i = 1; i <= 50; i++)
        {
            // top is the highest target of the level; names are zero-padded to three digits, as in
            // "Level 007".
            int top = GameManager.Instance.Resources.Levels["Level " + i.ToString("D3")].Targets.Max();
            GSBackend.AddEntry("Career.Level." + i, GSBackend.UserId, "Me", i == levelBelowTop ? top - 1 : top);
        }
        LogIn();

        // Distinct folds repeated sends of one award, and OrderBy matches the sorted expected
        // arrays.
        Assert.Equal(awarded, Sent("Award_Achievement").Select(e => e.GetString("Achievement")).Distinct().OrderBy(a => a));
    }

    /// <summary>
    /// With 100 coins and no Coins_100 yet, the login earns it; a single unlock and a single
    /// backend event after one more coin show it is not awarded twice.
    /// </summary>
    [Fact]
    public void AnAwardComesBackAsAnEarnedMessageThatUnlocksTheGooglePlayAchievementOnce()
    {
        GSBackend.Currency[1] = 100;
        StartGame();
        GameManager.Instance.User.LogIn(Enums.LoginPlatform.GooglePlay);
        Engine.Frame();

        Assert.Equal(new[] { GoogleConstants.achievement_rich_doctor_nephew }, PlayGamesPlatform.UnlockedAchievements);
        Assert.Contains("Coins_100", GameManager.Instance.User.Achievements);
        GameManager.Instance.User.AddCoins(1);
        Assert.Single(GSBackend.Events, e => e.GetString("Achievement") == "Coins_100");
    }
}
