/*
 * Runs a tap-speed challenge in which the player taps a granny for a fixed time and the tap rate
 * sets the coin prize. Each opening of the dialog resets the run, and the first tap starts the
 * timer. FixedUpdate then recomputes taps per second, the prize, the timer bar and the granny's
 * offset until time runs out. The same button skips or collects, crediting whatever prize is
 * current.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkillGame1DialogController : DialogController {
  public RectTransform Granny;
  public TextMeshProUGUI Description;
  public TextMeshProUGUI Prize;
  public TextMeshProUGUI TPS;
  public TextMeshProUGUI ButtonText;
  public RectTransform TimerBar;

  private bool Done;
  private bool Started;
  private Rect OriginalTimerBarRect;
  private float Timer = 0.5f, MaxTime = 11.0f;
  private int TotalTaps;
  private Vector3 GrannyPos;
  // Web vs devices
  private int WonCoins = 10;

  // Start is called before the first frame update
  private void Start() {
    // Cached once in Start, unlike the per-opening state in OnEnable, so every run scales the bar
    // and moves the granny from the same originals.
    OriginalTimerBarRect = TimerBar.rect;
    GrannyPos = Granny.anchoredPosition;
  }

  private void OnEnable() {
    Done = false;
    Started = false;
    // The timer starts at 0.5 rather than 0, which keeps the first taps-per-second division
    // nonzero in its denominator and starts the bar just below full.
    Timer = 0.5f;
    TotalTaps = 0;
    // Don't allow for devices
    if (Archon.WebOnly) {
      WonCoins = 10;
      Description.text = "Tap the granny as quickly as possible to earn more free coins. Skip will earn you just 10 coins.";
    } else {
      WonCoins = 0;
      Description.text = "Tap the granny as quickly as possible to earn more free coins. Skip will earn you just 0 coins.";
    }
    Prize.text = "Prize: " + WonCoins.ToString();
    ButtonText.text = "SKIP";
  }

  private void FixedUpdate() {
    if (!Started) return;

    // Animate bar
    Utils.SetBarRect(1.0f - Timer / MaxTime, 1.0f, OriginalTimerBarRect, TimerBar);
    // Calculate taps
    Timer += Time.fixedDeltaTime;
    float TPSValue = (float)TotalTaps / Timer;
    TPS.text = "Taps/sec: " + TPSValue.ToString("#,#.####");

    float maxTapsPerSecond = 10.0f;
    // Rates above 10 taps per second are clamped before the prize and granny offset use them.
    if (TPSValue > maxTapsPerSecond) TPSValue = maxTapsPerSecond;
    int coins = 0;
    if (Archon.WebOnly) {
      // For example, 5 taps per second gives 10 + 30 = 40 coins; the clamped maximum rate gives 10
      // + 60 = 70, so the cap matches.
      coins = 10 + (int)(TPSValue * 6.0f);
      if (coins > 70) coins = 70;
    } else {
      // On other platforms 5 taps per second gives 20 coins, and the clamped maximum gives 40.
      coins = (int)(TPSValue * 4.0f);
      if (coins > 40) coins = 40;
    }
    WonCoins = coins;
    // The granny slides right by up to 340 units at the clamped maximum rate.
    Granny.anchoredPosition = new Vector3(GrannyPos.x + 340.0f * TPSValue / maxTapsPerSecond, GrannyPos.y, GrannyPos.z);
    Prize.text = "Prize: " + coins.ToString();

    // Finish
    if (Timer >= MaxTime) {
      // Clearing Started stops further updates, and setting Done makes GrannyTapped ignore later
      // taps.
      Started = false;
      Done = true;

      ButtonText.text = "COLLECT";
      AudioManager.Instance.PlaySound(AudioManager.SFX_BLESSING);
      Description.text = "Come back later for more free coins. Press COLLECT to collect your free coins.";
    }
  }

  public void GrannyTapped() {
    if (Done) return;

    Started = true;
    AudioManager.Instance.PlaySound(AudioManager.SFX_CRUNCH);
    TotalTaps++;
  }

  /// <summary>
  /// Serves both SKIP and COLLECT: it credits whatever WonCoins holds at that moment and closes the
  /// dialog.
  /// </summary>
  public void SkipButtonPressed() {
    GameData gameData = Archon.Instance.GameData;
    gameData.CoinBalance += WonCoins;
    Archon.Instance.SaveGame();
    GameController.RefreshCoinsBalance();

    AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
    Show(false);
  }
}
