using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gem store panel used outside the garage. It adds free gems or buys a pack through the store, and
/// closes itself once the purchase callback runs.
/// </summary>
public class UIGemStore : MonoBehaviour
{
    [SerializeField]
    private GameObject _purchaseInProgress;

    [SerializeField]
    private GameObject _storeGemPanel;

    [SerializeField]
    private GameObject _storeLinkPlatformPanel;

    public void BuyGemPack(string pack)
    {
        if (GameSettings.FreeGems)
        {
            var amount = 0;
            if (GameSettings.GemPacks.ContainsKey(pack))
            {
                amount = GameSettings.GemPacks[pack];
            }

            // An unknown pack name adds 0 gems but still closes the store through the callback.
            GameManager.Instance.User.AddGems(amount, HideStore);
        }
        else
        {
            if (GameManager.Instance.User.HasLinkedPlatform())
            {
                GameManager.Instance.Store.BuyGemPack(pack, HideStore);
            }
            else
            {
                _storeLinkPlatformPanel.SetActive(true);
                _storeGemPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The string parameter exists only to match the callback signature and is ignored. The panels
    /// are reset to their default state before the object is deactivated, so the next opening shows
    /// the gem list.
    /// </summary>
    private void HideStore(string lastViewedItem)
    {
        _storeLinkPlatformPanel.SetActive(false);
        _storeGemPanel.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The purchase spinner is polled every frame from the store's flag.
    /// </summary>
    private void Update()
    {
        _purchaseInProgress.SetActive(GameManager.Instance.Store.PurchaseInProgress);
    }
}
