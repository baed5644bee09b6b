// Stand-in for UnityEngine.Purchasing.Product (Unity IAP): a product of the store with its metadata.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition, bool availableToPurchase)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
            metadata = new ProductMetadata(definition.id);
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }
    }
}
