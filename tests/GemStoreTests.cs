/*
 * Checks one gem pack purchase from a UIGemStore built straight into the running scene. The four
 * cases vary three inputs: a linked Facebook id, an approved payment and the FreeGems setting. For
 * each case they compare the gems granted, the ad-free flag, the link-platform panel and whether
 * the store closes.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class GemStoreTests : GameTest
{
    private const string GemStore = "{\"name\": \"Gem Store\", \"components\": [{\"type\": \"UIGemStore\", \"_purchaseInProgress\": \"Busy\", \"_storeGemPanel\": \"Gems\", \"_storeLinkPlatformPanel\": \"Link\"}], "
        + "\"children\": [{\"name\": \"Busy\"}, {\"name\": \"Link\", \"active\": false}, {\"name\": \"Gems\", \"components\": [{\"type\": \"UIGemPack\", \"_gemPackId\": \"gem_pack_s\", "
        + "\"_title\": \"Gems/Title\", \"_description\": \"Gems/Description\", \"_price\": \"Gems/Price\", \"_gems\": \"Gems/Amount\"}], \"children\": [{\"name\": \"Title\", \"components\": [{\"type\": \"Text\"}]}, "
        + "{\"name\": \"Description\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Price\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"Amount\", \"components\": [{\"type\": \"Text\"}]}]}]}";

    [Theory]
    [InlineData(false, false, false, 0)]
    [InlineData(true, false, false, 0)]
    [InlineData(true, true, false, 500)]
    [InlineData(false, false, true, 500)]
    public void BuyingAPackNeedsALinkedPlatformAndPaymentUnlessGemsAreFree(bool linked, bool approve, bool freeGems, long gems)
    {
        if (linked)
        {
            GSBackend.ExternalIds["FB"] = "fb-1";
        }
        SeedCatalogue();
        StartGame();
        LogIn();
        Transform store = Engine.Build(GemStore).transform;
        Engine.Frame();
        // The pack's amount label reads 500, the same total a successful purchase grants.
        Assert.Equal("500", store.Find("Gems/Amount").GetComponent<Text>().text);

        if (approve)
        {
            StandardPurchasingModule.ApproveNextPurchase();
        }
        GameSettings.FreeGems = freeGems;
        // FreeGems is static, so the finally restores it even when the purchase throws, and it
        // cannot carry over into later tests.
        try
        {
            store.GetComponent<UIGemStore>().BuyGemPack("gem_pack_s");
        }
        finally
        {
            GameSettings.FreeGems = false;
        }
        Engine.Frame();

        // Gems arrive only when linked and approved, or when free. Only an approved payment sends
        // AdsDisabled, the link panel shows only when unlinked without free gems, and the store
        // closes only after a grant.
        Assert.Equal(gems, Sent("Grant_Gems").Sum(e => e.GetLong("Gems")));
        Assert.Equal(approve, GSBackend.Events.Any(e => e.GetString("AdsDisabled") == "true"));
        Assert.Equal(!linked && !freeGems, store.Find("Link").gameObject.activeSelf);
        Assert.Equal(gems == 0, store.gameObject.activeSelf);
        Assert.False(GameManager.Instance.Store.PurchaseInProgress);
        Assert.False(store.Find("Busy").gameObject.activeSelf);
    }
}
