/*
 * Registers every shop item's product id with the store as a consumable, then starts
 * initialisation. The store hands back its controller through OnInitialized, and only after that
 * can BuyProduct reach the store. A completed purchase passes its product id to the one subscribed
 * callback and is reported finished straight away.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

// In-app purchases of the coin shop through Unity IAP
public class Purchasing : IStoreListener
{
    IStoreController _StoreController;
    Action<string> _PurchaseComplete;

    public void Init()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (ShopItemsManager.ShopItem item in ShopItemsManager.ShopItems)
        {
            builder.AddProduct(item.ProductId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    // Only the latest callback hears of a completed purchase
    public void SubscribePurchaseComplete(Action<string> callback)
    {
        _PurchaseComplete = callback;
    }

    public void BuyProduct(int index)
    {
        // The controller stays null until OnInitialized has run, and stays null for good if
        // initialisation failed, so a buy is only logged.
        if (_StoreController == null)
        {
            Debug.Log("Purchasing not initialised");
            return;
        }
        _StoreController.InitiatePurchase(ShopItemsManager.GetShopItem(index).ProductId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchasing initialisation failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (_PurchaseComplete != null)
        {
            _PurchaseComplete(e.purchasedProduct.definition.id);
        }
        // Complete is returned even with no subscriber, so a purchase that arrives before
        // SubscribePurchaseComplete is still finished with nobody told of it.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
