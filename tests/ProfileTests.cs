/*
 * Checks the profile panel. Before login it shows Player, ROOKIE and 0 coins. After login it shows
 * the name, coins, gems, rank and avatar seeded into the backend's account data before the game
 * starts, with the rank taken from the number of levels completed.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests : GameTest
{
    /// <summary>
    /// A UIProfile whose serialized fields name its child Text objects and the Avatar Image.
    /// </summary>
    private const string Profile = "{\"name\": \"Profile\", \"components\": [{\"type\": \"UIProfile\", \"_textDisplayName\": \"Name\", \"_textCoins\": \"Coins\", \"_textGems\": \"Gems\", \"_textRank\": \"Rank\", \"_avatar\": \"Avatar\"}], \"children\": [{\"name\": \"Name\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Coins\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Gems\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Rank\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Avatar\", \"components\": [{\"type\": \"Image\"}]}]}";

    /// <summary>
    /// The two cases tie 27 completed levels to SEMI-PRO and 50 to DRIFT MASTER.
    /// </summary>
    [Theory]
    [InlineData(27, "SEMI-PRO")]
    [InlineData(50, "DRIFT MASTER")]
    public void ShowsTheAccountAndTheRankFromLevelsCompleted(int levels, string rank)
    {
        GameObject profile = null;
        Engine.Scene("Menu", () => profile = Engine.Build(Profile));
        GSBackend.DisplayName = "Drifter";
        GSBackend.ScriptData["DisplayNameSet"] = true;
        GSBackend.ScriptData["LevelCompleted"] = levels;
        // The assertions read currency 1 as coins and currency 2 as gems.
        GSBackend.Currency[1] = 120;
        GSBackend.Currency[2] = 9;
        StartGame();
        string Show(string name) => profile.transform.Find(name).GetComponent<Text>().text;
        Assert.Equal(new[] { "Player", "ROOKIE", "0" }, new[] { Show("Name"), Show("Rank"), Show("Coins") });

        LogIn();
        // Three seconds give the login's account data time to reach the panel.
        Engine.Run(3f);

        Assert.Equal(new[] { "Drifter", "120", "9", rank }, new[] { Show("Name"), Show("Coins"), Show("Gems"), Show("Rank") });
        Assert.StartsWith("Avatar-", profile.GetComponentInChildren<Image>().sprite.name);
    }
}
