/*
 * Sells gem packs as consumable products through Unity IAP. The constructor registers every id in
 * GameSettings.GemPacks and starts initialization with itself as listener; OnInitialized stores
 * the controller, and until then, or for good if initialization fails, GetProduct returns null and
 * BuyGemPack does nothing. BuyGemPack keeps the caller's callback and last item viewed in fields
 * and sets PurchaseInProgress. ProcessPurchase hands both to the user's AddGems with the pack's
 * gem count, and the flag clears on success or failure.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the gem packs of GameSettings.GemPacks through the store; a completed purchase grants the
/// pack's gems.
/// </summary>
public class StoreManager : Manager, IStoreListener
{
    public bool PurchaseInProgress;

    private IStoreController _controller;
    private Action<string> _callBack;
    private string _lastItemViewed;

    public StoreManager()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (string id in GameSettings.GemPacks.Keys)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Null until the store has initialized.
    /// </summary>
    public Product GetProduct(string id)
    {
        if (_controller == null)
        {
            return null;
        }

        return _controller.products.WithID(id);
    }

    /// <summary>
    /// Does nothing until the store has initialized.
    /// </summary>
    public void BuyGemPack(string pack, Action<string> callBack, string lastItemViewed = null)
    {
        if (_controller == null)
        {
            Debug.Log("Store not initialized");
            return;
        }

        _callBack = callBack;
        _lastItemViewed = lastItemViewed;
        PurchaseInProgress = true;
        _controller.InitiatePurchase(pack);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        int amount = 0;
        // An id missing from GemPacks leaves amount at 0, so AddGems still runs, with zero gems.
        GameSettings.GemPacks.TryGetValue(e.purchasedProduct.definition.id, out amount);

        GameManager.Instance.User.AddGems(amount, _callBack, _lastItemViewed, true);
        PurchaseInProgress = false;

        // Complete tells the store the purchase is consumed, so it is not handed to
        // ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
        PurchaseInProgress = false;
    }
}
