/*
 * Holds the static shop catalog as two parallel arrays, ShopItems and ShopItemPrices, that share
 * one index. Helpers look entries up by index or by product id and map a product id back to its
 * index. PurchaseShopItem credits coins straight to the game data and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopItemsManager
{
    private static GameController _GameController = null; 
    private static GameController GameController
    {
        get
        {
            // Cache GameController when first accessed
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    /// <summary>
    /// Amount is the number of coins granted; it is 0 for the cookie entries, whose reward
    /// ShopItemController computes from CPS.
    /// </summary>
    public class ShopItem
    {
        public string ProductId;
        public string Name;
        public string Description;
        public int Amount;

        public ShopItem(string product_id, string name, int amount, string description)
        {
            ProductId = product_id;
            Name = name;
            Description = description;
            Amount = amount;
        }
    }

    /// <summary>
    /// The position in this array is the shop item id. ShopItemController treats positions 2 and 3
    /// as cookie bundles, so reordering the array changes which entries grant cookies.
    /// </summary>
    public static ShopItem[] ShopItems = new ShopItem[] {
        new ShopItem("com.talbetro.cc.coins100", "100 Coins", 100, "Get a stack of coins."),
        new ShopItem("com.talbetro.cc.coins500", "500 Coins", 500, "Get a pouch full of coins."),
        new ShopItem("com.talbetro.cc.cookies1", "Cookie reinforcements", 0, "Extra cookies."),
        new ShopItem("com.talbetro.cc.cookies2", "Cookie regiment", 0, "More extra cookies."),
        new ShopItem("com.talbetro.cc.coins1000", "1000 Coins", 1000, "Get a chest full of coins."),
        new ShopItem("com.talbetro.cc.coins5000", "5000 Coins", 5000, "Get a shed full of coins."),
        new ShopItem("com.talbetro.cc.coins10000", "10000 Coins", 10000, "Get a house full of coins.")
    };

    /// <summary>
    /// Parallel to ShopItems, with one price per entry in the same order.
    /// </summary>
    public static string[] ShopItemPrices = new string[] {
        "$0.99",
        "$1.99",
        "$1.99",
        "$3.99",
        "$2.99",
        "$5.99",
        "$9.99",
    };

    public static ShopItem GetShopItem(int id)
    {
        return ShopItems[id];
    }

    /// <summary>
    /// Linear search that returns the first entry with a matching id, or null if there is none.
    /// </summary>
    public static ShopItem GetShopItem(string product_id)
    {
        foreach (var si in ShopItems)
        {
            if (si.ProductId == product_id)
            {
                return si;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns -1 when no entry matches, which callers use to reject unknown products.
    /// </summary>
    public static int GetShopItemIndex(string product_id)
    {
        int product_index = 0;
        foreach (var si in ShopItems)
        {
            if (si.ProductId == product_id)
            {
                return product_index;
            }
            product_index++;
        }
        return -1;
    }

    public static int GetMaxShopItems()
    {
        return ShopItems.Length;
    }

    /// <summary>
    /// A negative id, meaning the ad entry, returns "0"; any other out-of-range id throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string GetShopItemPrice(int id)
    {
        if( id < 0 )
            return "0";

        return ShopItemPrices[id];
    }

    /// <summary>
    /// A negative id grants the 5-coin ad reward. Cookie entries add their Amount of 0, so only
    /// coins change here.
    /// </summary>
    public static void PurchaseShopItem(int id)
    {
        GameData gamedata = Archon.Instance.GameData;

        if( id < 0 )
        {
            gamedata.CoinBalance += 5;
        }
        else
        {
            gamedata.CoinBalance += ShopItems[id].Amount;
        }

        Archon.Instance.SaveGame(null);
    }
}
