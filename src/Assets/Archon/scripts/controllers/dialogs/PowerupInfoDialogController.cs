/*
 * Shows the name, cost, description, icon and coin balance of one powerup, chosen by SetPowerup.
 * Buy requests for it go to GameController.BuyPowerup before the dialog closes. UpdatePowerupUI
 * does nothing while ID is still -1, so these fields stay as they are until a powerup is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class PowerupInfoDialogController : DialogController
{

    public Image Icon;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    public TextMeshProUGUI Cost;

    public TextMeshProUGUI CoinBalance;

    public GameObject ShopButton;

    int ID = -1;

    // Use this for initialization
    void Start () {
        // Web-only builds hide the button that opens the coin shop.
        if (Archon.WebOnly)
        {
            this.ShopButton.SetActive(false);
        }
    }
    public void UpdatePowerupUI()
    {
        if (this.ID >= 0)
        {
            GameData gd = Archon.Instance.GameData;

            PowerupsManager.Powerup p = PowerupsManager.GetPowerup(this.ID);

            this.Cost.text = "Cost: " + Utils.NumberToString(PowerupsManager.GetPowerupCost(ID), true);
            this.Description.text = p.Description;

            // PowerupSprites is indexed by powerup ID, so it needs an entry for every ID passed to
            // SetPowerup.
            this.Icon.sprite = this.GameController.PowerupSprites[ID];
            
            this.CoinBalance.text = gd.CoinBalance.ToString();
        }
    }
    public void SetPowerup(int id)
    {
        this.ID = id;
        PowerupsManager.Powerup p = PowerupsManager.GetPowerup(id);
        this.Title.text = p.Name + " Powerup";
        this.UpdatePowerupUI();
    }
    public void CancelPressed()
    {
        this.Show(false);
    }
    public void BuyPressed()
    {
        this.GameController.BuyPowerup(ID);
        this.Show(false);
    }

    public void GetMoreCoinsPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        this.GameController.ShowCoinShopDialog();
    }
}
