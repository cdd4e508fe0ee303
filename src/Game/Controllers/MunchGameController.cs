/*
 * Runs a cookie-tapping minigame over a grid of 32 cookie images, where each slot is secretly
 * rolled as rotten or good when the game starts. Each press either tints a rotten cookie and
 * counts it, or hides a good one and grants a prize through the shared game data and main-camera
 * GameController. StartGame must run before presses, because it fills the choice table and
 * re-enables every cookie. The second rotten press closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class MunchGameController : DialogController {
  public Image[] Cookies;

  /// <summary>
  /// Static cache, so the main-camera lookup happens once and is then shared by every instance of
  /// this class.
  /// </summary>
  private static GameController _GameController = null;
  private static GameController GameController {
    get {
      if (_GameController == null) {
        _GameController = Camera.main.GetComponent<GameController>();
      }
      return _GameController;
    }
  }

  private int Munched;
  private int Rotten;
  /// <summary>
  /// One roll per cookie slot; Cookies must hold at least 32 images to match the loops and button
  /// indices.
  /// </summary>
  private int[] Choices = new int[32];

  // Start is called before the first frame update
  public void Start() {
    StartGame();
  }

  public void StartGame() {
    Munched = 0;
    Rotten = 0;
    for (int i = 0; i < 32; ++i) {
      // Range with ints excludes 5, so values are 0 to 4 and a slot is rotten (0) with a
      // one-in-five chance.
      Choices[i] = Random.Range(0, 5);
      Cookies[i].gameObject.SetActive(true);
      Cookies[i].color = new Color(1.0f, 1.0f, 1.0f);
    }
  }

  public void ButtonPressed(int which) {
    if (Choices[which] == 0) {
      AudioManager.Instance.PlaySound(AudioManager.SFX_WRONG);
      Cookies[which].color = new Color(0.4f, 0.8f, 0.6f);
      ++Rotten;
      // The first rotten cookie is tolerated; the second (Rotten becomes 2) closes the dialog.
      if (Rotten > 1) EndGame();
    } else {
      AwardPrize(which);
      AudioManager.Instance.PlaySound(AudioManager.SFX_CRUNCH);
      Cookies[which].gameObject.SetActive(false);
    }

    ++Munched;
  }

  private void AwardPrize(int which) {
    GameData gameData = Archon.Instance.GameData;

    // Range(0, 10) yields 0 to 9, so only 0 and 1 pass: a 20% chance of coins instead of cookies.
    bool isCoins = Random.Range(0, 10) < 2;
    if (isCoins) {
      int amount = Archon.WebOnly ? 4 : 2;
      gameData.CoinBalance += amount;
      Archon.Instance.SaveGame();
      GameController.RefreshCoinsBalance();

      AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
      GameController.SpawnTextFloater("+ " + amount.ToString() + " coins", Cookies[which].transform.localPosition);
    } else {
      AudioManager.Instance.PlaySound(AudioManager.SFX_CRUNCH);
      // Evolution is capped at 50, so the payout ranges from 15 to 65; for example, evolution 80
      // gives 15 + 50 = 65.
      GameController.UpdateCookies(true, 15 + (gameData.CurrentEvolution > 50 ? 50 : gameData.CurrentEvolution));
      GameController.SpawnTextFloater(GameController.LastDC, Cookies[which].transform.localPosition);
    }
  }

  private void EndGame() {
    Show(false);
  }
}
