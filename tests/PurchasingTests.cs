using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchasingTests
{
    [Fact]
    public void PaidPurchaseAfterSeveralPressesIsGrantedOnce()
    {
        PlayerLoop.Reset();
        UnityPurchasing.StorePays = true;
        try
        {
            Purchasing purchasing = new Purchasing();
            purchasing.Init();
            PlayerLoop.Frame();

            // Three presses, each subscribing and buying as ShopItemController.BuyPressed does
            List<string> granted = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                purchasing.SubscribePurchaseComplete(delegate (string product_id) { granted.Add(product_id); });
                purchasing.BuyProduct(0);
            }
            PlayerLoop.Run(0.1f);

            Assert.Equal(new[] { ShopItemsManager.GetShopItem(0).ProductId }, granted);
        }
        finally
        {
            UnityPurchasing.StorePays = false;
            PlayerLoop.Reset();
        }
    }
}
