using System;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Backup and restore through the social dialog, against the stand-in backup server on a free loopback port
public class BackupServerTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own server on its own
    /// port, and a fresh game with it.
    /// </summary>
    BackupServer _Server = new BackupServer().Start();

    public BackupServerTests()
    {
        // This is static, so every later HttpClient that uses the default proxy sends its requests
        // to the local server, whatever host the game asks for.
        HttpClient.DefaultProxy = new WebProxy(_Server.Url);
        // Every test starts signed in, with the social dialog open.
        Play("GameController.SocialButtonPressed", "wait 1", "SocialDialog.LoginButtonPressed", "wait 1");
    }

    public override void Dispose()
    {
        // The second test has already stopped the server by now, so Stop must accept a second
        // call.
        _Server.Stop();
        base.Dispose();
    }

    static BackupDialogController Dialog
    {
        get { return Camera.main.GetComponent<GameController>().BackupDialog; }
    }

    [Fact]
    public void BackupThenRestoreInstallsTheSavedGame()
    {
        // These are set before the backup so that the restore can be told apart from the game in
        // play.
        Archon.Instance.GameData.CoinBalance = 321;
        Archon.Instance.GameData.CurrentEvolution = 3;
        Play("SocialDialog.BackupButtonPressed", "wait 2");
        Assert.True(Dialog.BackedUp.activeSelf);

        // The values are changed after the backup, so 321 and 3 can only come back from the
        // server.
        Archon.Instance.GameData.CoinBalance = 5;
        Archon.Instance.GameData.CurrentEvolution = 0;
        Play("BackupDialog.CancelBackupPressed", "wait 1", "SocialDialog.RestoreButtonPressed", "wait 1", "BackupDialog.RestoreFinalPressed", "wait 2");
        Assert.True(Dialog.Restored.activeSelf);
        Assert.Contains("Coins Balance: 321.", Dialog.RestoredText.text);
        Assert.Contains("Total evolutions: 3.", Dialog.RestoredText.text);

        GameController before = Camera.main.GetComponent<GameController>();
        Play("BackupDialog.ConfirmInstallPressed", "wait 1");
        // Assert.Null would not do here. A destroyed Unity object compares equal to null with ==,
        // so this proves that the install reloaded the scene.
        Assert.True(before == null);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Archon.Instance.GameData.CurrentEvolution);
        Assert.True(Archon.Instance.GameData.CoinBalance >= 321);
    }

    [Fact]
    public void WithTheServerStoppedBackupAndRestoreFail()
    {
        // With the server down, the requests through the proxy fail.
        _Server.Stop();
        Play("SocialDialog.BackupButtonPressed", "wait 2");
        Assert.True(Dialog.BackupFailed.activeSelf);

        // The backup dialog is cancelled first, so that Restore can be reached from the social
        // dialog.
        Play("BackupDialog.CancelBackupPressed", "wait 1", "SocialDialog.RestoreButtonPressed", "wait 1", "BackupDialog.RestoreFinalPressed", "wait 2");
        Assert.True(Dialog.RestoreFailed.activeSelf);
    }
}
