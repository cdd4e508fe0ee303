/*
 * Runs a five-reel slot minigame paid for with coins. StartGame shuffles a separate strip of item
 * indices for each reel into Prizes. Spin charges one coin, decides up front whether and what the
 * round wins, and starts the reels through StartReels. FixedUpdate scrolls each spinning reel, and
 * when a reel's timer runs out StopReel snaps it to the prize and pays cookies through
 * GameController. EndGame re-enables the buttons once all five reels have stopped. StartGame must
 * run before Spin so the strips are filled.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReelsGameController : DialogController {
  public Image[] ReelImages;
  public Button SpinButton;
  public Button BackButton;
  public TextMeshProUGUI BalanceText;
  public TextMeshProUGUI WinningsText;

  private static GameController _GameController = null;
  private static GameController GameController {
    get {
      if (_GameController == null) {
        _GameController = Camera.main.GetComponent<GameController>();
      }
      return _GameController;
    }
  }

  /// <summary>
  /// These weights sum to 120, so GetWin picks item index i with probability weight/120: item 0 has
  /// a 1 in 6 chance and item 12 a 1 in 60.
  /// </summary>
  private int[] WinChances = new int[] {
    20, 20, 15, 12, 10, 8, 8, 7, 6, 5, 4, 3, 2 // Item index chances. Total cookie chance is set in the game
  };
  private int[] ReelNumbers = new int[5];
  private float[] Speed = new float[5];
  private int[] ReelIndices = new int[5];
  private float[] SpinTimer = new float[5];
  /// <summary>
  /// Five strips are stored back to back, with reel r starting at r * MAX_ITEMS; 65 entries leave
  /// room for at most 13 items per reel.
  /// </summary>
  private int[] Prizes = new int[65];
  private bool[] Spinning = new bool[5];
  private bool Playing;
  private int Prize;
  private int FirstReelPrize;
  private AudioSource ReelSpin;
  private double Winnings;

  // Start is called before the first frame update
  private void Start() {
    GameData gameData = Archon.Instance.GameData;
    BalanceText.text = gameData.CoinBalance.ToString();
  }

  public void StartGame() {
    int c = ItemsManager.MAX_ITEMS;
    for (int r = 0; r < 5; ++r) {
      for (int i = 0; i < c; ++i) {
        Prizes[c * r + i] = i;
      }
    }
    // Each reel gets MAX_ITEMS random swaps within its own strip, so every strip stays a
    // permutation of all item indices.
    for (int r = 0; r < 5; ++r) {
      for (int i = 0; i < c; ++i) {
        int a = UnityEngine.Random.Range(0, c);
        int b = UnityEngine.Random.Range(0, c);
        if (a == b) b = UnityEngine.Random.Range(0, c);
        int t = Prizes[c * r + a];
        Prizes[c * r + a] = Prizes[c * r + b];
        Prizes[c * r + b] = t;
      }
    }

    SetReels(new int[] { 0, 0, 0, 0, 0 });
    BalanceText.text = Archon.Instance.GameData.CoinBalance.ToString();
    SpinButton.interactable = true;
    BackButton.interactable = true;
  }

  private int GetChanceRange() {
    int count = 0;
    foreach (int i in WinChances) count += i;
    return count;
  }

  /// <summary>
  /// Walks cumulative weight bands. For choice 45, the bands 0–19 and 20–39 miss and 40–54 matches,
  /// returning index 2.
  /// </summary>
  private int GetWin(int choice) {
    int begin = 0;
    for (int i = 0; i < WinChances.Length; ++i) {
      int end = begin + WinChances[i];
      if (choice >= begin && choice < end) return i;
      begin = end;
    }
    return 0;
  }

  public void Spin() {
    GameData gameData = Archon.Instance.GameData;
    if (gameData.CoinBalance <= 0) return;

    // The coin is deducted and saved before the outcome is drawn.
    gameData.CoinBalance -= 1;
    BalanceText.text = gameData.CoinBalance.ToString();
    Archon.Instance.SaveGame();

    // The round wins 1 in 3 on web builds and 1 in 5 otherwise. A loss is marked by Prize = -1,
    // and the same Prize is later applied to all five reels.
    bool win = UnityEngine.Random.Range(0, Archon.WebOnly ? 3 : 5) == 0;
    if (win) {
      Prize = GetWin(UnityEngine.Random.Range(0, GetChanceRange()));
    } else Prize = -1;

    Playing = true;
    SpinButton.interactable = false;
    BackButton.interactable = false;
    StartCoroutine(StartReels());

    // Every reel gets 2.5 s, but a timer only counts down while its reel spins, so the staggered
    // 0.1 s starts also stagger the stops.
    for (int i = 0; i < 5; ++i) SpinTimer[i] = 2.5f;
    Winnings = 0;
    WinningsText.text = Utils.NumberToString(Winnings);
  }

  private IEnumerator StartReels() {
    AudioManager.Instance.PlaySound(AudioManager.SFX_REEL_START);
    ReelSpin = AudioManager.Instance.PlaySound(AudioManager.SFX_REEL_SPIN, -1, 0, true);
    // Reel 0 starts before StartCoroutine returns, so FixedUpdate never sees five stopped reels
    // and ends the round at once.
    for (int i = 0; i < 5; ++i) {
      Speed[i] = 3000.0f;
      Spinning[i] = true;
      yield return new WaitForSeconds(0.1f);
    }
  }

  public void StopReel(int which, int prize) {
    Spinning[which] = false;
    Speed[which] = 0.0f;
    SetReelToPrize(which, prize);
    if (prize >= 0) {
      GameData gameData = Archon.Instance.GameData;
      if (Archon.WebOnly) {
        // Each reel that stops on the prize pays 30 plus a step times (prize + 1). On web the step
        // is the evolution capped at 60; elsewhere it is half the evolution capped at 30. For
        // example, evolution 40 and prize 2 give 30 + 20 * 3 = 90 off web.
        GameController.UpdateCookies(true, 30 + (gameData.CurrentEvolution > 60 ? 60 : gameData.CurrentEvolution) * (prize + 1));
      } else {
        GameController.UpdateCookies(true, 30 + (gameData.CurrentEvolution > 60 ? 30 : gameData.CurrentEvolution / 2) * (prize + 1));
      }
      Winnings += GameController.LastDC;
      GameController.SpawnTextFloater(GameController.LastDC, ReelImages[which * 3 + 1].transform.localPosition);

      if (which == 0) AudioManager.Instance.PlaySound(AudioManager.SFX_REEL_WIN);
    }

    AudioManager.Instance.PlaySound(AudioManager.SFX_REEL_STOP);
  }

  public void SetReels(int[] indices) {
    int count = ItemsManager.MAX_ITEMS;
    for (int r = 0; r < 5; ++r) {
      // The three images sit at y = 256, 0 and -256 and show consecutive strip entries, wrapping
      // past the end.
      float y = 256.0f;
      int i = indices[r];
      for (int k = 0; k < 3; ++k) {
        Image image = ReelImages[r * 3 + k];
        Vector2 p = image.rectTransform.anchoredPosition; p.y = y;
        image.sprite = GameController.ItemSprites[Prizes[count * r + i]];
        image.rectTransform.anchoredPosition = p;

        y -= 256.0f;
        i++;
        if (i >= count) i = 0;
      }
    }
  }

  private int FindPrize(int which, int prize) {
    int count = ItemsManager.MAX_ITEMS;
    for (int i = 0; i < count; ++i) {
      if (Prizes[which * count + i] == prize) return i;
    }
    return -1;
  }

  public void SetReelToPrize(int which, int prize) {
    int count = ItemsManager.MAX_ITEMS;
    float y = 256.0f;
    // On a loss, a random item is shown. Reel 4 is shifted back one item when it would match reel
    // 0's pick, so the first and last reels differ.
    if (prize < 0) {
      prize = UnityEngine.Random.Range(0, count);
      // Don't allow prize to be the same as the first reel
      if (which == 0) FirstReelPrize = prize;
      else if (which == 4) {
        if (prize == FirstReelPrize) prize = FirstReelPrize > 0 ? FirstReelPrize - 1 : count - 1;
      }
    }
    // Starting one entry before the prize puts the prize on the middle image. A prize at position
    // 0 gives -1, which wraps so the top image shows the last entry.
    int i = FindPrize(which, prize) - 1;
    // Off by one screen at the top
    if (i < 0) i += count;
    for (int k = 0; k < 3; ++k) {
      Image image = ReelImages[which * 3 + k];
      Vector2 p = image.rectTransform.anchoredPosition; p.y = y;
      image.sprite = GameController.ItemSprites[Prizes[count * which + i]];
      image.rectTransform.anchoredPosition = p;

      y -= 256.0f;
      i++;
      if (i >= count) i = 0;
    }
  }

  private void FixedUpdate() {
    if (!Playing) return;

    // do spin
    int count = ItemsManager.MAX_ITEMS;
    for (int r = 0; r < 5; ++r) {
      if (Spinning[r]) {
        for (int i = 0; i < 3; ++i) {
          Image image = ReelImages[r * 3 + i];
          Vector2 p = image.rectTransform.anchoredPosition;
          p.y -= Time.fixedDeltaTime * Speed[r];
          // Drop off
          if (p.y < -384.0f) {
            p.y += 768.0f;
            ReelIndices[r]--;
            if (ReelIndices[r] < 0) ReelIndices[r] += count;
            image.sprite = GameController.ItemSprites[Prizes[count * r + ReelIndices[r]]];
          }
          image.rectTransform.anchoredPosition = p;
        }
      }
    }

    // check stop
    int completed = 0;
    for (int r = 0; r < 5; ++r) {
      if (Spinning[r]) {
        SpinTimer[r] -= Time.fixedDeltaTime;
        if (SpinTimer[r] < 0.0f) {
          StopReel(r, Prize);
        }
      } else completed++;
    }

    if (completed == 5) {
      EndGame();
    }
  }

  private void EndGame() {
    WinningsText.text = Utils.NumberToString(Winnings);
    Playing = false;
    SpinButton.interactable = true;
    BackButton.interactable = true;
    // Stops the looping spin sound started in StartReels.
    if (ReelSpin != null) ReelSpin.Stop();
  }
}
