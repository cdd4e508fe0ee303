/*
 * Shows one incoming app request as a UI row and handles accepting it. Set stores the request and
 * fills the name, message and icon, with the icon set by a download callback. AcceptPressed
 * deletes the request through the shared FacebookManager. On success it refreshes the requests
 * dialog and, for the freecookies1 data, starts a cookie shower and awards cookies. It then
 * updates the gift count either way.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RequestController : MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Message;

    private GameController _GameController= null; 
    private GameController GameController
    {
        get
        {
            // Cache GameController when first accessed
            if (_GameController == null)
            {
                // Looked up from the main camera only while the cached value is null, so a failed
                // lookup is retried on the next access.
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    // Friend request entry
    private FacebookManager.AppRequest Entry;

    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Must be called before UpdateUI or AcceptPressed, since both read Entry.
    /// </summary>
    public void Set(FacebookManager.AppRequest entry)
    {
        Entry = entry;
        UpdateUI();
    }

    public void UpdateUI()
    {
        Name.text = Entry.From.Name;
        Message.text = Entry.Message;

        // Update sprite from facebook
        FacebookManager FBManager = Archon.Instance.FacebookManager;
        FBManager.DownloadFriendProfilePic(Entry.ID, Entry.From.Url,
            delegate (Sprite sprite)
            {
                Icon.sprite = sprite;
            }
        );
    }

    public void AcceptPressed()
    {
        // Store sender of gift
        string sender = Entry.From.Name;

        // Accept request
        FacebookManager FBManager = Archon.Instance.FacebookManager;
        FBManager.DeleteAppRequest(Entry.ID, delegate (bool success) {
            if (success)
            {
                GameController.RequestsDialog.Refresh();
            }

            // Handle requests
            if( success && Entry.Data == "freecookies1" )
            {
                RandomEventsManager.StartCookieShower(GameController.Canvas);
                GameController.ShowExtraNotification((int)RandomEventsNotifyStates.NOTIFY_COOKIE_SHOWER, sender + " sent you a cookie shower, catch the cookies before they escape!");

                GameController.AwardFriendCookies();
            }
            
            // Runs whether or not the delete succeeded.
            GameController.UpdateGiftsAvailable();
        });
    }
}
