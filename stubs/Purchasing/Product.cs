// Stand-in for Unity IAP's product type (billing is not rebuilt): a product with its shop metadata.
namespace UnityEngine.Purchasing
{
	public class ProductMetadata
	{
		public string localizedPrice;
		public string isoCurrencyCode;
	}

	public class Product
	{
		public string id;
		public ProductMetadata metadata;
	}
}
