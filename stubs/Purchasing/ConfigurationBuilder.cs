// Stand-in for UnityEngine.Purchasing.ConfigurationBuilder (Unity IAP): the products to offer.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The modules are ignored here; Unity IAP configures its stores from them.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule first, params StandardPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!Products.Exists(p => p.id == id))
            {
                Products.Add(new ProductDefinition(id, type));
            }
            return this;
        }
    }
}
