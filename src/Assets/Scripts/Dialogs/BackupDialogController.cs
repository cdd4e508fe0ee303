/*
 * Runs a backup and restore dialog that shows one of six child panels, chosen by state. Restoring
 * asks Archon for saved data through a callback. On success the callback builds a GameData and
 * shows a summary for the player to check. It keeps that data until the player confirms, which
 * saves it and reloads the Game scene. Only confirmation writes a save here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System;
using System.Text;

public class BackupDialogController : DialogController {

    public enum eState {
        Backup = 0,
        BackedUp,
        BackupFailed,
        Restore,
        Restored,
        RestoreFailed,
    }

    public GameObject Backup;
    public GameObject BackedUp;
    public GameObject BackupFailed;
    public GameObject Restore;
    public GameObject Restored;
    public GameObject RestoreFailed;

    public TextMeshProUGUI RestoredText;

    /// <summary>
    /// Restored data waiting for confirmation. It is null until a restore succeeds, and it is reset
    /// each time the dialog is enabled, so a result from an earlier opening cannot be installed.
    /// </summary>
    GameData NewGameData;

	void OnEnable() {
		NewGameData = null;
	}

    /// <summary>
    /// Hides every panel first so a switch never leaves two visible, then activates the dialog and
    /// raises it above other dialogs.
    /// </summary>
    public void SetState(eState state) {
        this.Backup.SetActive(false);
        this.BackedUp.SetActive(false);
        this.BackupFailed.SetActive(false);
        this.Restore.SetActive(false);
        this.Restored.SetActive(false);
        this.RestoreFailed.SetActive(false);

        if (state == eState.Backup) {
            this.Backup.SetActive(true);
        } else if (state == eState.BackedUp) {
            this.BackedUp.SetActive(true);
        } else if (state == eState.BackupFailed) {
            this.BackupFailed.SetActive(true);
        } else if (state == eState.Restore) {
            this.Restore.SetActive(true);
        } else if (state == eState.Restored) {
            this.Restored.SetActive(true);
        } else if (state == eState.RestoreFailed) {
            this.RestoreFailed.SetActive(true);
        }

        this.gameObject.SetActive(true);
        this.GameController.BringDialogToTop(this.gameObject);
    }

    public void CancelBackupPressed() {
        this.Show(false);
    }

    /// <summary>
    /// The callback gets null data on failure; otherwise the data and index become GameData and are
    /// summarised. PlayTime is read as seconds, so 90061 shows as 1 days 1 hours 1 minutes.
    /// </summary>
    public void RestoreFinalPressed() {
        Archon.Instance.RestoreGameData(this.GameController,
            delegate(byte[] data, int index) {
                if (data != null) {
                    this.SetState(eState.Restored);

                    this.NewGameData = Archon.CreateGameData(data, index);

                    StringBuilder text = new StringBuilder(2048);
                    text.Append("<b>If this information looks correct then click the Confirm button</b>\n");
                    text.Append("Coins Balance: " + NewGameData.CoinBalance + ".\n");
                    text.Append("Total evolutions: " + Utils.NumberToString(NewGameData.CurrentEvolution, false) + ".\n");
                    text.Append("Lifetime cookies created: " + Utils.NumberToString(NewGameData.LifetimeCookies, false) + ".\n");
                    TimeSpan playtime = System.TimeSpan.FromSeconds(NewGameData.PlayTime);
                    text.Append("<b>Total play time:</b> " + playtime.Days + " days " + playtime.Hours + " hours " + playtime.Minutes + " minutes.\n");
                    this.RestoredText.text = text.ToString();
                } else {
                    this.SetState(eState.RestoreFailed);
                }
            });
    }

    /// <summary>
    /// Saves and reloads only after a successful restore; otherwise this just closes the dialog.
    /// </summary>
    public void ConfirmInstallPressed() {
        this.Show(false);
        if (this.NewGameData != null) {
            Archon.Instance.SaveGame(this.NewGameData);
            SceneManager.LoadScene("Game");
        }
    }
}
