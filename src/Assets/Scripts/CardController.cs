/*
 * Shows a revealed prize card. Start shows or hides the face panel according to StartHidden, and
 * Set fills in the item's sprite, title and description, then fires the Pulse animation trigger.
 * The GameController is looked up from the main camera on first use and cached in a static field
 * that all cards share.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardController : MonoBehaviour 
{
    public TextMeshProUGUI Title;
	public TextMeshProUGUI Description;
    public Image Icon;
    public GameObject TurnedPanel;

    public bool StartHidden = true;

    static GameController _GameController = null;
    static GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    void Start()
    {
        // Set always turns TurnedPanel on, so with StartHidden true the card stays blank until Set
        // is called.
        TurnedPanel.SetActive(!StartHidden);
    }

    public void Set(eItem item, string val = null)
    {
        TurnedPanel.SetActive(true);

        // The eItem value is cast to int and used as the index into both the sprite array and the
        // item table.
        Icon.sprite = GameController.ItemSprites[(int)item];

        string itemname = ItemsManager.GetItem((int)item).Name;

        if (val != null)
        {
            Description.text = val;
            Title.text = itemname;
        }
        else
        {
            // With no text given, a default win message is built; for example, an item named Cup
            // gives the title "Free Cup!" and the description ending "free cup!".
            Description.text = "Congratulations you won a free " + itemname.ToLower() + "!";
            Title.text = "Free " + itemname + "!";
        }

        var anim = GetComponent<Animator>();
        anim.SetTrigger("Pulse");
    }
}
