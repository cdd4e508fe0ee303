/*
 * Runs a six-stage timing minigame in which each stage's granny slides along a pole until the
 * player presses stop. A stop late enough in her cycle advances to the next granny, and an early
 * stop ends the run. Coins scale with the number of stages cleared and are saved and shown through
 * the shared game data and GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoleGameController : DialogController {
  public PoleGrannyController[] Grannies;
  public Button StopButton;

  private static GameController _GameController = null;
  private static GameController GameController {
    get {
      if (_GameController == null) {
        _GameController = Camera.main.GetComponent<GameController>();
      }
      return _GameController;
    }
  }

  private int Stage;
  /// <summary>
  /// Payout by stages cleared, read at Stage - 1: clearing 3 stages pays 5 coins and clearing all 6
  /// pays 30.
  /// </summary>
  private int[] Coins = new int[] { 1, 2, 5, 10, 20, 30 };

  // Start is called before the first frame update
  private void Start() {
    StartGame();
  }

  public void StartGame() {
    Stage = 0;
    StopButton.interactable = true;
    Grannies[Stage].Dance();
  }

  public void ButtonPressed() {
    // Ignores presses once all six stages are cleared, which keeps Grannies and Coins from being
    // indexed past their ends.
    if (Stage >= 6) return;

    Grannies[Stage].Stop();
    // End of stage
    if (Grannies[Stage].GetCurrentTime() < 0.8f) {
      AudioManager.Instance.PlaySound(AudioManager.SFX_WRONG);
      EndGame(false);
    } else {
      Stage++;
      AudioManager.Instance.PlaySound(AudioManager.SFX_CRUNCH);
      if (Stage >= 6) EndGame(true);
      else Grannies[Stage].Dance();
    }
  }

  private void EndGame(bool won) {
    StopButton.interactable = false;
    // Failing the first stage leaves Stage at 0, so nothing is paid and no coin sound plays.
    if (Stage > 0) {
      GameData gameData = Archon.Instance.GameData;
      gameData.CoinBalance += Coins[Stage - 1];
      Archon.Instance.SaveGame();
      GameController.RefreshCoinsBalance();
      AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
    }

    // The 2-second delay leaves the result and coin sound visible before the dialog hides.
    Utils.RunAfterDelay(this, 2.0f, () => { Show(false); });
  }
}
