/*
 * Start hands the three coin-pack ids to Unity IAP, and OnInitialized keeps the returned
 * controller and lets GameController fill in its products. The buy buttons go through Buy, which
 * passes the id to the store, and the store answers through ProcessPurchase or OnPurchaseFailed.
 * Until initialization is done, every price is an empty string and any buy shows an error instead.
 */
using sk.mimevia.rywo;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Coin packs sold in the store. Prices come from the store once it is ready; a completed
/// purchase adds its coins and records the product, which turns the ads off.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string PRODUCT_COINT_SMALL = "coins_small";
    public static string PRODUCT_COINT_MEDIUM = "coins_medium";
    public static string PRODUCT_COINT_BIG = "coins_big";

    private IStoreController storeController;

    void Start()
    {
        UnityPurchasing.Initialize(this, PRODUCT_COINT_SMALL, PRODUCT_COINT_MEDIUM, PRODUCT_COINT_BIG);
    }

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
        GameController.controller.InitProducts();
    }

    public string GetProductPrice(string productId)
    {
        // The product is null when the store is not initialized yet or has no product with this
        // id, and either way the price text is empty.
        Product product = storeController == null ? null : storeController.products.WithID(productId);
        return product == null ? "" : product.localizedPriceString;
    }

    public void BuyCoinsSmall()
    {
        Buy(PRODUCT_COINT_SMALL);
    }

    public void BuyCoinsMedium()
    {
        Buy(PRODUCT_COINT_MEDIUM);
    }

    public void BuyCoinsBig()
    {
        Buy(PRODUCT_COINT_BIG);
    }

    private void Buy(string productId)
    {
        if (storeController == null)
        {
            GameController.controller.ShowError("Store is not ready");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public void ProcessPurchase(Product product)
    {
        GameController.controller.AddScore(GetCoins(product.id));
        // The id is added only once, so buying the same pack again adds its coins again but leaves
        // no duplicate in the list.
        if (!GameController.controller.PlayerData.PurchasedProducts.Contains(product.id))
        {
            GameController.controller.PlayerData.PurchasedProducts.Add(product.id);
        }
        GameController.controller.Save(true);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        GameController.controller.ShowError(reason.ToString());
    }

    private int GetCoins(string productId)
    {
        if (productId == PRODUCT_COINT_SMALL)
        {
            return 2000;
        }
        if (productId == PRODUCT_COINT_MEDIUM)
        {
            return 10000;
        }
        if (productId == PRODUCT_COINT_BIG)
        {
            return 100000;
        }
        // An unknown id gives 0, so ProcessPurchase adds no coins for it but still records the id.
        return 0;
    }
}
