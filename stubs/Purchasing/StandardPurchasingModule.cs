// Stand-in for UnityEngine.Purchasing.StandardPurchasingModule (Unity IAP): the billing, which answers
// unpaid unless a test approves.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static bool _approved;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }

        // Host-side: the player pays for the next purchase started (once).
        public static void ApproveNextPurchase()
        {
            _approved = true;
        }

        internal static bool TakeApproval()
        {
            bool approved = _approved;
            _approved = false;
            return approved;
        }
    }
}
