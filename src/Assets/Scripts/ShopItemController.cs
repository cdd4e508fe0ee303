/*
 * Drives one row of the shop list. Set stores an index into the ShopItemsManager tables, and
 * UpdateUI fills the icon, name, price and description from those tables. A negative index marks
 * the free-coins entry, which is paid for by watching a rewarded ad. BuyPressed either shows that
 * ad and credits 5 coins, or registers PurchaseItem as the purchase-complete callback and then
 * starts the store purchase. PurchaseItem grants coins, or for entries 2 and 3 a cookie amount
 * that scales with the current cookies per second. It then saves the game and refreshes the coin
 * display.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopItemController : MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Price;
    public TextMeshProUGUI Description;

    /// <summary>
    /// The GameController found on the main camera is fetched on first use and reused; while the
    /// lookup finds nothing the field stays null, so the lookup runs again on the next access.
    /// </summary>
    private GameController _GameController= null; 
    private GameController GameController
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
    /// Index into ShopItems, ShopItemPrices and GameController.ShopItemSprites; any negative value
    /// selects the ad-reward entry.
    /// </summary>
    private int ShopItemID= -1;

    public void Set(int id)
    {
        ShopItemID = id;

        if( id < 0 )
        {
            Name.text = "5 Coins";
        }
        else
        {
            Name.text = ShopItemsManager.GetShopItem(id).Name;
        }

        UpdateUI();
    }

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// Picks the cookie bundle size from the current CPS band, where each band is 1000 times the
    /// previous one. For example, CPS 500 gives 1e6 and CPS 2e5 gives 1e9. Zero or negative CPS
    /// falls into the first branch and returns 1e6.
    /// </summary>
    double CalculateCookieReinforcements()
    {
        double CPS = GameController.CPS;

        if( CPS < 1e3 )
            return 1e6;
        else if( CPS < 1e6 )
            return 1e9;
        else if( CPS < 1e9 )
            return 1e12;
        else if( CPS < 1e12 )
            return 1e15;
        else if( CPS < 1e15 )
            return 1e18;
        else if( CPS < 1e18 )
            return 1e21;
        else if( CPS < 1e21 )
            return 1e24;
        else if( CPS < 1e24 )
            return 1e27;
        else if( CPS < 1e27 )
            return 1e30;
        else if( CPS < 1e30 )
            return 1e33;
        else if( CPS < 1e33 )
            return 1e36;
        else if( CPS < 1e36 )
            return 1e39;
        else if( CPS < 1e39 )
            return 1e42;
        else if( CPS < 1e42 )
            return 1e45;
        else if( CPS < 1e45 )
            return 1e48;
        else if( CPS < 1e48 )
            return 1e51;
        else if( CPS < 1e51 )
            return 1e54;
        else if( CPS < 1e54 )
            return 1e57;
        else if( CPS < 1e57 )
            return 1e60;
        else if( CPS < 1e60 )
            return 1e63;
        else if( CPS < 1e63 )
            return 1e66;
        else if( CPS < 1e66 )
            return 1e69;
        else if( CPS < 1e69 )
            return 1e72;
        else if( CPS < 1e72 )
            return 1e75;
        else if( CPS < 1e75 )
            return 1e78;
        else if( CPS < 1e78 )
            return 1e81;
        else if( CPS < 1e81 )
            return 1e84;
        else if( CPS < 1e84 )
            return 1e87;
        else if( CPS < 1e87 )
            return 1e90;
        else if( CPS < 1e90 )
            return 1e93;
        else if( CPS < 1e93 )
            return 1e96;
        else if( CPS < 1e96 )
            return 1e99;
        else if( CPS < 1e99 )
            return 1e102;

        // Reached when CPS is at least 1e99, or when CPS is NaN and every comparison above is
        // false, so the bundle size never exceeds 1e102.
        return 1e102;
    }

    public void UpdateUI()
    {
        GameData gamedata = Archon.Instance.GameData;

        if( ShopItemID < 0 )
        {
            Name.text = "5 Coins";
            Price.text = "FREE";
            Description.text = "Watch an ad and get free coins!";
        }
        else
        {
            ShopItemsManager.ShopItem item_data = ShopItemsManager.GetShopItem(ShopItemID);

            eItem item = UpgradesManager.GetUpgradeItem(ShopItemID);
            // The sprite array is indexed by the same position as ShopItems, so both must stay in
            // the same order.
            Icon.sprite = GameController.ShopItemSprites[ShopItemID];

            // Entries 2 and 3 describe a computed cookie amount, with entry 3 at ten times entry
            // 2. The text reflects CPS at the moment UpdateUI runs, and PurchaseItem recomputes
            // the amount when the purchase completes.
            if( ShopItemID == 2 )
            {
                Description.text = "Get " + Utils.NumberToString(CalculateCookieReinforcements(), false) + " cookies.";
            }
            else if( ShopItemID == 3 )
            {
                Description.text = "Get " + Utils.NumberToString(CalculateCookieReinforcements() * 10, false) + " cookies.";
            }
            else
            {
                Description.text = item_data.Description;
            }

            Name.text = item_data.Name;
            Price.text = ShopItemsManager.GetShopItemPrice(ShopItemID);
        }
    }

    /// <summary>
    /// Replaces only the price label; the next UpdateUI call writes the table price back.
    /// </summary>
    public void UpdatePrice(string price)
    {
        Price.text = price;
    }

    public void BuyPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        GameData gamedata = Archon.Instance.GameData;

        // Buy from shop
        if( ShopItemID < 0 )
        {
            // Watch an ad for coins
            AdsController.Instance.ShowRewarded(delegate(double amount) {
                // A zero reward amount counts as a failed or unfinished ad. Any nonzero amount
                // credits a fixed 5 coins rather than the amount itself.
                if (amount == 0)
                {
                    GameController.ShowInfoDialog("Oops", "Sorry, there was an error or you did not finish watching the ad.");
                }
                else
                {
                    // Give coins
                    gamedata.CoinBalance += 5;
                    // The new balance is saved before the coin display is refreshed.
                    Archon.Instance.SaveGame(null);
                    AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);

                    // UI
                    GameController.RefreshCoinsBalance();
                }
            });
        }
        else
        {
            ShopItemsManager.ShopItem item = ShopItemsManager.GetShopItem(ShopItemID);

            // Subscribe to purchase completion
            Archon.Instance.Purchasing.SubscribePurchaseComplete( delegate( string product_id )
            {
                PurchaseItem(product_id);
                return;
            });

            // Purchase item
            Archon.Instance.Purchasing.BuyProduct(ShopItemsManager.GetShopItemIndex(item.ProductId));
        }
    }

    /// <summary>
    /// Credits a completed store purchase by product id; an id missing from the catalog returns
    /// without sound, reward or save. Entries 2 and 3 add cookies, and every other entry adds its
    /// Amount in coins.
    /// </summary>
    private void PurchaseItem(string product_id)
    {
        GameData gamedata = Archon.Instance.GameData;

        // Ignore unknown products
        int item_index = ShopItemsManager.GetShopItemIndex(product_id);
        if (item_index < 0)
        {
            return;
        }

        ShopItemsManager.ShopItem item = ShopItemsManager.GetShopItem(product_id);

        // Give purchase
        AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);

        if( item_index == 2 )
        {
            double amount = CalculateCookieReinforcements();
            gamedata.Cookies += amount;

            // Check if next evolution can be reached
            double next_evo_cost = EvolutionManager.GetNextEvolutionCost();
            // The evolve notice fires only when this grant crosses the cost, so the check must run
            // before TotalCookies is increased. For example, with cost 1000, a total of 900 plus
            // 1e6 notifies, while a total of 1200 does not.
            if (gamedata.TotalCookies < next_evo_cost && gamedata.TotalCookies + amount >= next_evo_cost)
            {
                GameController.NotifyEvolveAvailable();
            }

            gamedata.TotalCookies += amount;
            gamedata.LifetimeCookies += amount;

            Archon.Instance.SaveGame(null);
        }
        else if( item_index == 3 )
        {
            // Same flow as entry 2, but with ten times the bundle.
            double amount = CalculateCookieReinforcements() * 10;
            gamedata.Cookies += amount;

            // Check if next evolution can be reached
            double next_evo_cost = EvolutionManager.GetNextEvolutionCost();
            if (gamedata.TotalCookies < next_evo_cost && gamedata.TotalCookies + amount >= next_evo_cost)
            {
                GameController.NotifyEvolveAvailable();
            }

            gamedata.TotalCookies += amount;
            gamedata.LifetimeCookies += amount;

            Archon.Instance.SaveGame(null);
        }
        else
        {
            gamedata.CoinBalance += item.Amount;
            Archon.Instance.SaveGame(null);
        }

        // Runs after every granted purchase, including the cookie-only ones.
        GameController.RefreshCoinsBalance();
    }
}
