// Stand-in for UnityEngine.Purchasing.IExtensionProvider (Unity IAP): no store extensions here.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
