// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): opens the store at once.
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            // Every product is made purchasable here; Unity IAP sets that from the store.
            StoreController controller = new StoreController(listener, builder.Products.Select(d => new Product(d, true)).ToArray());
            listener.OnInitialized(controller, controller);
        }
    }
}
