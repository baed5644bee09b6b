// Stand-in for Unity IAP's store controller (Unity IAP): a purchase goes through only when
// StandardPurchasingModule.ApproveNextPurchase was called; otherwise the payment is declined.
using System;

namespace UnityEngine.Purchasing
{
    internal class StoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener _listener;
        private Product _pending;

        internal StoreController(IStoreListener listener, Product[] products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(products.WithID(productId) ?? new Product(new ProductDefinition(productId, ProductType.Consumable), false));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            }
            else if (_pending != null)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
            }
            else if (!StandardPurchasingModule.TakeApproval())
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                product.transactionID = Guid.NewGuid().ToString("N");
                if (_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                {
                    _pending = product;
                }
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (_pending == product)
            {
                _pending = null;
            }
        }
    }
}
