// Stand-in for UnityEngine.Purchasing.IStoreController (Unity IAP).
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }
}
