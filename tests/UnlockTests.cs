/*
 * Tests three ways to reach the Unlock screen: buying an item with coins after Try Again, claiming
 * a level-selection reward, and collecting day five of the daily reward. Each path must land on
 * Unlock showing the Chariot car, leave it in the player's goods and return to the scene it came
 * from once Continue is pressed.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UnlockTests : RaceTest
{
    /// <summary>
    /// Registers the Unlock scene and waits 0.1 s for the move there. It reads the item name and
    /// sprite name as one string, presses Continue, then checks the scene it returns to and that
    /// Car-Chariot is owned.
    /// </summary>
    private static string Arrive(string scene)
    {
        Engine.Scene("Unlock", () => Engine.Build(Json("{'name':'Unlock','components':[{'type':'UIUnlock','_itemName':'Name','_itemImage':'Image'}],'children':[<Name>,<Image:Image>]}")));
        Engine.Run(0.1f);
        Assert.Equal("Unlock", SceneManager.GetActiveScene().name);
        string name = GameObject.Find("Name").GetComponent<Text>().text + " " + GameObject.Find("Image").GetComponent<Image>().sprite.name;
        Object.FindObjectOfType<UIUnlock>().Continue();
        Engine.Run(0.1f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Contains(Game.User.VirtualGoods, item => item.ShortCode == "Car-Chariot");
        return name;
    }

    [Fact]
    public void TryAgainWithAHundredCoinsBuysTheNextItemWithCoinsAndGoesBackToTheRace()
    {
        // 120 coins cover the 100-coin purchase, leaving 20.
        GSBackend.Currency[1] = 120;
        StartRacing();
        LoadTrack(1);
        Exit(Trigger("Finish"));
        int coins = Game.User.Coins;
        HUD.TryAgain();
        Assert.Equal("Chariot Car-Chariot", Arrive("Game"));
        Assert.Equal(coins - 100, Game.User.Coins);
    }

    [Fact]
    public void ARewardLevelsIconGrantsTheItemRecordsTheRewardAndOpensTheNextLevel()
    {
        // With ten levels completed and rewards collected only up to 3, the reward at level 10 is
        // still open. Afterwards RewardCollected reads 10 and the current level is 11.
        GSBackend.ScriptData["LevelCompleted"] = 10;
        GSBackend.ScriptData["RewardCollected"] = 3;
        StartRacing();
        // The reward is claimed straight from a bare UILevelSelection, as its icon would do.
        new GameObject("Level Selection").AddComponent<UILevelSelection>().GetReward(10);
        Arrive("Game");
        Assert.Equal(10, Game.User.RewardCollected);
        Assert.Equal(11, Game.Level.CurrentLevel);
    }

    [Fact]
    public void DayFiveOfTheDailyRewardGrantsTheItemAndGoesBackToTheMenu()
    {
        // The daily reward must be available and on day five for this item to be granted.
        GSBackend.ScriptData["DailyAvailable"] = true;
        GSBackend.ScriptData["DailyDay"] = 5;
        Engine.Scene("Menu", () => Engine.Build(DailyTests.DailyPanel));
        StartRacing();
        Object.FindObjectOfType<UIDaily>().CollectReward();
        Arrive("Menu");
    }
}
