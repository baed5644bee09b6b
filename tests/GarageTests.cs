/*
 * Drives the garage scene end to end. OpenGarage seeds the catalogue and the gem balance, starts
 * the game and logs in, then moves from the Menu to a Garage built from GarageScene at 800 by 600.
 * Part finds objects under the garage manager's root, and PreviewCar fails unless exactly one car
 * is in the world. The cases cover equipping an owned car, opening the store for an unowned one,
 * buying with enough or too few gems, and coin rewards. They also cover the exit buttons, the
 * scene each loads and whether the car is saved.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    /// <summary>
    /// Format string for one grid entry: {0} is both the object name and the sprite path under
    /// Grid, and {1} is the default-item flag; doubled braces come out as literal JSON braces from
    /// string.Format.
    /// </summary>
    private const string Item = "{{\"name\": \"{0}\", \"components\": [{{\"type\": \"Image\"}}, {{\"type\": \"UIGarageItem\", \"_garageManager\": \"\", \"_image\": \"Grid/{0}\", \"_defaultItem\": {1}}}]}}";

    private static readonly string GarageScene = "{\"name\": \"Garage\", \"components\": [{\"type\": \"Canvas\"}, {\"type\": \"UIResponsiveGrid\"}, {\"type\": \"UIGarageManager\", "
        + "\"_defaultCar\": {\"resource\": \"Blueprints/DefaultCar\"}, \"_coinsAmount\": \"Coins\", \"_gemsAmount\": \"Gems\", \"_watchAdButton\": \"Ad\", \"_storePanel\": \"Store\", "
        + "\"_storeItemPanel\": \"Store/Item\", \"_storeGemPanel\": \"Store/Gems\", \"_storeLinkPlatformPanel\": \"Store/Link\", \"_storeItem\": \"Store/Item\", "
        + "\"_storePrice\": \"Store/Price\", \"_storeButton\": \"Store/Button\", \"_purchaseInProgress\": \"Busy\"}], \"children\": ["
        + "{\"name\": \"Coins\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Gems\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Ad\"}, {\"name\": \"Busy\"}, "
        + "{\"name\": \"Grid\", \"components\": [{\"type\": \"GridLayoutGroup\"}], \"children\": [" + string.Format(Item, "Car-Police", "true") + ", " + string.Format(Item, "Car-Chariot", "false") + "]}, "
        + "{\"name\": \"Store\", \"active\": false, \"children\": [{\"name\": \"Item\", \"components\": [{\"type\": \"Image\"}]}, {\"name\": \"Gems\"}, {\"name\": \"Link\"}, "
        + "{\"name\": \"Price\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Button\", \"components\": [{\"type\": \"Text\"}]}]}]}";

    private static UIGarageManager OpenGarage(long gems)
    {
        Engine.Scene("Garage", () => Engine.Build(GarageScene).GetComponent<RectTransform>().sizeDelta = new Vector2(800, 600));
        Engine.Scene("Menu", () => Engine.Build("{\"components\": [{\"type\": \"CarGenerator\", \"Blueprint\": {\"resource\": \"Blueprints/DefaultCar\"}}]}"));
        SeedCatalogue();
        // Currency 2 is the gem balance, checked against the Chariot's currency 2 cost of 100: 150
        // leaves 50 after buying, and 99 is one short.
        GSBackend.Currency[2] = gems;
        StartGame();
        LogIn();
        // Prefix match, so a suffix on the instance name still passes; the car generated in the
        // Menu must be the default Police car before the Garage opens.
        Assert.StartsWith("Car-Police", Object.FindObjectOfType<CarPrefab>().name);
        GameManager.Instance.UI.Transition("Garage");
        Engine.Run(0.2f);
        return Object.FindObjectOfType<UIGarageManager>();
    }

    private static GameObject Part(string path)
    {
        return Object.FindObjectOfType<UIGarageManager>().transform.Find(path).gameObject;
    }

    private static string PreviewCar()
    {
        // Single throws unless exactly one CarPrefab exists, so each call also checks that only
        // one preview car is in the world.
        return Object.FindObjectsOfType<CarPrefab>().Single().name;
    }

    [Fact]
    public void OwnedPartsEquipOthersOpenTheStoreAndBuyingEquipsAndRescans()
    {
        UIGarageManager garage = OpenGarage(150);
        Assert.StartsWith("Car-Police", PreviewCar());
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), source => source.OneShots.Any(clip => clip.name == "Garage"));
        // All four wheel slots of the preview car must carry exactly one child each.
        Assert.Equal(4, Object.FindObjectOfType<CarPrefab>().Wheels.Count(wheel => wheel.childCount == 1));
        // Layout values the responsive grid is expected to produce for the 800 by 600 root set in
        // OpenGarage.
        Assert.Equal(126f, Object.FindObjectOfType<GridLayoutGroup>().cellSize.x);
        Assert.Equal(53, Object.FindObjectOfType<GridLayoutGroup>().padding.left);
        UIGarageItem chariot = Part("Grid/Car-Chariot").GetComponent<UIGarageItem>();
        // The unowned item is dimmed to 0.3 alpha; after the purchase the same item is back at
        // full alpha.
        Assert.Equal(0.3f, chariot.GetComponent<Image>().color.a);

        // Setting the owned Police car equips it without opening the store, while the unowned
        // Chariot opens the store with its price and a BUY ITEM button.
        Part("Grid/Car-Police").GetComponent<UIGarageItem>().SetCar();
        Engine.Frame();
        Assert.False(Part("Store").activeSelf);
        chariot.SetCar();
        Image storeItem = Part("Store/Item").GetComponent<Image>();
        Assert.True(Part("Store").activeSelf);
        Assert.Equal("x 100", Part("Store/Price").GetComponent<Text>().text);
        Assert.Equal("BUY ITEM", Part("Store/Button").GetComponent<Text>().text);
        Assert.Equal("Car-Chariot", storeItem.sprite.name);

        // 150 - 100 = 50 gems are left on the back end, the Chariot becomes the preview and the
        // store closes.
        garage.BuyItem(storeItem);
        Engine.Frame();
        Assert.Equal(50, GSBackend.Currency[2]);
        Assert.StartsWith("Car-Chariot", PreviewCar());
        Assert.False(Part("Store").activeSelf);
        Assert.Equal(1f, chariot.GetComponent<Image>().color.a);

        // Saved on the way out: the menu's display car and the next garage visit show it.
        garage.SaveAndQuit();
        Engine.Run(0.2f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.StartsWith("Car-Chariot", PreviewCar());
        GameManager.Instance.UI.Transition("Garage");
        Engine.Run(0.2f);
        Assert.StartsWith("Car-Chariot", PreviewCar());
    }

    [Fact]
    public void TooFewGemsOpenTheGemStoreAndRewardsGrantTwentyCoins()
    {
        // 99 gems is one short of the 100-gem price, so the button reads BUY GEMS and BuyItem
        // swaps to the gem panel without buying anything.
        UIGarageManager garage = OpenGarage(99);
        Part("Grid/Car-Chariot").GetComponent<UIGarageItem>().SetCar();
        Assert.Equal("BUY GEMS", Part("Store/Button").GetComponent<Text>().text);
        garage.BuyItem(Part("Store/Item").GetComponent<Image>());
        Assert.True(Part("Store/Gems").activeSelf);
        Assert.False(Part("Store/Item").activeSelf);
        Assert.DoesNotContain("Car_Chariot", GSBackend.OwnedGoods.Keys);

        // Each of the two calls is expected to send one Grant_Coins event of 20 coins, in this
        // order.
        garage.ShowRewardedAd();
        garage.GetDailyCoins();
        Assert.Equal(new long?[] { 20, 20 }, Sent("Grant_Coins").Select(e => e.GetLong("Coins")));
    }

    [Theory]
    [InlineData("Share", false, "Share")]
    [InlineData("Drift", false, "Tutorial")]
    [InlineData("Drift", true, "Level Selection")]
    [InlineData("UnlockItem", false, "Unlock")]
    public void ButtonsSaveTheCarAndGoOn(string button, bool tutorialCompleted, string scene)
    {
        UIGarageManager garage = OpenGarage(0);
        // Drift goes to the Tutorial scene until TutorialCompleted is set, and to Level Selection
        // once it is.
        GameManager.Instance.Stats.SetPlayerPref("TutorialCompleted", tutorialCompleted);
        // Reflection calls the public parameterless method named by the button argument on the
        // garage manager.
        typeof(UIGarageManager).GetMethod(button).Invoke(garage, null);
        Engine.Frame();
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        // With zero gems the car stays the default Police car; every button but UnlockItem is
        // expected to save it into the Car player pref before leaving.
        Assert.Equal(button != "UnlockItem", PlayerPrefs.GetString("Car", "").Contains("\"Car\":\"Car-Police\""));
    }
}
