/*
 * Shows either a login panel or a logged-in panel to match FacebookManager.IsLoggedIn, and picks a
 * gifts or a no-gifts panel by build type. Each button is routed to GameController or
 * FacebookManager. Refresh sets the login panels outright on Start and OnEnable. Update polls the
 * login state every frame and switches the panels only when the state changes, so a login
 * completed elsewhere shows up without reopening the dialog.
 */
using UnityEngine;

public class SocialDialogController : DialogController {
    public GameObject LoginPanel;
    public GameObject LoggedInPanel;
    public GameObject GiftsPanel;
    public GameObject NoGiftsPanel;

    int Count;
    // Use this for initialization
    void Start () {
        this.Refresh();
    }

    void OnEnable()
    {
        this.Refresh();

        // Web-only builds show the no-gifts panel in place of the gifts panel.
        if (Archon.WebOnly)
        {
            this.GiftsPanel.SetActive(false);
            this.NoGiftsPanel.SetActive(true);
        }
        else
        {
            this.GiftsPanel.SetActive(true);
            this.NoGiftsPanel.SetActive(false);
        }
    }
    void Update()
    {
        FacebookManager fbm = Archon.Instance.FacebookManager;

        bool islogin = fbm.IsLoggedIn();

        if (islogin)
        {
            // Switch to logged in
            if (this.LoginPanel.activeSelf)
            {
                this.LoginPanel.SetActive(false);
                this.LoggedInPanel.SetActive(true);
            }
        }
        else
        {
            // switch to loged out
            if (!this.LoginPanel.activeSelf)
            {
                this.LoginPanel.SetActive(true);
                this.LoggedInPanel.SetActive(false);
            }
        }
    }

    public void Refresh()
    {
        FacebookManager fbm = Archon.Instance.FacebookManager;

        bool islogin = fbm.IsLoggedIn();
        this.LoginPanel.SetActive(!islogin);
        this.LoggedInPanel.SetActive(islogin);
    }

    public void LoginButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        this.GameController.HandleFacebookLogin(null);
    }

    public void InviteButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);

        FacebookManager fm = Archon.Instance.FacebookManager;
        fm.InviteFriends((success) => {
        });
    }

    public void ViewLeaderboardButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        // The tap and slide sounds play together. The leaderboard dialog is then activated and
        // passed to BringDialogToTop, as the gift button does with RequestsDialog.
        this.GameController.LeaderboardDialog.gameObject.SetActive(true);
        this.GameController.BringDialogToTop(this.GameController.LeaderboardDialog.gameObject);
    }
    public void GiftButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        this.GameController.RequestsDialog.gameObject.SetActive(true);
        this.GameController.BringDialogToTop(this.GameController.RequestsDialog.gameObject);
    }
    public void BackupButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        // The backup dialog's state is set before BackupGameData starts. The restore button only
        // sets the state and starts nothing itself.
        this.GameController.BackupDialog.SetState(BackupDialogController.eState.Backup);
        Archon.Instance.BackupGameData(this.GameController);
    }
    public void RestoreButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        this.GameController.BackupDialog.SetState(BackupDialogController.eState.Restore);
    }
}
