// Stand-in for Unity IAP's store controller (Unity IAP): a purchase goes through only when
// StandardPurchasingModule.ApproveNextPurchase was called; otherwise the payment is declined.
namespace UnityEngine.Purchasing
{
    internal class StoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener _listener;

        internal StoreController(IStoreListener listener, Product[] products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        /// <summary>
        /// The listener is answered synchronously, before this call returns; in Unity IAP the
        /// result comes later, from the store.
        /// </summary>
        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId) ?? new Product(new ProductDefinition(productId, ProductType.Consumable), false);
            if (!product.availableToPurchase)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            }
            else if (!StandardPurchasingModule.TakeApproval())
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
