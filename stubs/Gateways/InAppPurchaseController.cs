// Stand-in for the game's gateway to the app store's billing (billing is not rebuilt). It holds a product
// catalogue with prices, is initialized on Start and hands the prices to the store; every purchase is answered
// unpaid, so nothing is ever granted.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaseController : MonoBehaviour
{
	public static InAppPurchaseController instance;

	// The catalogue, in the store's button order; index 7 is the advantage package.
	public string[] productIds = { "gems_small", "gems_medium", "gems_large", "gems_huge", "no_ads", "pro_weekly", "gems_mega", "advantage_package" };
	public string[] prices = { "1.99", "4.99", "9.99", "19.99", "2.99", "3.99", "39.99", "4.99" };
	public string currencyCode = "USD";

	public List<Product> productList = new List<Product>();
	public bool isInitialized;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		productList.Clear();
		for (int i = 0; i < productIds.Length; i++)
		{
			productList.Add(new Product { id = productIds[i], metadata = new ProductMetadata { localizedPrice = prices[i], isoCurrencyCode = currencyCode } });
		}
		isInitialized = true;
		GetComponent<StoreController>().SetItemPrizes();
	}

	public void BuyInAppProduct(int index)
	{
		Debug.Log("Purchase of " + productList[index].id + " not paid: nothing granted");
	}
}
