// Stand-in for UnityEngine.Purchasing.ProductMetadata (Unity IAP): the store listing, built from the
// product id ("gem_pack_s" reads "Gem Pack S"); no price is known without a store, so it is empty.
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(string productId)
        {
            string name = productId.Replace('_', ' ').Replace('-', ' ');
            localizedTitle = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(name);
            localizedDescription = localizedTitle;
            localizedPriceString = string.Empty;
        }

        public string localizedTitle { get; private set; }

        public string localizedDescription { get; private set; }

        public string localizedPriceString { get; private set; }
    }
}
